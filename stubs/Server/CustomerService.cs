// SaaS 服务器的替身：客户。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class CustomerService : Service
    {
        internal IEnumerable<Customer> Mine => Store.Customers.Where(c => c.AccountID == User.AccountID && !c.IsDelete);

        /// <summary>
        /// 启用的客户
        /// </summary>
        public List<CustomerService_CustomerOption> GetAll()
        {
            return Mine.Where(c => !c.Disabled)
                .Select(c => new CustomerService_CustomerOption { AccountID = c.AccountID, ID = c.ID, Name = c.Name })
                .ToList();
        }

        public List<CustomerService_Customer> Search(string name, int pageSize, int pageIndex)
        {
            return Page(Mine.Where(c => Contains(c.Name, name) || Contains(c.NO, name)), pageIndex, pageSize).Select(c => new CustomerService_Customer
            {
                AccountID = c.AccountID,
                ID = c.ID,
                Name = c.Name,
                NO = c.NO,
                Disabled = c.Disabled,
                CompanyName = c.CompanyName,
                Phone = c.Phone,
                Tel = c.Tel,
                Email = c.Email,
                Address = c.Address,
                CreateTime = c.CreateTime,
                Region = c.Region,
                TaxID = c.TaxID,
                Postcode = c.Postcode,
                Tag = new TagService { Store = Store, User = User }.ByIDs(c.Tag).Select(t => new CustomerService_Tag { ID = t.ID, TagName = t.TagName }).ToList()
            }).ToList();
        }

        public Customer GetByID(Guid id)
        {
            return Mine.FirstOrDefault(c => c.ID == id) ?? new Customer();
        }

        public void Save(Customer entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Name))
                throw new Exception("请填写客户名称");
            var customer = Mine.FirstOrDefault(c => c.ID == entity.ID);
            if (customer == null)
            {
                customer = entity;
                customer.ID = Guid.NewGuid();
                customer.AccountID = User.AccountID;
                customer.CreateTime = DateTime.Now;
                customer.NO = "KH" + (Store.Customers.Count(c => c.AccountID == User.AccountID) + 1).ToString("D4");
                Store.Customers.Add(customer);
                return;
            }
            customer.Name = entity.Name;
            customer.CompanyName = entity.CompanyName;
            customer.Phone = entity.Phone;
            customer.Tel = entity.Tel;
            customer.Email = entity.Email;
            customer.Region = entity.Region;
            customer.Address = entity.Address;
            customer.Tag = entity.Tag;
            customer.Disabled = entity.Disabled;
            customer.TaxID = entity.TaxID;
            customer.Postcode = entity.Postcode;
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
