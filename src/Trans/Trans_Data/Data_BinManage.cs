/*
 * Wraps the bin rows returned by BinService.GetList in an ObservableCollection so that a bound
 * list can show them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 货位管理 - 数据绑定
    /// </summary>
    public class Data_BinManage : ObservableCollection<BinService_BinList>
    {
        /// <summary>
        /// 货位管理 - 数据绑定
        /// </summary>
        /// <param name="data">数据绑定</param>
        public Data_BinManage(List<BinService_BinList> data)
        {
            // Rows are added in list order; a null list throws here, and an empty list gives an
            // empty collection.
            foreach (BinService_BinList d in data)
            {
                Add(d);
            }
        }
    }
}
