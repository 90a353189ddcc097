// SaaS 服务器的替身：预警设置（各批次的告警数量和过期时间）。
using System;
using System.Collections.Generic;
using System.Linq;
using static CYRAFEN.Service.GoodsWarningService;

namespace CYRAFEN.Server
{
    public class GoodsWarningService : Service
    {
        /// <summary>
        /// 有批次的商品及其各批次的预警设置
        /// </summary>
        public List<Goods_Warnning> GetWarningList(string name, string code, string barcode, int option, int pageIndex, int pageSize)
        {
            var goods = new GoodsInfoService { Store = Store, User = User }.Mine
                .Where(g => Contains(g.Name, name) && Contains(g.Code, code) && Contains(g.Barcode, barcode) && Store.Batches.Any(b => b.GoodsID == g.ID));
            return Page(goods, pageIndex, pageSize).Select(g =>
            {
                var item = new Goods_Warnning { GoodsID = g.ID, GoodsName = g.Name, Code = g.Code, Barcode = g.Barcode, Tag = g.Tag, Unit = g.Unit, Thumbnail = g.Thumbnail };
                item.Batch.AddRange(Store.Batches.Where(b => b.GoodsID == g.ID).Select(b => new BatchInfo_Warnning
                {
                    BatchId = b.ID,
                    BatchName = b.Name,
                    Expired = b.Expired,
                    SequenceNO = b.SequenceNO,
                    WarningQty = b.WarningQty
                }));
                return item;
            }).ToList();
        }

        public void ChangeWarningQtyAndExpired(Guid id, DateTime? date, int qty)
        {
            var batch = Store.Batches.FirstOrDefault(b => b.ID == id && b.AccountID == User.AccountID) ?? throw new Exception("批次不存在");
            if (qty < 0)
                throw new Exception("告警数量不可为负");
            batch.Expired = date;
            batch.WarningQty = qty;
        }
    }
}
