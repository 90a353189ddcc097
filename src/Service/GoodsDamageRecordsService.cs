/*
 * Fetches goods damage records through the shared ApiClient: a filtered, paged list and the detail
 * of a single record. Each static method packs its parameters into an object array in a fixed
 * order. It then calls ApiClient.Instance.Invoke with a dotted service-and-method name and returns
 * the result typed as one of the two DTOs declared below.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;
namespace CYRAFEN.Service
{
    public class GoodsDamageRecordsService
    {
     
        public static System.Collections.Generic.List<GoodsDamageRecordsService_GoodsDamageRecords> GetGoodsDamageRecords(string soNo, string goodsName, int sort, DateTime? start, DateTime? end, int pageIndex, int pageSize)
        {
			// The arguments are positional. Invoke sees only this array, so the order soNo,
			// goodsName, sort, start, end, pageIndex, pageSize must stay as it is. A null start or
			// end still takes up its slot as a null element.
			object[] _ = new object[] { soNo, goodsName, sort, start, end, pageIndex, pageSize };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<GoodsDamageRecordsService_GoodsDamageRecords>, object>("ZALNOVEX.GoodsDamageRecordsService.GetGoodsDamageRecords", _);
        }
        /// <summary>
        /// Sends a single Guid and types the result as the detail DTO. That DTO adds InnerNO,
        /// OutNO, PreSale and Files to the list row's fields. It lacks the row's ID, user, batch,
        /// thumbnail and SequenceNO fields, and it names the goods GoodsName rather than Name.
        /// </summary>
        public static GoodsDamageRecordsService_GoodsDamageRecordsDetail GetDamageGoodsInfoByID(Guid id)
        {
			object[] _ = new object[] { id };
			return ApiClient.Instance.Invoke<GoodsDamageRecordsService_GoodsDamageRecordsDetail, object>("ZALNOVEX.GoodsDamageRecordsService.GetDamageGoodsInfoByID", _);
		}
	}
	/// <summary>
	/// Row shape returned by GetGoodsDamageRecords. SequenceNO is a string here, while
	/// GoodsWarningRecordsService_BatchWaring holds it as an int.
	/// </summary>
	public class GoodsDamageRecordsService_GoodsDamageRecords
    {
		public Guid BatchID { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// Id
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public int Quantity { get; set; }

		/// <summary>
		/// 备注
		/// </summary>
		public string Remarks { get; set; }

		/// <summary>
		/// 用户Id
		/// </summary>
		public Guid UserID
		{
			get;set;
		}

		public string UserName { get; set; }

		public string NO { get; set; }

		public string BatchName{ get; set; }

		public string Name { get; set; }

		public string Code { get; set; }

		public string Barcode { get; set; }

		public string Thumbnail { get; set; }

		public string Unit { get; set; }

		public string[] Tag { get; set; }
		public string SequenceNO { get; set; }
    }

	public class GoodsDamageRecordsService_GoodsDamageRecordsDetail {
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public int Quantity { get; set; }

		/// <summary>
		/// 备注
		/// </summary>
		public string Remarks { get; set; }

		/// <summary>
		/// 内部编号
		/// </summary>
		public string InnerNO { get; set; }

		/// <summary>
		/// 明细单编号
		/// </summary>
		public string NO { get; set; }

		/// <summary>
		/// 物流编号
		/// </summary>
		public string OutNO
		{
			get;set;
		}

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

		/// <summary>
		/// 单位
		/// </summary>
		public string Unit { get; set; }

		public int? PreSale { get; set; }

		public string[] Files { get; set; }
	}
}
