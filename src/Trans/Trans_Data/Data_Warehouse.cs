using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 货存列表 - 仓库名称 - 数据绑定
    /// </summary>
    public class Data_Warehouse : ObservableCollection<WarehouseService_Warehouse>
    {
        /// <summary>
        /// 货存列表 - 仓库名称 - 数据绑定
        /// </summary>
        /// <param name="data">数据绑定</param>
        public Data_Warehouse(List<WarehouseService_Warehouse> data)
        {
            // Warehouses keep the list's order. A null list throws here, and an empty list gives
            // an empty collection.
            foreach (WarehouseService_Warehouse d in data)
            {
                Add(d);
            }
        }
    }
}
