using CYRAFEN.Api;

namespace ZALNOVEX.Service
{
    /// <summary>
    /// APP版本业务。
    /// <para>数据服务定义接口:ZALNOVEX.APPEditionService。</para>
    /// <para>2017年8月21日 星期一 上午10:30</para>
    /// </summary>
    public class APPEditionService
    {
        /// <summary>
        /// 获取APP版本。
        /// </summary>
        /// <param name="channel">渠道</param>
        public static string GetAPPEdition(string channel)
        {
            // Calls the remote operation by its full service name, passing channel as the only
            // argument.
            return ApiClient.Instance.Invoke<object>("ZALNOVEX.APPEditionService.GetAPPEdition", new object[] { channel });
        }
    }
}
