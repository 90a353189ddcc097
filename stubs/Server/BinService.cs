// SaaS 服务器的替身：库位。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class BinService : Service
    {
        internal IEnumerable<Bin> Mine => Store.Bins.Where(b => b.AccountID == User.AccountID && !b.IsDelete);

        internal string WarehouseName(Guid warehouseID) => Store.Warehouses.FirstOrDefault(w => w.ID == warehouseID)?.Name;

        public List<BinService_BinList> GetList(string name, Guid? warehouseID, int pageIndex, int pageSize)
        {
            return Page(Mine.Where(b => Contains(b.Name, name) && (warehouseID == null || b.WarehouseID == warehouseID)), pageIndex, pageSize)
                .Select(b => new BinService_BinList { ID = b.ID, Name = b.Name, Disabled = b.Disabled, WarehouseID = b.WarehouseID, Warehouse = WarehouseName(b.WarehouseID) })
                .ToList();
        }

        public Bin GetByID(Guid id)
        {
            return Mine.FirstOrDefault(b => b.ID == id) ?? new Bin();
        }

        public void Save(Bin entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Name))
                throw new Exception("请填写库位名称");
            if (!Store.Warehouses.Any(w => w.ID == entity.WarehouseID && w.AccountID == User.AccountID && !w.IsDelete))
                throw new Exception("请选择所属仓库");
            if (Mine.Any(b => b.WarehouseID == entity.WarehouseID && b.Name == entity.Name && b.ID != entity.ID))
                throw new Exception("库位名称已存在");
            var bin = Mine.FirstOrDefault(b => b.ID == entity.ID);
            if (bin == null)
            {
                bin = new Bin { ID = Guid.NewGuid(), AccountID = User.AccountID, WarehouseID = entity.WarehouseID };
                Store.Bins.Add(bin);
            }
            bin.Name = entity.Name;
            bin.Disabled = entity.Disabled;
        }

        public void Disabled(Guid id, bool disabled)
        {
            GetByID(id).Disabled = disabled;
        }

        public void DeleteByID(Guid id)
        {
            GetByID(id).IsDelete = true;
        }

        /// <summary>
        /// 仓库中启用的库位
        /// </summary>
        public List<BinService_BinOption> GetBinOption(Guid warehouseID)
        {
            return Mine.Where(b => b.WarehouseID == warehouseID && !b.Disabled)
                .Select(b => new BinService_BinOption { ID = b.ID, Name = b.Name })
                .ToList();
        }

        /// <summary>
        /// 仓库中启用的库位，按层级（库位没有上级，都在第一层）
        /// </summary>
        public List<PurchaseSIService_Bin> GetTreeListPick(Guid warehouseID)
        {
            return Mine.Where(b => b.WarehouseID == warehouseID && !b.Disabled)
                .Select(b => new PurchaseSIService_Bin { AccountID = b.AccountID, ID = b.ID, Name = b.Name, WarehouseID = b.WarehouseID, Deep = 10, TopID = b.ID })
                .ToList();
        }
    }
}
