using System;
using System.Collections.Generic;
using CYRAFEN.Api;

namespace ZALNOVEX.Service.Stastics
{
    /// <summary>
    /// 统计客户端业务。
    /// <para>数据服务定义接口:ZALNOVEX.SalesProfitService</para>
    /// <para>2017年9月19日 星期二 下午5:32</para>
    /// </summary>
    public class StasticsService
    {
           
        /// <summary>
        /// 查询销售毛利统计数据
        /// </summary>
        /// <param name="NO">单据编号(可选)</param>
        /// <param name="type">统计类型</param>
        /// <param name="startdate">起始日期</param>
        /// <param name="enddate">截止日期</param> 
        /// <param name="pageIndex">分页:当前页数</param>
        /// <param name="pageSize">分页:每页记录数</param>
        public static StasticsInfo Search(string NO, int type, DateTime? startdate, DateTime? enddate, int pageIndex, int pageSize)
        {
            // Arguments are passed by position, so their order must match the remote SearchForApp
            // operation. Dates left unset are sent as null.
            return ApiClient.Instance.Invoke<StasticsInfo, object>("ZALNOVEX.SalesProfitService.SearchForApp", new object[] { NO, type, startdate, enddate, pageIndex, pageSize });
        }
        
        /// <summary>
        ///统计信息
        /// </summary>
        public class StasticsInfo
        {
            /// <summary>
            /// 统计信息
            /// </summary>
            public StasticsInfo()
            {
                // Data starts as an empty list, so a result with no rows can be enumerated without
                // a null check unless it is set to null.
                Data = new List<OrderList>();
            }
            /// <summary>
            /// 成本总额
            /// </summary>
            public decimal TotleCostPrice { get; set; }
            /// <summary>
            /// 售价总额
            /// </summary>
            public decimal TotleSalePrice { get; set; }
            /// <summary>
            /// 记录数
            /// </summary>
            public int TotleCount { get; set; }
            /// <summary>
            /// 总盈利
            /// </summary>
            public decimal TotleProfit { get; set; }
            /// <summary>
            /// 数据集
            /// </summary>
            public List<OrderList> Data { get; set; }

            
        }



        /// <summary>
        /// 单据
        /// </summary>
        public class OrderList
        {
            /// <summary>
            /// 统计单据
            /// </summary>
            public OrderList()
            {
                // Details starts empty for the same reason, so an order with no goods still has a
                // list to enumerate.
                this.Details = new List<Goods>();
            } 
            
            /// <summary>
            /// 订单编号。
            /// </summary>
            public string NO { get; set; }
            /// <summary>
            /// 客户名称
            /// </summary>
            public string CustomerName { get; set; }
                
            /// <summary>
            /// 记录创建时间
            /// </summary>
            public DateTime CreateTime { get; set; }
            /// <summary>
            /// 运费
            /// </summary>
            public decimal Freight { get; set; }
            /// <summary>
            /// 成本小计
            /// </summary>
            public decimal TotleCostPrice { get; set; }
            /// <summary>
            /// 毛利小计
            /// </summary>
            public decimal TotleProfit { get; set; }
            /// <summary>
            /// 售价小计
            /// </summary>
            public decimal TotleSalePrice { get; set; }
            /// <summary>
            /// Line items of this order, each carrying its own cost, sale and profit subtotals.
            /// </summary>
            public List<Goods> Details { get; set; }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public class Goods
        {
            /// <summary>
            /// 商品profile
            /// </summary>
            public Guid ID { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string GoodsName { get; set; }
            /// <summary>
            /// 成本价
            /// </summary>
            public decimal CostPrice { get; set; }
            /// <summary>
            /// 损失成本价
            /// </summary>
            public decimal DamageCostPrice { get; set; }
            /// <summary>
            /// 损失数量
            /// </summary>
            public decimal DamageQty { get; set; }
            /// <summary>
            /// 成本小计
            /// </summary>
            public decimal ItemCostPrice { get; set; }
            /// <summary>
            /// 毛利小计
            /// </summary>
            public decimal ItemProfit { get; set; }
            /// <summary>
            /// 售价小计
            /// </summary>
            public decimal ItemSalePrice { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public decimal Quantity { get; set; }
            /// <summary>
            /// 返货数量
            /// </summary>
            public decimal ReturnQty { get; set; }
            /// <summary>
            /// 销售价格
            /// </summary>
            public decimal SalePrice { get; set; }
            /// <summary>
            /// 项次  
            /// </summary>
            public int? SequenceNO { get; set; }
            /// <summary>
            /// 单位 
            /// </summary>
            public string Unit { get; set; }
            /// <summary>
            /// 缩略图
            /// </summary>
            public string Thumbnail { get; set; }
        }
        
    }
}
