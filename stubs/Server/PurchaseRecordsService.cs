// SaaS 服务器的替身：采购记录（采购入库单）。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Enums;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class PurchaseRecordsService : Service
    {
        public List<PurchaseRecordsService_Record> GetPurchaseRecords(string good, string[] tags, string supplierName, DateTime? start, DateTime? end, int pageIndex, int pageSize)
        {
            var records = from s in Store.StockIns
                          where s.AccountID == User.AccountID && s.StockInType == StockInType.Purchase
                          from d in s.StockInDetails
                          let g = Store.Goods.First(x => x.ID == d.GoodsID)
                          let b = Store.Batches.First(x => x.ID == d.BatchID)
                          where (Match(g, good) || Contains(s.NO, good)) && (tags == null || tags.All(t => g.Tag.Contains(t)))
                              && (string.IsNullOrWhiteSpace(supplierName) || Contains(Store.Suppliers.FirstOrDefault(x => x.ID == b.SupplierID)?.Name, supplierName))
                              && (start == null || s.CreateTime >= start) && (end == null || s.CreateTime < end.Value.Date.AddDays(1))
                          orderby s.CreateTime descending
                          select new PurchaseRecordsService_Record
                          {
                              ID = s.ID,
                              CreateTime = s.CreateTime,
                              InnerNO = s.InnerNO,
                              LogisticsNO = s.LogisticsNO,
                              NO = s.NO,
                              OutNO = s.OutNO,
                              Quantity = d.Quantity,
                              Bin = d.Bin,
                              Warehouse = d.Warehouse,
                              PreSale = b.PreSale,
                              BatchName = b.Name,
                              SequenceNO = b.SequenceNO,
                              Name = g.Name,
                              Code = g.Code,
                              Barcode = g.Barcode,
                              Thumbnail = g.Thumbnail,
                              Unit = g.Unit,
                              Tag = g.Tag
                          };
            return Page(records, pageIndex, pageSize);
        }

        public PurchaseRecordsService_RecordDetail GetPurchaseRecordByID(Guid id)
        {
            var s = Store.StockIns.First(x => x.ID == id && x.AccountID == User.AccountID);
            var d = s.StockInDetails.First();
            var g = Store.Goods.First(x => x.ID == d.GoodsID);
            var b = Store.Batches.First(x => x.ID == d.BatchID);
            return new PurchaseRecordsService_RecordDetail
            {
                CreateTime = s.CreateTime,
                InnerNO = s.InnerNO,
                LogisticsNO = s.LogisticsNO,
                NO = s.NO,
                OutNO = s.OutNO,
                User = s.User,
                Bin = d.Bin,
                Warehouse = d.Warehouse,
                Quantity = d.Quantity,
                SequenceNO = b.SequenceNO.ToString(),
                Barcode = g.Barcode,
                Code = g.Code,
                GoodsName = g.Name,
                Tag = g.Tag,
                PreSale = b.PreSale,
                Files = Store.Files.Where(f => f.SourceID == g.ID).Select(f => f.Content).ToArray()
            };
        }
    }
}
