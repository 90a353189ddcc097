using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;
namespace CYRAFEN.Service
{
    /// <summary>
    /// Static wrappers over remote purchase-record calls. No argument is checked before it is sent.
    /// </summary>
    public class PurchaseRecordsService
    {
     
        public static System.Collections.Generic.List<PurchaseRecordsService_Record> GetPurchaseRecords(string good, string[] tags, string supplierName, DateTime? start, DateTime? end, int pageIndex, int pageSize)
        {
			// tags is sent as the array itself. A null tags array or null dates pass through
			// unchanged, in parameter order.
			object[] _ = new object[] { good, tags, supplierName, start, end, pageIndex, pageSize };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<PurchaseRecordsService_Record>, object>("ZALNOVEX.PurchaseRecordsService.GetPurchaseRecords", _);
        }
        public static PurchaseRecordsService_RecordDetail GetPurchaseRecordByID(Guid id)
        {
			object[] _ = new object[] { id };
			return ApiClient.Instance.Invoke<PurchaseRecordsService_RecordDetail, object>("ZALNOVEX.PurchaseRecordsService.GetPurchaseRecordByID", _);
		}
	}
    /// <summary>
    /// List row. SequenceNO is an int here, while the detail type holds it as a string, so copying
    /// between the two needs a conversion.
    /// </summary>
    public class PurchaseRecordsService_Record
    {
		/// <summary>
		/// Id
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 内部编号
		/// </summary>
		public string InnerNO { get; set; }

		/// <summary>
		/// 物流编号
		/// </summary>
		public string LogisticsNO
		{
			get;set;
		}

		/// <summary>
		/// 编号
		/// </summary>
		public string NO { get; set; }

		/// <summary>
		/// 外部编号
		/// </summary>
		public string OutNO { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public int Quantity { get; set; }

		/// <summary>
		/// 货位
		/// </summary>
		public string Bin { get; set; }

		/// <summary>
		/// 仓库
		/// </summary>
		public string Warehouse { get; set; }

		/// <summary>
		/// 预售
		/// </summary>
		public int PreSale { get; set; }

		/// <summary>
		/// 批次名
		/// </summary>
		public string BatchName { get; set; }

		/// <summary>
		/// 序列号
		/// </summary>
		public int SequenceNO { get; set; }

		/// <summary>
		/// 商品名称
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 编码
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// 条形码
		/// </summary>
		public string Barcode { get; set; }

		/// <summary>
		/// 小图路径
		/// </summary>
		public string Thumbnail { get; set; }

		/// <summary>
		/// 计量单位
		/// </summary>
		public string Unit { get; set; }

		/// <summary>
		/// 标签Id集合
		/// </summary>
		public string[] Tag { get; set; }
    }
	/// <summary>
	/// Detail returned by GetPurchaseRecordByID. It adds User and Files, but has no ID, BatchName
	/// or Thumbnail.
	/// </summary>
	public class PurchaseRecordsService_RecordDetail
    {
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 内部编号
		/// </summary>
		public string InnerNO { get; set; }

		/// <summary>
		/// 物流编号
		/// </summary>
		public string LogisticsNO
		{
			get;set;
		}

		/// <summary>
		/// 编号
		/// </summary>
		public string NO { get; set; }

		/// <summary>
		/// 外部编号
		/// </summary>
		public string OutNO { get; set; }

		/// <summary>
		/// 操作人
		/// </summary>
		public string User { get; set; }

		/// <summary>
		/// 货位
		/// </summary>
		public string Bin { get; set; }

		/// <summary>
		/// 仓库
		/// </summary>
		public string Warehouse { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public int Quantity { get; set; }

		/// <summary>
		/// 序列号
		/// </summary>
		public string SequenceNO { get; set; }

		/// <summary>
		/// 条码
		/// </summary>
		public string Barcode { get; set; }

		/// <summary>
		/// 编码
		/// </summary>
		public string Code { get; set; }

		public string GoodsName { get; set; }

		public string[] Tag { get; set; }

		public int PreSale { get; set; }

		/// <summary>
		/// Files stays null unless the response sets it.
		/// </summary>
		public string[] Files { get; set; }
	}
}
