// SaaS 服务器的替身：HttpListener 接收 {name, parameters}，按名字 "ZALNOVEX.服务.方法" 调用本目录里同名服务类的方法。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYRAFEN.Server
{
    /// <summary>
    /// 不需要登录即可调用的方法
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AnonymousAttribute : Attribute
    {
    }

    /// <summary>
    /// 服务的基类：每次调用一个实例，带着存储和当前登录的用户
    /// </summary>
    public abstract class Service
    {
        public Store Store { get; set; }
        public Data.AccountUser User { get; set; }
        public Data.Account Account => Store.Accounts.First(a => a.ID == User.AccountID);

        /// <summary>
        /// 第 pageIndex 页（从 0 起），每页 pageSize 条
        /// </summary>
        public static List<T> Page<T>(IEnumerable<T> items, int pageIndex, int pageSize)
        {
            return items.Skip(pageIndex * pageSize).Take(pageSize).ToList();
        }

        public static bool Contains(string text, string part)
        {
            return string.IsNullOrWhiteSpace(part) || (text ?? "").Contains(part.Trim());
        }

        /// <summary>
        /// 商品的名称、编码或条码相符
        /// </summary>
        public static bool Match(Data.Goods g, string text)
        {
            return string.IsNullOrWhiteSpace(text) || Contains(g.Name, text) || g.Code == text.Trim() || g.Barcode == text.Trim();
        }
    }

    public class ApiServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        public Store Store { get; } = new Store();
        public string Url { get; }

        public ApiServer(string url)
        {
            Url = url.EndsWith("/") ? url : url + "/";
            _listener.Prefixes.Add(Url);
        }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(ar);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return; // 已停止
            }
            int status = 200;
            string text;
            try
            {
                var body = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                lock (Store)
                {
                    text = JsonConvert.SerializeObject(Call((string)body["name"], context.Request.Headers["Authorization"], body["parameters"] as JArray ?? new JArray()));
                }
            }
            catch (Exception ex)
            {
                status = 500;
                text = (ex is TargetInvocationException ? ex.InnerException : ex).Message;
            }
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.KeepAlive = false; // 监听器约 15 秒后丢弃空闲连接，而客户端仍会复用；每次应答后关闭连接
            context.Response.ContentType = status == 200 ? "application/json" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        object Call(string name, string authorization, JArray parameters)
        {
            var parts = (name ?? "").Split('.');
            var type = parts.Length == 3 ? Type.GetType(typeof(ApiServer).Namespace + "." + parts[1]) : null;
            if (type != null && !typeof(Service).IsAssignableFrom(type))
                type = null;
            var method = type?.GetMethod(parts[2], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null || method.IsSpecialName)
                throw new Exception("服务不存在：" + name);
            var service = (Service)Activator.CreateInstance(type);
            service.Store = Store;
            service.User = Store.Authenticate(authorization);
            if (service.User == null && method.GetCustomAttribute<AnonymousAttribute>() == null)
                throw new Exception(Store.LoginExpired);
            var args = method.GetParameters()
                .Select((p, i) => i < parameters.Count && parameters[i].Type != JTokenType.Null ? parameters[i].ToObject(p.ParameterType) : (p.HasDefaultValue ? p.DefaultValue : null))
                .ToArray();
            return method.Invoke(service, args);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
