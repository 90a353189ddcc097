// SaaS 服务器的替身：仓库。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class WarehouseService : Service
    {
        internal IEnumerable<Warehouse> Mine => Store.Warehouses.Where(w => w.AccountID == User.AccountID && !w.IsDelete);

        public Warehouse GetByID(Guid id)
        {
            return Mine.FirstOrDefault(w => w.ID == id) ?? new Warehouse();
        }

        public List<WarehouseService_Warehouse> Search(string name, int pageSize, int pageIndex)
        {
            return Page(Mine.Where(w => Contains(w.Name, name)), pageIndex, pageSize)
                .Select(w => new WarehouseService_Warehouse { AccountID = w.AccountID, ID = w.ID, Name = w.Name, Disabled = w.Disabled, Address = w.Address, Region = w.Region })
                .ToList();
        }

        public void Save(Warehouse entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Name))
                throw new Exception("请填写仓库名称");
            if (Mine.Any(w => w.Name == entity.Name && w.ID != entity.ID))
                throw new Exception("仓库名称已存在");
            var warehouse = Mine.FirstOrDefault(w => w.ID == entity.ID);
            if (warehouse == null)
            {
                warehouse = new Warehouse { ID = Guid.NewGuid(), AccountID = User.AccountID };
                Store.Warehouses.Add(warehouse);
            }
            warehouse.Name = entity.Name;
            warehouse.Region = entity.Region;
            warehouse.Address = entity.Address;
            warehouse.Disabled = entity.Disabled;
        }

        public void Disabled(Guid id, bool disabled)
        {
            GetByID(id).Disabled = disabled;
        }

        public void Delete(Guid id)
        {
            GetByID(id).IsDelete = true;
        }
    }
}
