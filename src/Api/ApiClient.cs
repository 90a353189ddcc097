/*
 * Sends each service call as one synchronous HTTP POST to Url whose JSON body holds the service
 * name and its parameters. Post returns the response body, or throws an Exception carrying that
 * body as its message when the status is not a success. Login calls the login service with no
 * credentials. Only after that call succeeds does it store a Base64 of account:password, which
 * Post then attaches to every later request under the "wx" authorization scheme. The Invoke
 * overloads differ only in how they use the body: returned as text, ignored, or deserialized into
 * T.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using CYRAFEN.Trans.Trans_ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYRAFEN.Api
{
    /// <summary>
    /// SaaS 服务调用客户端：以 JSON 提交服务名和参数，同步返回结果。
    /// 服务器出错时抛出 Exception，消息为服务器给出的消息。
    /// </summary>
    public class ApiClient
    {
        public static readonly ApiClient Instance = new ApiClient();

        /// <summary>
        /// 服务器地址，由宿主设置
        /// </summary>
        public string Url { get; set; } = "http://127.0.0.1:5080/";

        readonly HttpClient _client = new HttpClient();
        string _authentication;

        /// <summary>
        /// 登录，并保存认证信息供以后的调用使用
        /// </summary>
        public UserInfo Login(string account, string password)
        {
            // Cleared first so the login request itself carries no earlier credentials; if the
            // login call throws, the client is left without credentials.
            _authentication = null;
            var userInfo = Invoke<UserInfo, object>("ZALNOVEX.SaaSUserService.Login", new object[] { account, password });
            _authentication = Convert.ToBase64String(Encoding.UTF8.GetBytes(account + ":" + password));
            return userInfo;
        }

        /// <summary>
        /// 调用服务，返回结果文本
        /// </summary>
        public string Invoke<TP>(string name, TP parameters)
        {
            var result = JToken.Parse(Post(name, parameters));
            if (result.Type == JTokenType.Null)
                return null;
            // A JSON string result gives its unquoted value, so a body of "ok" with its quotes
            // returns ok; any other token is written back out as compact JSON.
            return result.Type == JTokenType.String ? (string)result : result.ToString(Formatting.None);
        }

        public void Invoke(string name, object[] parameters)
        {
            Post(name, parameters);
        }

        public T Invoke<T, TP>(string name, TP[] parameters)
        {
            return JsonConvert.DeserializeObject<T>(Post(name, parameters));
        }

        public T InvokeReturnValue<T, TP>(string name, TP[] parameters)
        {
            return Invoke<T, TP>(name, parameters);
        }

        string Post(string name, object parameters)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Url);
            if (_authentication != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("wx", _authentication);
            request.Content = new StringContent(JsonConvert.SerializeObject(new { name, parameters }), Encoding.UTF8, "application/json");
            using (var response = _client.Send(request))
            {
                var text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode)
                    throw new Exception(text);
                return text;
            }
        }
    }
}
