/*
 * Copies the goods rows returned by GoodsInfoService.GetGoodsInfoList into an ObservableCollection
 * so that the goods list view can bind to them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Data
{
    /// <summary>
    /// 商品管理 - 数据绑定
    /// </summary>
    public class Data_GoodsManage : ObservableCollection<GoodsInfoService_GoodsInfo>
    {
        /// <summary>
        /// 商品管理 - 查看商品详情适用列表层
        /// </summary>
        /// <param name="data">数据绑定</param>
         public Data_GoodsManage(List<GoodsInfoService_GoodsInfo> data)
        {
            // Rows keep their order; a null list throws, and an empty list gives an empty
            // collection.
            foreach (GoodsInfoService_GoodsInfo d in data)
            {
                Add(d);
            }
        }
    }
}
