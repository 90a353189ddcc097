// SaaS 服务器的替身：退货入库与货损（客户退回已出库的商品）。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Enums;
using CYRAFEN.Service;
using Newtonsoft.Json;

namespace CYRAFEN.Server
{
    public class ReturnSIService : Service
    {
        /// <summary>
        /// 还有可退数量的出库单及其明细
        /// </summary>
        public List<ReturnSIService_ReturnList> GetReturnList(string No, string Name, DateTime? startdate, DateTime? enddate, int pageIndex, int pageSize)
        {
            var orders = new StockOutService { Store = Store, User = User }.Mine
                .Where(s => Contains(s.NO, No) && (startdate == null || s.CreateTime >= startdate) && (enddate == null || s.CreateTime <= enddate))
                .OrderByDescending(s => s.CreateTime)
                .Select(s =>
                {
                    var order = new ReturnSIService_ReturnList { ID = s.ID, CreateTime = s.CreateTime, InnerNO = s.InnerNO, NO = s.NO, OutNO = s.OutNO };
                    foreach (var d in s.StockOutDetails.Where(d => d.Quantity > d.ReturnQty + d.DamageQty))
                    {
                        var g = Store.Goods.First(x => x.ID == d.GoodsID);
                        if (!Match(g, Name))
                            continue;
                        order.Details.Add(new ReturnSIService_ReturnList.ReturnList_Detail
                        {
                            ID = g.ID,
                            StockOutDetailID = d.ID,
                            SalePrice = d.SalePrice,
                            Quantity = d.Quantity,
                            ReturnQty = d.ReturnQty,
                            DamageQty = d.DamageQty,
                            BatchID = d.BatchID,
                            BatchName = d.BatchName,
                            SequenceNO = Store.Batches.First(b => b.ID == d.BatchID).SequenceNO,
                            Name = g.Name,
                            Code = g.Code,
                            Barcode = g.Barcode,
                            Thumbnail = g.Thumbnail,
                            Unit = g.Unit,
                            Tag = g.Tag
                        });
                    }
                    return order;
                })
                .Where(o => o.Details.Count > 0);
            return Page(orders, pageIndex, pageSize);
        }

        /// <summary>
        /// 出库明细及其出库单；退回的数量不可超过还可退的数量
        /// </summary>
        Tuple<Data.StockOut, StockOutDetail> Returnable(Guid stockOutDetailID, int quantity)
        {
            var order = new StockOutService { Store = Store, User = User }.Mine.FirstOrDefault(s => s.StockOutDetails.Any(d => d.ID == stockOutDetailID))
                ?? throw new Exception("出库单不存在");
            var detail = order.StockOutDetails.First(d => d.ID == stockOutDetailID);
            if (quantity <= 0)
                throw new Exception("数量必须大于0");
            if (quantity > detail.Quantity - detail.ReturnQty - detail.DamageQty)
                throw new Exception("退回数量超过可退数量");
            return Tuple.Create(order, detail);
        }

        /// <summary>
        /// 退货入库：退回的数量回到所选仓库、库位的库存，记下退货入库单
        /// </summary>
        public void ReturnStockIn(string order)
        {
            var model = JsonConvert.DeserializeObject<ReturnSIService_StockInModel>(order);
            var found = Returnable(model.StockOutDetailID, model.Quantity);
            var detail = found.Item2;
            var warehouse = Store.Warehouses.FirstOrDefault(w => w.ID == model.WarehouseID && w.AccountID == User.AccountID && !w.IsDelete)
                ?? throw new Exception("请选择仓库");
            Store.ChangeInventory(User.AccountID, detail.GoodsID, detail.BatchID, warehouse.ID, model.BinID, model.Quantity);
            detail.ReturnQty += model.Quantity;
            new PurchaseSIService { Store = Store, User = User }.RecordStockIn(StockInType.Return, "TH", model.InnerNO, model.OutNO, model.LogisticsNO, found.Item1.ID,
                detail.GoodsID, Store.Batches.First(b => b.ID == detail.BatchID), warehouse, model.BinID, model.Quantity);
        }

        /// <summary>
        /// 货损：退回的商品已损坏，不回库存，记下货损
        /// </summary>
        public void DamageGoods(string InventoryStr)
        {
            var model = JsonConvert.DeserializeObject<ReturnSIService_DamageModel>(InventoryStr);
            var found = Returnable(model.StockOutDetailID, model.Quantity);
            found.Item2.DamageQty += model.Quantity;
            Store.DamageRecords.Add(new DamageRecord
            {
                AccountID = User.AccountID,
                ID = Guid.NewGuid(),
                GoodsID = found.Item2.GoodsID,
                BatchID = found.Item2.BatchID,
                Quantity = model.Quantity,
                Remarks = model.Remarks,
                CreateTime = DateTime.Now,
                UserID = User.ID,
                UserName = User.Name,
                StockOutID = found.Item1.ID
            });
        }
    }
}
