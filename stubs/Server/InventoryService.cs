// SaaS 服务器的替身：库存查询。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class InventoryService : Service
    {
        /// <summary>
        /// 有库存的各行库存，商品未删除
        /// </summary>
        IEnumerable<Inventory> Held => Store.Inventories.Where(i => i.AccountID == User.AccountID && i.Quantity > 0
            && Store.Goods.Any(g => g.ID == i.GoodsID && g.IsDelete != true));

        Goods GoodsOf(Inventory i) => Store.Goods.First(g => g.ID == i.GoodsID);

        internal InventoryService_InventoryForStockOut ForStockOut(Inventory i)
        {
            var g = GoodsOf(i);
            var b = Store.Batches.First(x => x.ID == i.BatchID);
            return new InventoryService_InventoryForStockOut
            {
                AccountID = i.AccountID,
                ID = i.ID,
                GoodsID = g.ID,
                Goods = g.Name,
                Code = g.Code,
                Thumbnail = g.Thumbnail,
                Unit = g.Unit,
                Barcode = g.Barcode,
                BatchID = b.ID,
                Batch = b.Name,
                SequenceNO = b.SequenceNO,
                WarehouseID = i.WarehouseID,
                Warehouse = Store.WarehouseName(i.WarehouseID),
                BinID = i.BinID,
                Bin = Store.BinName(i.BinID),
                Quantity = i.Quantity,
                SalePrice = b.PreSale,
                PreSale = b.PreSale,
                HasCostPrice = b.CostPrice > 0
            };
        }

        InventoryService_Inventory Total(Goods g)
        {
            return new InventoryService_Inventory
            {
                GoodsName = g.Name,
                Code = g.Code,
                Barcode = g.Barcode,
                Quantity = Held.Where(i => i.GoodsID == g.ID).Sum(i => i.Quantity),
                Unit = g.Unit,
                Tag = g.Tag,
                Thumbnail = g.Thumbnail,
                GoodsID = g.ID
            };
        }

        public List<InventoryService_InventoryForStockOut> GetInventory(string Name, string[] tags, Guid[] ids, int pageSize, int pageIndex)
        {
            var rows = Held.Where(i => Match(GoodsOf(i), Name)
                && (tags == null || tags.All(t => GoodsOf(i).Tag.Contains(t)))
                && (ids == null || ids.Length == 0 || ids.Contains(i.ID)));
            return Page(rows, pageIndex, pageSize).Select(ForStockOut).ToList();
        }

        /// <summary>
        /// 各商品的库存合计
        /// </summary>
        public List<InventoryService_Inventory> Search(string Name, string[] tags, Guid[] ids, int pageSize, int pageIndex)
        {
            var goods = Held.Select(GoodsOf).Distinct().Where(g => Match(g, Name));
            return Page(goods, pageIndex, pageSize).Select(Total).ToList();
        }

        Inventory Get(Guid inventoryID)
        {
            return Store.Inventories.FirstOrDefault(i => i.ID == inventoryID && i.AccountID == User.AccountID) ?? throw new Exception("库存不存在");
        }

        public InventoryService_Inventory QRCodeInventorySearch(Guid inventoryID)
        {
            return Total(GoodsOf(Get(inventoryID)));
        }

        public InventoryService_InventoryForStockOut GetQRCodeInventory(Guid inventoryID)
        {
            return ForStockOut(Get(inventoryID));
        }

        public InventoryService_InventoryDetail GetInventoryDetail(Guid goodsId)
        {
            var goods = Store.Goods.First(g => g.ID == goodsId && g.AccountID == User.AccountID);
            var detail = new InventoryService_InventoryDetail
            {
                Goods = goods,
                Files = Store.Files.Where(f => f.SourceID == goodsId).Select(f => f.Content).ToArray()
            };
            foreach (var i in Held.Where(i => i.GoodsID == goodsId))
            {
                var b = Store.Batches.First(x => x.ID == i.BatchID);
                detail.Inventory.Add(new InventoryService_InventoryDetailInfo
                {
                    AccountID = i.AccountID,
                    ID = i.ID,
                    CostPrice = b.CostPrice,
                    SequenceNO = b.SequenceNO.ToString(),
                    Warehouse = Store.WarehouseName(i.WarehouseID),
                    Bin = Store.BinName(i.BinID),
                    Quantity = i.Quantity,
                    Unit = goods.Unit
                });
            }
            return detail;
        }
    }
}
