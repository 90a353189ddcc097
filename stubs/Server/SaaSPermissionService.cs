// SaaS 服务器的替身：按账号的版本回答模块权限。
using System.Linq;

namespace CYRAFEN.Server
{
    public class SaaSPermissionService : Service
    {
        /// <summary>
        /// VIP 版才有的模块（UploadVip 所列的会员特权）
        /// </summary>
        public static readonly string[] VipModules = { "仓库调拨", "订单管理", "客户管理", "商品管理", "仓库管理", "销售统计", "预警设置", "商品预警", "供应商管理" };

        public bool GetUserPermissionByModuleName(string ModuleName)
        {
            return !VipModules.Contains(ModuleName) || Store.EditionOf(Account).EditionLevel == Store.VipLevel;
        }
    }
}
