// SaaS 服务器的替身：记录客户端上报的错误。
using System;

namespace CYRAFEN.Server
{
    public class ExceptionService : Service
    {
        [Anonymous]
        public void Insert(string accountID, string ex, string position, int t)
        {
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + accountID + "] " + position + "：" + ex;
            Store.ExceptionLogs.Add(line);
            Console.WriteLine("[错误日志] " + line);
        }
    }
}
