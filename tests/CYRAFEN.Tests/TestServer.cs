/*
 * Starts an in-process ApiServer on a free loopback port the first time the class is touched, and
 * points ApiClient at it. The class then offers helpers that read or seed the server's store.
 * Every test class shares this one server and its store, which is why test parallelization is
 * switched off for the assembly. RegisterAndLogin uses NewPhone and SentCode in turn: request a
 * code, read it from the SMS store, register, then log in.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CYRAFEN.Api;
using CYRAFEN.Server;
using CYRAFEN.Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYRAFEN.Tests
{
    /// <summary>
    /// 进程内启动服务器替身（空闲的回环端口），并把 ApiClient 指向它
    /// </summary>
    public static class TestServer
    {
        static TestServer()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped right away so that the
            // server can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new ApiServer("http://127.0.0.1:" + port + "/");
            Server.Start();
            ApiClient.Instance.Url = Server.Url;
        }

        public static ApiServer Server { get; }

        /// <summary>
        /// Counter behind NewPhone. Numbers stay unique for the whole process; the first call gives
        /// 13800000001.
        /// </summary>
        static int _phone;

        /// <summary>
        /// 新手机号
        /// </summary>
        public static string NewPhone() => "138" + (++_phone).ToString("D8");

        /// <summary>
        /// 短信替身发出的验证码
        /// </summary>
        public static string SentCode(string phone, string purpose) => Server.Store.Sms.Codes[phone + "/" + purpose];

        /// <summary>
        /// 别的终端给商品另存了一张本应用读不了的照片（PNG，缩略图不变）
        /// </summary>
        public static void StorePngPhoto(string goods)
        {
            var id = Service.GoodsInfoService.GetGoodsInfoList(goods, null, "", "", 10, 0).Single().ID;
            // The file record takes the goods owner's AccountID from the server store, so it
            // belongs to the same account as the goods.
            Server.Store.Files.Add(new Data.AttachedFile { AccountID = Server.Store.Goods.First(g => g.ID == id).AccountID, ID = Guid.NewGuid(), SourceID = id, Content = "data:image/png;base64,AAAA" });
        }

        /// <summary>
        /// 用 App 的服务类注册一个新账号并登录
        /// </summary>
        public static string RegisterAndLogin(string password = "123456")
        {
            var phone = NewPhone();
            UserService.RegisterPhoneVcode(phone);
            UserService.Register(phone, password, SentCode(phone, "注册"), 5);
            ApiClient.Instance.Login(phone, password);
            return phone;
        }
    }
}
