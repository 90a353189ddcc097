// SaaS 服务器的替身：退货记录（退货入库单）。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Enums;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class ReturnRecordsService : Service
    {
        public List<ReturnRecordsService_ReturnRecords> GetReturnRecords(string good, string[] tags, DateTime? start, DateTime? end, int pageIndex, int pageSize)
        {
            var records = from s in Store.StockIns
                          where s.AccountID == User.AccountID && s.StockInType == StockInType.Return
                          from d in s.StockInDetails
                          let g = Store.Goods.First(x => x.ID == d.GoodsID)
                          let b = Store.Batches.First(x => x.ID == d.BatchID)
                          where (Match(g, good) || Contains(s.NO, good)) && (tags == null || tags.Length == 0 || tags.All(t => g.Tag.Contains(t)))
                              && (start == null || s.CreateTime >= start) && (end == null || s.CreateTime < end.Value.Date.AddDays(1))
                          orderby s.CreateTime descending
                          select new ReturnRecordsService_ReturnRecords
                          {
                              ID = s.ID,
                              CreateTime = s.CreateTime,
                              InnerNO = s.InnerNO,
                              LogisticsNO = s.LogisticsNO,
                              NO = s.NO,
                              OutNO = s.OutNO,
                              Bin = d.Bin,
                              Warehouse = d.Warehouse,
                              Quantity = d.Quantity,
                              PreSale = b.PreSale,
                              BatchName = b.Name,
                              SequenceNO = b.SequenceNO,
                              Name = g.Name,
                              Code = g.Code,
                              Thumbnail = g.Thumbnail,
                              Unit = g.Unit,
                              Tag = g.Tag
                          };
            return Page(records, pageIndex, pageSize);
        }

        public ReturnRecordsService_ReturnRecordDetail GetReturnRecordByID(Guid id)
        {
            var s = Store.StockIns.First(x => x.ID == id && x.AccountID == User.AccountID);
            var d = s.StockInDetails.First();
            var g = Store.Goods.First(x => x.ID == d.GoodsID);
            return new ReturnRecordsService_ReturnRecordDetail
            {
                CreateTime = s.CreateTime,
                InnerNO = s.InnerNO,
                LogisticsNO = s.LogisticsNO,
                NO = s.NO,
                OutNO = s.OutNO,
                User = s.User,
                BatchName = d.BatchName,
                Bin = d.Bin,
                Quantity = d.Quantity,
                Warehouse = d.Warehouse,
                Barcode = g.Barcode,
                Code = g.Code,
                GoodsName = g.Name,
                Tag = g.Tag,
                Unit = g.Unit,
                PreSale = Store.Batches.First(x => x.ID == d.BatchID).PreSale,
                Files = Store.Files.Where(f => f.SourceID == g.ID).Select(f => f.Content).ToArray()
            };
        }
    }
}
