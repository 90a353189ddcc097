// SaaS 服务器的替身：采购入库。
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class PurchaseSIService : Service
    {
        /// <summary>
        /// 启用的仓库
        /// </summary>
        public List<PurchaseSIService_Warehouse> GetWarehouse()
        {
            return Store.Warehouses.Where(w => w.AccountID == User.AccountID && !w.IsDelete && !w.Disabled)
                .Select(w => new PurchaseSIService_Warehouse { ID = w.ID, Name = w.Name })
                .ToList();
        }

        /// <summary>
        /// 同名商品用过的标签
        /// </summary>
        public string[] GetGoodsGroupTags(string name)
        {
            return Store.GoodsGroups.FirstOrDefault(g => g.AccountID == User.AccountID && g.GroupName == name)?.Tag;
        }
    }
}
