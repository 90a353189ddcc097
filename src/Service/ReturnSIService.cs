using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;
using Newtonsoft.Json;

namespace CYRAFEN.Service
{
    /// <summary>
    /// Return stock-in wrappers. ReturnStockIn and DamageGoods each send their model as one JSON
    /// string and return nothing.
    /// </summary>
    public class ReturnSIService
    {
        public static List<ReturnSIService_ReturnList> GetReturnList(string No, string Name, DateTime? startdate, DateTime? enddate, int pageIndex, int pageSize)
        {
            // No and Name are the filters, and either date may be null. Array order follows the
            // parameters.
            object[] _ = new object[] { No, Name, startdate, enddate, pageIndex, pageSize };
            return ApiClient.Instance.Invoke<List<ReturnSIService_ReturnList>, object>("ZALNOVEX.ReturnSIService.GetReturnList", _);
        }

        /// <summary>
        /// 退货入库
        /// </summary>
        public static void ReturnStockIn(ReturnSIService_StockInModel model)
        {
            // Serialized with Newtonsoft defaults, so the JSON keys are the property names of
            // ReturnSIService_StockInModel. Renaming one changes what is sent.
            var order = JsonConvert.SerializeObject(model);
            object[] _ = new object[] { order };
            ApiClient.Instance.Invoke("ZALNOVEX.ReturnSIService.ReturnStockIn", _);
        }

        /// <summary>
        /// 残损商品入库
        /// </summary>
        public static void DamageGoods(ReturnSIService_DamageModel model)
        {
            // Like ReturnStockIn, the whole damage model becomes a single string argument.
            string InventoryStr = JsonConvert.SerializeObject(model);

            object[] _ = new object[] { InventoryStr };
            ApiClient.Instance.Invoke("ZALNOVEX.ReturnSIService.DamageGoods", _);
        }
    }

    public class ReturnSIService_ReturnList
    {
        public ReturnSIService_ReturnList()
        {
            // Details starts empty, so an order with no lines has an empty list, not null.
            Details = new List<ReturnList_Detail>();
        }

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
        /// 编号
        /// </summary>
        public string NO { get; set; }

        /// <summary>
        /// 外部编号
        /// </summary>
        public string OutNO { get; set; }

        public List<ReturnList_Detail> Details { get; set; }

        /// <summary>
        /// One line of an outgoing order. Quantity, ReturnQty and DamageQty are kept as separate
        /// counts, and SalePrice is an int, not a decimal.
        /// </summary>
        public class ReturnList_Detail
        {
            /// <summary>
            /// id
            /// </summary>
            public Guid ID { get; set; }
            /// <summary>
            /// 出库单详情id
            /// </summary>
            public Guid StockOutDetailID { get; set; }

            /// <summary>
            /// 售价
            /// </summary>
            public int SalePrice { get; set; }

            /// <summary>
            /// 出库数量
            /// </summary>
            public int Quantity { get; set; }

            /// <summary>
            /// 退货数量
            /// </summary>
            public int ReturnQty { get; set; }

            /// <summary>
            /// 残损数量
            /// </summary>
            public int DamageQty { get; set; }

            /// <summary>
            /// 批次id
            /// </summary>
            public Guid BatchID { get; set; }
            /// <summary>
            /// 批次名称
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
            /// 单位
            /// </summary>
            public string Unit { get; set; }

            /// <summary>
            /// 商品所有标签
            /// </summary>
            public string[] Tag { get; set; }
        }
    }

    /// <summary>
    /// Shares the StockOutDetailID field with ReturnList_Detail and ReturnSIService_DamageModel. It
    /// is serialized to JSON, so its property names are the keys sent.
    /// </summary>
    public class ReturnSIService_StockInModel
    {
        /// <summary>
        /// 内部编号
        /// </summary>
        public string InnerNO { get; set; }

        /// <summary>
        /// 外部编号
        /// </summary>
        public string OutNO { get; set; }

        /// <summary>
        /// 物流编号
        /// </summary>
        public string LogisticsNO { get; set; }

        /// <summary>
        /// 批次id
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// 货位id
        /// </summary>
        public Guid BinID { get; set; }

        /// <summary>
        /// 仓库id
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 入库数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 商品id
        /// </summary>
        public Guid GoodsID { get; set; }
        /// <summary>
        /// 批次名称
        /// </summary>
        public string BatchName { get; set; }
        /// <summary>
        /// 出库单详情id
        /// </summary>
        public Guid StockOutDetailID { get; set; }
    }

    /// <summary>
    /// 报损model
    /// </summary>
    public class ReturnSIService_DamageModel
    {
        /// <summary>
        /// 批次id
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// 商品id
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 残损数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 出库单详情id
        /// </summary>
        public Guid StockOutDetailID { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }
    }
}
