// SaaS 服务器的替身：批次的成本价和供应商。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class BatchManageService : Service
    {
        IEnumerable<Batch> Mine => Store.Batches.Where(b => b.AccountID == User.AccountID);

        Batch Get(Guid id) => Mine.FirstOrDefault(b => b.ID == id) ?? throw new Exception("批次不存在");

        public List<BatchManageService_Batch> GetBatchs(string Name, int pageIndex, int pageSize)
        {
            var batches = from b in Mine
                          let g = Store.Goods.First(x => x.ID == b.GoodsID)
                          where g.IsDelete != true && Match(g, Name)
                          orderby b.CreateTime descending
                          select new BatchManageService_Batch
                          {
                              ID = b.ID,
                              Code = g.Code,
                              Barcode = g.Barcode,
                              GoodsName = g.Name,
                              Tag = g.Tag,
                              Thumbnail = g.Thumbnail,
                              CostPrice = b.CostPrice,
                              CreateTime = b.CreateTime,
                              BatchName = b.Name,
                              SequenceNO = b.SequenceNO,
                              PreSale = b.PreSale,
                              SupplierID = b.SupplierID ?? Guid.Empty,
                              SupplierName = Store.Suppliers.FirstOrDefault(s => s.ID == b.SupplierID)?.Name
                          };
            return Page(batches, pageIndex, pageSize);
        }

        /// <summary>
        /// 启用的供应商
        /// </summary>
        public List<BatchManageService_SupplierOption> GetSupplier()
        {
            return Store.Suppliers.Where(s => s.AccountID == User.AccountID && !s.IsDelete && !s.Disabled)
                .Select(s => new BatchManageService_SupplierOption { ID = s.ID, Name = s.Name })
                .ToList();
        }

        public void ChangeCostPrice(Guid id, int price)
        {
            ChangeMultipleCostPrice(new[] { id }, price);
        }

        public void ChangeMultipleCostPrice(Guid[] ids, int price)
        {
            if (price < 0)
                throw new Exception("成本价不可为负");
            foreach (var batch in ids.Select(Get).ToList())
                batch.CostPrice = price;
        }

        public void ChangeSupplier(Guid id, Guid supplierID)
        {
            ChangeMultipleSupplier(new[] { id }, supplierID);
        }

        /// <summary>
        /// 改批次的供应商；供应商为空表示没有供应商
        /// </summary>
        public void ChangeMultipleSupplier(Guid[] ids, Guid supplierID)
        {
            if (supplierID != Guid.Empty && !Store.Suppliers.Any(s => s.ID == supplierID && s.AccountID == User.AccountID && !s.IsDelete))
                throw new Exception("供应商不存在");
            foreach (var batch in ids.Select(Get).ToList())
                batch.SupplierID = supplierID == Guid.Empty ? (Guid?)null : supplierID;
        }
    }
}
