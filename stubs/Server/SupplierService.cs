// SaaS 服务器的替身：供应商。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class SupplierService : Service
    {
        internal IEnumerable<Supplier> Mine => Store.Suppliers.Where(s => s.AccountID == User.AccountID && !s.IsDelete);

        public List<SupplierService_Supplier> Search(string name, int pageSize, int pageIndex)
        {
            return Page(Mine.Where(s => Contains(s.Name, name) || Contains(s.NO, name)), pageIndex, pageSize).Select(s => new SupplierService_Supplier
            {
                AccountID = s.AccountID,
                ID = s.ID,
                Name = s.Name,
                NO = s.NO,
                Disabled = s.Disabled,
                CompanyName = s.CompanyName,
                Phone = s.Phone,
                Tel = s.Tel,
                Email = s.Email,
                Address = s.CompanyAddress,
                CreateTime = s.CreateTime,
                Region = s.Region,
                TaxID = s.TaxID,
                Postcode = s.Postcode,
                Tag = new TagService { Store = Store, User = User }.ByIDs(s.Tag).Select(t => new SupplierService_Tag { ID = t.ID, TagName = t.TagName }).ToList()
            }).ToList();
        }

        public Supplier GetByID(Guid id)
        {
            return Mine.FirstOrDefault(s => s.ID == id) ?? new Supplier();
        }

        public void Save(Supplier entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Name))
                throw new Exception("请填写供应商名称");
            var supplier = Mine.FirstOrDefault(s => s.ID == entity.ID);
            if (supplier == null)
            {
                supplier = entity;
                supplier.ID = Guid.NewGuid();
                supplier.AccountID = User.AccountID;
                supplier.CreateTime = DateTime.Now;
                supplier.NO = "GYS" + (Store.Suppliers.Count(s => s.AccountID == User.AccountID) + 1).ToString("D4");
                Store.Suppliers.Add(supplier);
                return;
            }
            supplier.Name = entity.Name;
            supplier.CompanyName = entity.CompanyName;
            supplier.Phone = entity.Phone;
            supplier.Tel = entity.Tel;
            supplier.Email = entity.Email;
            supplier.Region = entity.Region;
            supplier.CompanyAddress = entity.CompanyAddress;
            supplier.Tag = entity.Tag;
            supplier.Disabled = entity.Disabled;
            supplier.TaxID = entity.TaxID;
            supplier.Postcode = entity.Postcode;
        }

        public void Delete(Guid id)
        {
            GetByID(id).IsDelete = true;
        }

        public void Disabled(Guid id, bool disabled)
        {
            GetByID(id).Disabled = disabled;
        }
    }
}
