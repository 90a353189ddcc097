// SaaS 服务器的替身：销售统计（销售额、成本、利润，按订单和商品）。
using System;
using System.Linq;
using static ZALNOVEX.Service.Stastics.StasticsService;

namespace CYRAFEN.Server
{
    public class SalesProfitService : Service
    {
        /// <summary>
        /// 一段时间内的销售出库：金额、数量按账号的精度换成显示值；
        /// 退货和货损不计入销售，货损按成本计为损失
        /// </summary>
        public StasticsInfo SearchForApp(string NO, int type, DateTime? startdate, DateTime? enddate, int pageIndex, int pageSize)
        {
            var profile = Store.AccountProfiles.First(p => p.AccountID == User.AccountID);
            decimal money = (decimal)Math.Pow(10, profile.CurrencyAccuracy), quantity = (decimal)Math.Pow(10, profile.QuantityAccuracy);
            var orders = new StockOutService { Store = Store, User = User }.Mine
                .Where(s => (Contains(s.NO, NO) || Contains(Store.Customers.FirstOrDefault(c => c.ID == s.CustomerID)?.Name, NO)
                        || s.StockOutDetails.Any(d => Contains(Store.Goods.First(g => g.ID == d.GoodsID).Name, NO)))
                    && (type == 0 || (int)s.StockOutType == type)
                    && (startdate == null || s.CreateTime >= startdate) && (enddate == null || s.CreateTime < enddate.Value.Date.AddDays(1)))
                .OrderByDescending(s => s.CreateTime)
                .Select(s =>
                {
                    var order = new OrderList
                    {
                        NO = s.NO,
                        CustomerName = Store.Customers.FirstOrDefault(c => c.ID == s.CustomerID)?.Name,
                        CreateTime = s.CreateTime,
                        Freight = s.Freight / money
                    };
                    foreach (var d in s.StockOutDetails)
                    {
                        var g = Store.Goods.First(x => x.ID == d.GoodsID);
                        var b = Store.Batches.First(x => x.ID == d.BatchID);
                        var sold = (d.Quantity - d.ReturnQty - d.DamageQty) / quantity;
                        var item = new Goods
                        {
                            ID = d.ID,
                            GoodsName = g.Name,
                            CostPrice = b.CostPrice / money,
                            SalePrice = d.SalePrice / money,
                            Quantity = d.Quantity / quantity,
                            ReturnQty = d.ReturnQty / quantity,
                            DamageQty = d.DamageQty / quantity,
                            SequenceNO = b.SequenceNO,
                            Unit = g.Unit,
                            Thumbnail = g.Thumbnail
                        };
                        item.ItemSalePrice = sold * item.SalePrice;
                        item.ItemCostPrice = sold * item.CostPrice;
                        item.DamageCostPrice = item.DamageQty * item.CostPrice;
                        item.ItemProfit = item.ItemSalePrice - item.ItemCostPrice - item.DamageCostPrice;
                        order.Details.Add(item);
                    }
                    order.TotleSalePrice = order.Details.Sum(i => i.ItemSalePrice);
                    order.TotleCostPrice = order.Details.Sum(i => i.ItemCostPrice + i.DamageCostPrice);
                    order.TotleProfit = order.Details.Sum(i => i.ItemProfit);
                    return order;
                }).ToList();
            var info = new StasticsInfo
            {
                TotleCount = orders.Count,
                TotleSalePrice = orders.Sum(o => o.TotleSalePrice),
                TotleCostPrice = orders.Sum(o => o.TotleCostPrice),
                TotleProfit = orders.Sum(o => o.TotleProfit)
            };
            info.Data.AddRange(Page(orders, pageIndex, pageSize));
            return info;
        }
    }
}
