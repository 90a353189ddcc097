using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service{
    /// <summary>
    /// The service for 商品信息
    /// </summary>
    public class GoodsInfoService
    {
		/// <summary>
		/// the service for 获取商品信息
		/// </summary>
		/// <returns>The goods info list.</returns>
		/// <param name="name">Name.</param>
		/// <param name="tags">Tags.</param>
		/// <param name="code">Code.</param>
		/// <param name="barcode">Barcode.</param>
		/// <param name="pageSize">Page size.</param>
		/// <param name="pageIndex">Page index.</param>
		public static List<GoodsInfoService_GoodsInfo> GetGoodsInfoList(string name,string[] tags,string code,string barcode,int pageSize,int pageIndex){
			// There are six positional arguments: name, tags, code, barcode, page size, page
			// index. A null filter still fills its slot, so later arguments never shift. The tags
			// array travels as one element.
			object[] param=new object[]{name,tags,code,barcode,pageSize,pageIndex};
			// Page size comes before page index here as well, matching the customer and supplier
			// searches.
			return ApiClient.Instance.Invoke<List<GoodsInfoService_GoodsInfo>, object> ("ZALNOVEX.GoodsInfoService.GetGoodsInfoList",param);
		}

		/// <summary>
		/// the service for 保存 商品信息
		/// </summary>
		/// <param name="goods">Goods.</param>
		/// <param name="filesStr">Files string.</param>
		public static void SaveGoods(Goods goods,string[] filesStr){
			// The goods entity and the file path array are sent as two arguments. The array is not
			// spread into separate elements.
			object[] param=new object[]{goods,filesStr};
			// No result is read back after saving.
			ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.GoodsInfoService.SaveGoods",param);
		}

		/// <summary>
		/// the service for 修改保存 商品信息
		/// </summary>
		/// <param name="goods">Goods.</param>
		/// <param name="filesStr">Files string.</param>
		public static void EditSaveGoods(Goods goods,string[] filesStr){
			// The argument shape is the same as SaveGoods and only the remote method name differs.
			// Calling the wrong one sends an edit as a new save or the reverse.
			object[] param=new object[]{goods,filesStr};
			ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.GoodsInfoService.EditSaveGoods",param);
		}

		/// <summary>
		/// 删除该商品
		/// </summary>
		/// <param name="id">Identifier.</param>
		public static void DeleteGoods(Guid id){
			// Only the id is sent.
			object[] param=new object[]{id};
			ApiClient.Instance.Invoke<object[]>("ZALNOVEX.GoodsInfoService.DeleteGoods",param);
		}

		/// <summary>
		/// The service for 根据商品的ID获取该商品的详细信息
		/// </summary>
		/// <returns>The goods.</returns>
		/// <param name="id">Identifier.</param>
		public static Goods GetByID(Guid id){
			// This returns the Goods entity, not the GoodsInfoService_GoodsInfo list row.
			object[] param=new object[]{id};
			return ApiClient.Instance.Invoke<Goods,object>("ZALNOVEX.GoodsInfoService.GetByID",param);
		}

		/// <summary>
		/// 根据商品的ID获取该商品的附件路径
		/// </summary>
		/// <returns>The attached file.</returns>
		/// <param name="id">Identifier.</param>
		public static string[] GetAttachedFile(Guid id){
			// The attachment paths come back as a string array, the same type that SaveGoods and
			// EditSaveGoods take in filesStr.
			object[] param=new object[]{id};
			return ApiClient.Instance.Invoke<string[],object> ("ZALNOVEX.GoodsInfoService.GetAttachedFile",param);
		}

		/// <summary>
		/// Changes the batch pre price.
		/// </summary>
		/// <param name="batID">Batch identifier.</param>
		/// <param name="price">Price.</param>
		public static void ChangeBatchPrePrice(Guid batID, int price){
			// This changes the batch pre-sale price through the goods service. BatchManageService
			// only changes the cost price. The price is an int.
			object[] param=new object[]{batID,price};
			ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.GoodsInfoService.ChangeBatchPrePrice", param);
		}
    }	

	#region Service Model
	/// <summary>
	/// Goods information for 商品信息
	/// </summary>
	public class GoodsInfoService_GoodsInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GoodsInfoService_GoodsInfo"/> class.
        /// </summary>
        public GoodsInfoService_GoodsInfo()
        {
            // Batch starts as an empty list, so a new row never has a null Batch unless it is
            // later reassigned.
            Batch = new List<BatchInfo>();
        }

        /// <summary>
        /// 商品id
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the barcode.
        /// </summary>
        /// <value>The barcode.</value>
        public string Barcode { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string[] Tag { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail.
        /// </summary>
        /// <value>The thumbnail.</value>
        public string Thumbnail { get; set; }

        /// <summary>
        /// Gets or sets the remarks.
        /// </summary>
        /// <value>The remarks.</value>
        public string Remarks { get; set; }

        /// <summary>
        /// Gets or sets the batch.
        /// </summary>
        /// <value>The batch.</value>
        public List<BatchInfo> Batch { get; set; }
    }

	/// <summary>
	/// 批量信息
	/// </summary>
	public class BatchInfo
    {
        /// <summary>
        /// Gets or sets the identifier of the batch.
        /// </summary>
        /// <value>The identifier of the batch.</value>
        public Guid BatchId { get; set; }

        /// <summary>
        /// Gets or sets the name of the batch.
        /// </summary>
        /// <value>The name of the batch.</value>
        public string BatchName { get; set; }

        /// <summary>
        /// Gets or sets the pre sale.
        /// </summary>
        /// <value>The pre sale.</value>
        public int PreSale { get; set; }

        /// <summary>
        /// Gets or sets the sequence no.
        /// </summary>
        /// <value>The sequence no.</value>
        public string SequenceNO { get; set; }
    }
    #endregion
}
