/*
 * Looks up a permission flag for a module name through ApiClient and returns it as a bool. Only
 * the name is passed, with no user or account argument.
 */
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service.Common
{
    public class SaaSPermissionService
    {
        /// <summary>
        /// 获取系统模块权限状态
        /// </summary>
        /// <param name="ModuleName">模块名</param>
        /// <returns></returns>
        public static bool GetUserPermissionByModuleName(string ModuleName)
        {
            object[] _p = { ModuleName };
            return ApiClient.Instance.InvokeReturnValue<bool, object>("ZALNOVEX.SaaSPermissionService.GetUserPermissionByModuleName", _p);
        }
    }
}
