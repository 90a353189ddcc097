// SaaS 服务器的替身：商品出库（销售订单）。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Enums;
using CYRAFEN.Service;
using Newtonsoft.Json;
using static CYRAFEN.Service.StockOutService;

namespace CYRAFEN.Server
{
    public class StockOutService : Service
    {
        internal IEnumerable<Data.StockOut> Mine => Store.StockOuts.Where(s => s.AccountID == User.AccountID);

        /// <summary>
        /// 出库：每行库存减去出库数量（不可超过库存），生成出库单
        /// </summary>
        public string Save_App(string stockOut, string stockOutDetails)
        {
            var model = JsonConvert.DeserializeObject<StockOutService_StockOutViewModel>(stockOut);
            var items = JsonConvert.DeserializeObject<List<InventoryService_InventoryForStockOut>>(stockOutDetails);
            if (items == null || items.Count == 0)
                throw new Exception("请选择出库商品");
            var inventories = items.Select(i => Store.Inventories.FirstOrDefault(x => x.ID == i.ID && x.AccountID == User.AccountID) ?? throw new Exception("库存不存在")).ToList();
            for (var n = 0; n < items.Count; n++)
            {
                if (items[n].SaleQuantity <= 0)
                    throw new Exception("请填写" + items[n].Goods + "的数量");
                if (items.Where(i => i.ID == items[n].ID).Sum(i => i.SaleQuantity) > inventories[n].Quantity)
                    throw new Exception(items[n].Goods + "库存不足");
            }
            var entity = new Data.StockOut
            {
                ID = Guid.NewGuid(),
                AccountID = User.AccountID,
                NO = Store.NextNO(User.AccountID, "XS"),
                InnerNO = model.InnerNO,
                OutNO = model.OutNO,
                CustomerID = model.CustomerID,
                Freight = model.Freight,
                CreateTime = DateTime.Now,
                UserID = User.ID,
                User = User.Name,
                PayWay = (PayWay)model.PayWay,
                StockOutType = (StockOutType)model.StockOutType,
                StockOutDetails = new List<StockOutDetail>()
            };
            for (var n = 0; n < items.Count; n++)
            {
                var inventory = inventories[n];
                Store.ChangeInventory(User.AccountID, inventory.GoodsID, inventory.BatchID, inventory.WarehouseID, inventory.BinID, -items[n].SaleQuantity);
                entity.StockOutDetails.Add(new StockOutDetail
                {
                    ID = Guid.NewGuid(),
                    GoodsID = inventory.GoodsID,
                    BatchID = inventory.BatchID,
                    BatchName = Store.Batches.First(b => b.ID == inventory.BatchID).Name,
                    WarehouseID = inventory.WarehouseID,
                    BinID = inventory.BinID,
                    Quantity = items[n].SaleQuantity,
                    SalePrice = items[n].SalePrice
                });
            }
            Store.StockOuts.Add(entity);
            return entity.NO;
        }

        internal StockOutService_StockOutDetailView DetailView(StockOutDetail d)
        {
            var g = Store.Goods.First(x => x.ID == d.GoodsID);
            return new StockOutService_StockOutDetailView
            {
                GoodsId = g.ID,
                GoodsName = g.Name,
                Tag = g.Tag,
                Unit = g.Unit,
                Thumbnail = g.Thumbnail,
                SalePrice = d.SalePrice,
                Quantity = d.Quantity,
                ReturnQty = d.ReturnQty,
                DamageQty = d.DamageQty,
                SequenceNO = Store.Batches.First(b => b.ID == d.BatchID).SequenceNO,
                Bin = Store.BinName(d.BinID),
                Warehouse = Store.WarehouseName(d.WarehouseID),
                Code = g.Code,
                Barcode = g.Barcode,
                Remarks = g.Remarks
            };
        }

        /// <summary>
        /// 按单号、类型（0 为全部）、商品（名称、编码或条码）、客户、操作员、日期查询出库单
        /// </summary>
        public List<StockOutService_StockOutListView> Search(string NO, int Type, string Good, string Customer, string User, DateTime StartDate, DateTime EndDate, int pageSize, int pageIndex)
        {
            var orders = Mine.Where(s => Contains(s.NO, NO) && (Type == 0 || (int)s.StockOutType == Type) && Contains(s.User, User)
                    && s.CreateTime >= StartDate && s.CreateTime <= EndDate
                    && (string.IsNullOrWhiteSpace(Customer) || Contains(Store.Customers.FirstOrDefault(c => c.ID == s.CustomerID)?.Name, Customer))
                    && (string.IsNullOrWhiteSpace(Good) || s.StockOutDetails.Select(d => Store.Goods.First(g => g.ID == d.GoodsID))
                        .Any(g => Contains(g.Name, Good) || g.Code == Good.Trim() || g.Barcode == Good.Trim())))
                .OrderByDescending(s => s.CreateTime);
            return Page(orders, pageIndex, pageSize).Select(s =>
            {
                var customer = Store.Customers.FirstOrDefault(c => c.ID == s.CustomerID);
                var view = new StockOutService_StockOutListView
                {
                    ID = s.ID,
                    NO = s.NO,
                    InnerNO = s.InnerNO,
                    OutNO = s.OutNO,
                    PayWay = Enum.IsDefined(typeof(PayWay), s.PayWay) ? s.PayWay.ToString() : "",
                    StockOutType = s.StockOutType,
                    Freight = s.Freight,
                    CreateTime = s.CreateTime,
                    User = s.User,
                    Customer = customer?.Name,
                    Phone = customer?.Phone
                };
                view.Details.AddRange(s.StockOutDetails.Select(DetailView));
                return view;
            }).ToList();
        }

        public List<StockOutService_StockOutDetailView> GetStockOutDetail(Guid StockOutID)
        {
            return Mine.First(s => s.ID == StockOutID).StockOutDetails.Select(DetailView).ToList();
        }
    }
}
