/*
 * Copies a list of inventory rows into an ObservableCollection so that the stock list view can
 * bind to them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 库存管理 - 数据绑定
    /// </summary>
    public class Data_InventoryManage : ObservableCollection<InventoryService_Inventory>
    {
        /// <summary>
        /// 库存管理 - 数据绑定
        /// </summary>
        /// <param name="data">数据绑定</param>
        public Data_InventoryManage(List<InventoryService_Inventory> data)
        {
            // Rows keep their list order; a null list throws here, and an empty list gives an
            // empty collection.
            foreach (InventoryService_Inventory d in data)
            {
                Add(d);
            }
        }
    }
}
