using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 销售退货 - 列表 - 数据绑定
    /// </summary>
    public class Data_ReturnList_Detail : ObservableCollection<ReturnSIService_ReturnList.ReturnList_Detail>
    {
        /// <summary>
        /// 销售退货 - 详情 - 数据绑定
        /// </summary>
        /// <param name="data">数据集合</param>
        public Data_ReturnList_Detail(List<ReturnSIService_ReturnList.ReturnList_Detail> data)
        {
            // Details are copied in order. A null list throws at the loop, and an empty list gives
            // an empty collection.
            foreach (var d in data)
            {
                Add(d);
            }
        }
    }
}
