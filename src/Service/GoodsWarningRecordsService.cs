/*
 * Reads three stock-warning lists through ApiClient: batch warnings, goods warnings and goods with
 * empty stock. None of the three methods takes a parameter, so each one passes an empty argument
 * array to Invoke. Each result comes back as a wrapper that holds a Data list and a Total, and
 * each wrapper's constructor starts Data as an empty list. The item types differ. Batch rows carry
 * BatchID, Expired and SequenceNO, goods rows carry WarningQty, and empty-stock rows carry ID and
 * IsDelete.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;

namespace CYRAFEN.Service
{
    public class GoodsWarningRecordsService
    {
        public static GoodsWarningRecordsService_BatchWaring_List GetBatchWaring()
        {
            // Invoke still receives an argument array, just one with no elements rather than null.
            object[] _ = new object[] { };
            return ApiClient.Instance.Invoke<GoodsWarningRecordsService_BatchWaring_List, object>("ZALNOVEX.GoodsWarningRecordsService.GetBatchWaring", _);
        }
        public static GoodsWarningRecordsService_GoodsWaring_List GetGoodsWaring()
        {
            object[] _ = new object[] { };
            return ApiClient.Instance.Invoke<GoodsWarningRecordsService_GoodsWaring_List, object>("ZALNOVEX.GoodsWarningRecordsService.GetGoodsWaring", _);
        }
        public static GoodsWarningRecordsService_GetEmptyStockGoods_List GetEmptyStockGoods()
        {
            object[] _ = new object[] { };
            return ApiClient.Instance.Invoke<GoodsWarningRecordsService_GetEmptyStockGoods_List, object>("ZALNOVEX.GoodsWarningRecordsService.GetEmptyStockGoods", _);
        }

    }
    /// <summary>
    /// One batch-level warning row. BatchID and Expired are nullable, so a row can come back with
    /// no batch or no expiry date. TotalCount sits on each row, separate from Total on the wrapper.
    /// </summary>
    public class GoodsWarningRecordsService_BatchWaring
    {
        /// <summary>
        /// 商品Id
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 条形码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// 小图地址
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 批次Id
        /// </summary>
        public Guid? BatchID { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime? Expired { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public int SequenceNO
        {
            get; set;
        }
        
        public string[] Tag { get; set; }

        public int TotalCount { get; set; }
    }
    public class GoodsWarningRecordsService_BatchWaring_List
    {
        /// <summary>
        /// Starting Data as an empty list means a freshly constructed wrapper can be iterated
        /// without a null check. The public setter can still replace it with null.
        /// </summary>
        public GoodsWarningRecordsService_BatchWaring_List()
        {
            Data = new List<GoodsWarningRecordsService_BatchWaring>();
        }
        public List<GoodsWarningRecordsService_BatchWaring> Data { get; set; }

        public int Total { get; set; }
    }
    /// <summary>
    /// Goods-level warning row. Unlike the batch row, it has no GoodsID, batch or expiry fields,
    /// and WarningQty is a plain int.
    /// </summary>
    public class GoodsWarningRecordsService_GoodsWaring
    {
        public int TotalCount { get; set; }

        public string Barcode { get; set; }

        public string Code { get; set; }

        public string Name
        {
            get; set;
        }

        public string[] Tag { get; set; }

        public string Thumbnail { get; set; }

        public string Unit { get; set; }

        public int WarningQty { get; set; }
    }
    public class GoodsWarningRecordsService_GoodsWaring_List
    {
        public GoodsWarningRecordsService_GoodsWaring_List()
        {
            Data = new List<GoodsWarningRecordsService_GoodsWaring>();
        }
        public List<GoodsWarningRecordsService_GoodsWaring> Data { get; set; }

        public int Total { get; set; }
    }

    /// <summary>
    /// Empty-stock row. It identifies goods by ID rather than the GoodsID used by the batch row,
    /// and it carries an IsDelete flag.
    /// </summary>
    public class GoodsWarningRecordsService_GetEmptyStockGoods
    {
        public string Barcode { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 标签Id集合
        /// </summary>
        public string[] Tag { get; set; }

        /// <summary>
        /// 小图路径
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete { get; set; }
    }

    public class GoodsWarningRecordsService_GetEmptyStockGoods_List
    {
        public GoodsWarningRecordsService_GetEmptyStockGoods_List()
        {
            Data = new List<GoodsWarningRecordsService_GetEmptyStockGoods>();
        }
        public List<GoodsWarningRecordsService_GetEmptyStockGoods> Data { get; set; }

        public int Total { get; set; }
    }
}
