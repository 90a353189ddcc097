/*
 * Handles phone-based sign-up, password reset by code, and login info through ApiClient.
 * RegisterPhoneVcode and ModifyPasswordPhoneVcode request a text-message code for a phone number.
 * Register and ModifyPassword each take a code argument together with the account or the new
 * password. GetUserInfo returns a UserService_Info that bundles basic user data, the account's
 * number-display settings and the user's printer settings.
 */
using System;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service
{
    public class UserService
    {

        /// <summary>
        /// 获取注册短信验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static string RegisterPhoneVcode(string phone)
        {
            object[] _p = { phone };
            // If the result is not a string, the cast throws InvalidCastException, and a null
            // result stays null.
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.SaaSUserService.RegisterPhoneVcode", _p);
        }


        /// <summary>
        /// 获取修改密码的短信验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static string ModifyPasswordPhoneVcode(string phone)
        {
            object[] _p = { phone };
            // This calls the operation named ForgotPasswordPhoneVcode, and ModifyPassword likewise
            // calls UserPassWordEditByForgot.
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.SaaSUserService.ForgotPasswordPhoneVcode", _p);
        }

        /// <summary>
        /// 账号注册
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="password"></param>
        /// <param name="vaildCode"></param>
        /// <param name="channel"></param>
        public static void Register(string phone, string password, string vaildCode, int channel)
        {
            object[] _p = { phone, password, vaildCode, channel };
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.SaaSUserService.Register", _p);
        }
        
        /// <summary>
        /// 忘记密码
        /// </summary>
        /// <param name="account"></param>
        /// <param name="valimark"></param>
        /// <param name="newpassword"></param>
        /// <returns></returns>
        public static bool ModifyPassword(string account, string valimark, string newpassword)
        {
            object[] _p = { account, valimark, newpassword };
            // The three strings are passed in the order account, code, new password, and the bool
            // the operation returns is passed through unchanged.
            return ApiClient.Instance.InvokeReturnValue<bool, object>("ZALNOVEX.SaaSUserService.UserPassWordEditByForgot", _p);
        }

        /// <summary>
        /// 登录换取用户信息
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public static UserService_Info GetUserInfo(string account)
        {
            object[] _p = { account};
            return ApiClient.Instance.Invoke<UserService_Info, object>("ZALNOVEX.SaaSUserService.GetUserInfo", _p);
        }
    }

    public class UserService_Info
    {
        public UserService_Info()
        {
            // The constructor creates all three parts, so a newly constructed Info holds no null
            // sub-objects.
            UserInfo = new UserService_UserInfo();
            AccountProfile = new UserService_AccountProfile();
            UserProfile = new UserService_UserProfile();
        }
        
        public UserService_UserInfo UserInfo { get; set; }
        public UserService_AccountProfile AccountProfile { get; set; }
        public UserService_UserProfile UserProfile { get; set; }
    }

    public class UserService_UserInfo 
    { 
        /// <summary>
        /// Carries only four of AccountUser's fields, with the same names and types.
        /// </summary>
        public Guid AccountID { get; set; }
        public Guid ID { get; set; }
        public string Name { get; set; }
        public bool IsAdmin { get; set; }
    }

    public class UserService_AccountProfile 
    {
        public int Currency { get; set; }
        public int CurrencyAccuracy { get; set; }
        public int[] CurrencyStyle { get; set; }
        /// <summary>
        /// CurrencyUnit is a string here but an int on Data.AccountProfile, while CurrencyStyle and
        /// QuantityStyle are int arrays in both.
        /// </summary>
        public string CurrencyUnit { get; set; }
        public int QuantityAccuracy { get; set; }
        public int[] QuantityStyle { get; set; }
    }

    public class UserService_UserProfile 
    {
        /// <summary>
        /// Holds the same three printer names as Data.UserProfile, without its AccountID and
        /// UserID.
        /// </summary>
        public string AFourPrinter { get; set; }
        public string DMPrinter { get; set; }
        public string LabelPrinter { get; set; }
    }
}
