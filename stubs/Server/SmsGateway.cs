// 短信网关的替身：不发短信，把验证码打印在服务器控制台上，并记下最后发出的验证码。
using System;
using System.Collections.Generic;

namespace CYRAFEN.Server
{
    public class SmsGateway
    {
        readonly Random _random = new Random();

        /// <summary>
        /// 手机号+用途 → 验证码
        /// </summary>
        public Dictionary<string, string> Codes { get; } = new Dictionary<string, string>();

        public void SendCode(string phone, string purpose)
        {
            var code = _random.Next(100000, 1000000).ToString();
            Codes[phone + "/" + purpose] = code;
            Console.WriteLine("[短信] " + phone + " " + purpose + "验证码：" + code);
        }

        /// <summary>
        /// 核对并用掉验证码
        /// </summary>
        public void Verify(string phone, string purpose, string code)
        {
            string sent;
            if (!Codes.TryGetValue(phone + "/" + purpose, out sent) || sent != code)
                throw new Exception("验证码错误");
            Codes.Remove(phone + "/" + purpose);
        }
    }
}
