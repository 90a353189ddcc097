/*
 * Copies the supplier options returned by BatchManageService.GetSupplier into an
 * ObservableCollection, which a picker or list can bind to.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 批量-选择供应商-数据绑定
    /// </summary>
    public class Data_GetSupplier : ObservableCollection<BatchManageService_SupplierOption>
    {
        /// <summary>
        /// 批量-选择供应商-数据绑定
        /// </summary>
        /// <param name="data">数据绑定</param>
        public Data_GetSupplier(List<BatchManageService_SupplierOption> data)
        {
            // Rows keep their list order; a null list throws here, and an empty one gives an empty
            // collection.
            foreach (BatchManageService_SupplierOption d in data)
            {
                Add(d);
            }
        }
    }
}
