/*
 * Copies the batch rows returned by BatchManageService.GetBatchs into an ObservableCollection for
 * binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 批量-选择供应商-数据绑定
    /// </summary>
    public class Data_SupplierAndCost : ObservableCollection<BatchManageService_Batch>
    {
        /// <summary>
        /// 批量-选择供应商-数据绑定
        /// </summary>
        /// <param name="data">数据绑定</param>
        public Data_SupplierAndCost(List<BatchManageService_Batch> data)
        {
            // Rows keep their order; a null list throws here, and an empty list yields no rows.
            foreach (BatchManageService_Batch d in data)
            {
                Add(d);
            }
        }
    }
}
