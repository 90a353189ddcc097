// SaaS 服务器的替身：预警记录（数量低于告警数量的商品、已过期或临近过期的批次、无库存的商品）。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class GoodsWarningRecordsService : Service
    {
        /// <summary>
        /// 过期前多少天开始预警
        /// </summary>
        public const int ExpiryWarningDays = 30;

        IEnumerable<Goods> Goods => new GoodsInfoService { Store = Store, User = User }.Mine;

        int Held(Func<Inventory, bool> match) => Store.Inventories.Where(i => i.AccountID == User.AccountID && match(i)).Sum(i => i.Quantity);

        /// <summary>
        /// 库存合计低于告警数量的商品（商品的告警数量取其各批次设置中最大的）
        /// </summary>
        public GoodsWarningRecordsService_GoodsWaring_List GetGoodsWaring()
        {
            var list = new GoodsWarningRecordsService_GoodsWaring_List();
            foreach (var g in Goods)
            {
                var warning = Store.Batches.Where(b => b.GoodsID == g.ID).Max(b => b.WarningQty) ?? 0;
                var total = Held(i => i.GoodsID == g.ID);
                if (total < warning)
                    list.Data.Add(new GoodsWarningRecordsService_GoodsWaring { TotalCount = total, Barcode = g.Barcode, Code = g.Code, Name = g.Name, Tag = g.Tag, Thumbnail = g.Thumbnail, Unit = g.Unit, WarningQty = warning });
            }
            list.Total = list.Data.Count;
            return list;
        }

        /// <summary>
        /// 有库存、已过期或在 ExpiryWarningDays 天内过期的批次
        /// </summary>
        public GoodsWarningRecordsService_BatchWaring_List GetBatchWaring()
        {
            var list = new GoodsWarningRecordsService_BatchWaring_List();
            foreach (var g in Goods)
                foreach (var b in Store.Batches.Where(b => b.GoodsID == g.ID && b.Expired != null && b.Expired < DateTime.Today.AddDays(ExpiryWarningDays)))
                {
                    var total = Held(i => i.BatchID == b.ID);
                    if (total > 0)
                        list.Data.Add(new GoodsWarningRecordsService_BatchWaring { GoodsID = g.ID, Barcode = g.Barcode, Name = g.Name, Thumbnail = g.Thumbnail, Unit = g.Unit, BatchID = b.ID, Expired = b.Expired, SequenceNO = b.SequenceNO, Tag = g.Tag, TotalCount = total });
                }
            list.Total = list.Data.Count;
            return list;
        }

        /// <summary>
        /// 没有库存的商品
        /// </summary>
        public GoodsWarningRecordsService_GetEmptyStockGoods_List GetEmptyStockGoods()
        {
            var list = new GoodsWarningRecordsService_GetEmptyStockGoods_List();
            list.Data.AddRange(Goods.Where(g => Held(i => i.GoodsID == g.ID) == 0).Select(g => new GoodsWarningRecordsService_GetEmptyStockGoods
            {
                Barcode = g.Barcode, Code = g.Code, ID = g.ID, Name = g.Name, Tag = g.Tag, Thumbnail = g.Thumbnail, Unit = g.Unit
            }));
            list.Total = list.Data.Count;
            return list;
        }
    }
}
