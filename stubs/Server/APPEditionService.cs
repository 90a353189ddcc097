// SaaS 服务器的替身：各渠道 APP 的当前版本号。
using System.Collections.Generic;

namespace CYRAFEN.Server
{
    public class APPEditionService : Service
    {
        static readonly Dictionary<string, string> Editions = new Dictionary<string, string> { { "Android", "1.0.0" }, { "iOS", "1.0.0" } };

        [Anonymous]
        public string GetAPPEdition(string channel)
        {
            string edition;
            return Editions.TryGetValue(channel ?? "", out edition) ? edition : null;
        }
    }
}
