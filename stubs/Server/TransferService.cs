// SaaS 服务器的替身：仓库调拨（把一行库存的一部分移到另一个仓库、库位）。
using System;
using System.Linq;
using CYRAFEN.Service;
using Newtonsoft.Json;

namespace CYRAFEN.Server
{
    public class TransferService : Service
    {
        public void SaveAllocation_App(string InventoryStr, Guid warehouseID, Guid binID, int Quantity)
        {
            var item = JsonConvert.DeserializeObject<InventoryService_InventoryForStockOut>(InventoryStr);
            var inventory = Store.Inventories.FirstOrDefault(i => i.ID == item.ID && i.AccountID == User.AccountID) ?? throw new Exception("库存不存在");
            if (!Store.Warehouses.Any(w => w.ID == warehouseID && w.AccountID == User.AccountID && !w.IsDelete))
                throw new Exception("请选择调入仓库");
            if (inventory.WarehouseID == warehouseID && inventory.BinID == binID)
                throw new Exception("调入的仓库、库位与调出的相同");
            if (Quantity <= 0)
                throw new Exception("调拨数量必须大于0");
            if (Quantity > inventory.Quantity)
                throw new Exception("调拨数量超过库存数量");
            Store.ChangeInventory(User.AccountID, inventory.GoodsID, inventory.BatchID, inventory.WarehouseID, inventory.BinID, -Quantity);
            Store.ChangeInventory(User.AccountID, inventory.GoodsID, inventory.BatchID, warehouseID, binID, Quantity);
        }
    }
}
