// SaaS 服务器的替身：采购入库。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Enums;
using CYRAFEN.Service;
using Newtonsoft.Json;

namespace CYRAFEN.Server
{
    public class PurchaseSIService : Service
    {
        /// <summary>
        /// 启用的仓库
        /// </summary>
        public List<PurchaseSIService_Warehouse> GetWarehouse()
        {
            return Store.Warehouses.Where(w => w.AccountID == User.AccountID && !w.IsDelete && !w.Disabled)
                .Select(w => new PurchaseSIService_Warehouse { ID = w.ID, Name = w.Name })
                .ToList();
        }

        /// <summary>
        /// 同名商品用过的标签
        /// </summary>
        public string[] GetGoodsGroupTags(string name)
        {
            return Store.GoodsGroups.FirstOrDefault(g => g.AccountID == User.AccountID && g.GroupName == name)?.Tag;
        }

        /// <summary>
        /// 名称和标签都相同的商品；没有时商品和图片为空
        /// </summary>
        public PurchaseSIService_GoodsInfo GetGoodsByNameAndTags(string name, string[] tagArr)
        {
            var tags = (tagArr ?? new string[0]).OrderBy(t => t);
            var goods = new GoodsInfoService { Store = Store, User = User }.Mine
                .FirstOrDefault(g => g.Name == name && (g.Tag ?? new string[0]).OrderBy(t => t).SequenceEqual(tags));
            var info = new PurchaseSIService_GoodsInfo { Goods = goods, Files = null };
            if (goods != null)
            {
                info.Files = Store.Files.Where(f => f.SourceID == goods.ID).ToList();
                info.Batchs = Store.Batches.Where(b => b.GoodsID == goods.ID).ToList();
            }
            return info;
        }

        /// <summary>
        /// 入库：保存商品（新的或已有的）和图片，新建批次或追加到所选批次，增加库存，记下入库单
        /// </summary>
        public void StockIn(Goods goods, string stockInModel, string[] files, Guid[] deletes)
        {
            var model = JsonConvert.DeserializeObject<PurchaseSIService_StockInModel>(stockInModel);
            if (model.Quantity <= 0)
                throw new Exception("入库数量必须大于0");
            var warehouse = Store.Warehouses.FirstOrDefault(w => w.ID == model.WarehouseID && w.AccountID == User.AccountID && !w.IsDelete);
            if (warehouse == null)
                throw new Exception("请选择仓库");
            if (model.BinID != Guid.Empty && !Store.Bins.Any(b => b.ID == model.BinID && b.WarehouseID == warehouse.ID && !b.IsDelete))
                throw new Exception("库位不属于所选仓库");

            var entity = new GoodsInfoService { Store = Store, User = User }.EditSaveGoods(goods, null);
            Store.Files.RemoveAll(f => f.SourceID == entity.ID && deletes != null && deletes.Contains(f.ID));
            foreach (var file in files ?? new string[0])
                Store.Files.Add(new AttachedFile { AccountID = User.AccountID, ID = Guid.NewGuid(), SourceID = entity.ID, SourceType = 10, Content = file });
            entity.Thumbnail = Store.Files.FirstOrDefault(f => f.SourceID == entity.ID)?.Content;

            var batch = Store.Batches.FirstOrDefault(b => b.ID == model.BatchID && b.GoodsID == entity.ID);
            if (batch == null)
            {
                batch = new Batch
                {
                    ID = Guid.NewGuid(),
                    AccountID = User.AccountID,
                    GoodsID = entity.ID,
                    Name = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    CreateTime = DateTime.Now,
                    SequenceNO = Store.Batches.Count(b => b.GoodsID == entity.ID) + 1,
                    PreSale = model.PreSale
                };
                Store.Batches.Add(batch);
            }
            else if (model.PreSale != 0)
                batch.PreSale = model.PreSale;
            Store.ChangeInventory(User.AccountID, entity.ID, batch.ID, warehouse.ID, model.BinID, model.Quantity);
            RecordStockIn(StockInType.Purchase, "CG", model.InnerNO, model.OutNO, model.LogisticsNO, Guid.Empty, entity.ID, batch, warehouse, model.BinID, model.Quantity);
        }

        /// <summary>
        /// 记下一张入库单（一行明细）
        /// </summary>
        internal void RecordStockIn(StockInType type, string prefix, string innerNO, string outNO, string logisticsNO, Guid stockOutID, Guid goodsID, Batch batch, Warehouse warehouse, Guid binID, int quantity)
        {
            Store.StockIns.Add(new StockIn
            {
                ID = Guid.NewGuid(),
                AccountID = User.AccountID,
                NO = Store.NextNO(User.AccountID, prefix),
                InnerNO = innerNO,
                OutNO = outNO,
                LogisticsNO = logisticsNO,
                CreateTime = DateTime.Now,
                UserID = User.ID,
                User = User.Name,
                StockInType = type,
                StockOutID = stockOutID,
                StockInDetails = new List<StockInDetail> { new StockInDetail { ID = Guid.NewGuid(), GoodsID = goodsID, BatchID = batch.ID, BatchName = batch.Name, Quantity = quantity, WarehouseID = warehouse.ID, BinID = binID, Warehouse = warehouse.Name, Bin = Store.BinName(binID) } }
            });
        }
    }
}
