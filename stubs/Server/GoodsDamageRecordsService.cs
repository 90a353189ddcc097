// SaaS 服务器的替身：货损记录。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class GoodsDamageRecordsService : Service
    {
        /// <summary>
        /// 按出库单号、商品名称、日期查询；sort 为 0 时新的在前
        /// </summary>
        public List<GoodsDamageRecordsService_GoodsDamageRecords> GetGoodsDamageRecords(string soNo, string goodsName, int sort, DateTime? start, DateTime? end, int pageIndex, int pageSize)
        {
            var records = from r in Store.DamageRecords
                          where r.AccountID == User.AccountID
                          let g = Store.Goods.First(x => x.ID == r.GoodsID)
                          let b = Store.Batches.First(x => x.ID == r.BatchID)
                          let no = Store.StockOuts.First(x => x.ID == r.StockOutID).NO
                          where Contains(no, soNo) && Contains(g.Name, goodsName)
                              && (start == null || r.CreateTime >= start) && (end == null || r.CreateTime < end.Value.Date.AddDays(1))
                          select new GoodsDamageRecordsService_GoodsDamageRecords
                          {
                              BatchID = r.BatchID,
                              CreateTime = r.CreateTime,
                              ID = r.ID,
                              Quantity = r.Quantity,
                              Remarks = r.Remarks,
                              UserID = r.UserID,
                              UserName = r.UserName,
                              NO = no,
                              BatchName = b.Name,
                              Name = g.Name,
                              Code = g.Code,
                              Barcode = g.Barcode,
                              Thumbnail = g.Thumbnail,
                              Unit = g.Unit,
                              Tag = g.Tag,
                              SequenceNO = b.SequenceNO.ToString()
                          };
            records = sort == 0 ? records.OrderByDescending(r => r.CreateTime) : records.OrderBy(r => r.CreateTime);
            return Page(records, pageIndex, pageSize);
        }

        public GoodsDamageRecordsService_GoodsDamageRecordsDetail GetDamageGoodsInfoByID(Guid id)
        {
            var r = Store.DamageRecords.First(x => x.ID == id && x.AccountID == User.AccountID);
            var g = Store.Goods.First(x => x.ID == r.GoodsID);
            var order = Store.StockOuts.First(x => x.ID == r.StockOutID);
            return new GoodsDamageRecordsService_GoodsDamageRecordsDetail
            {
                CreateTime = r.CreateTime,
                Quantity = r.Quantity,
                Remarks = r.Remarks,
                InnerNO = order.InnerNO,
                NO = order.NO,
                OutNO = order.OutNO,
                Barcode = g.Barcode,
                Code = g.Code,
                GoodsName = g.Name,
                Tag = g.Tag,
                Unit = g.Unit,
                PreSale = Store.Batches.First(x => x.ID == r.BatchID).PreSale,
                Files = Store.Files.Where(f => f.SourceID == g.ID).Select(f => f.Content).ToArray()
            };
        }
    }
}
