// SaaS 服务器的替身：控制台程序，在回环地址上应答 ApiClient 的调用。
using System;
using System.Threading;

namespace CYRAFEN.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CYRAFEN_API_URL") ?? "http://127.0.0.1:5080/";
            using (var server = new ApiServer(url))
            {
                server.Start();
                Console.WriteLine("服务器替身已启动：" + url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
