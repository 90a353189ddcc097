using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Service;
using CYRAFEN.Service.Common;
using CYRAFEN.Views;

namespace CYRAFEN.Normal
{
    /// <summary>
    /// 全局变量与公用方法
    /// </summary>
    public static class Globe
    {
        #region 屏幕

        /// <summary>
        /// 屏幕宽度、高度，由各平台启动时设置
        /// </summary>
        public static double ScreenWidth = 360;
        public static double ScreenHeight = 640;

        /// <summary>
        /// 字号等尺寸的基本单位：屏幕宽度的十分之一
        /// </summary>
        public static double Rem => ScreenWidth / 10;

        public static string FontFamily_IOS = "Avenir-Light";

        public static LoadingPage loadingPage = new LoadingPage("加载中");

        public static bool IsMainPage;
        public static bool IsSleep;

        #endregion

        #region 登录信息

        public const string LoginUserKey = "LoginUser";
        public const string LoginPasswordKey = "LoginPassword";

        /// <summary>
        /// VIP 版本ID（购买会员时下单的版本）
        /// </summary>
        public static string EditionID = "5f0c3c2e-7a1d-4b8e-9c61-2d4f8a7b9e30";

        public static Guid UserID;
        public static string UserName;
        public static Guid AccountID;
        public static UserService_Info UserInfo;
        public static AccountUser _Account;
        public static Edition edition;

        /// <summary>
        /// 登录过的账号
        /// </summary>
        public static List<string> list = new List<string>();

        #endregion

        #region 金额与数量

        public static string MoneyUnit = "￥";
        public static string MoneyName = "元";

        /// <summary>
        /// 金额、数量的小数位数（账号的精度设置）
        /// </summary>
        public static int MoneyCount = 2;
        public static int QuantityCount = 0;

        /// <summary>
        /// 服务器以整数保存金额、数量：显示值 × 精度
        /// </summary>
        public static decimal MoneyAccuracy => (decimal)Math.Pow(10, MoneyCount);
        public static decimal QuantityAccuracy => (decimal)Math.Pow(10, QuantityCount);

        public static string MoneyAccuracyFormat(decimal value)
        {
            return Math.Round(value / MoneyAccuracy, MoneyCount).ToString("F" + MoneyCount);
        }

        public static string QuantityAccuracyFormat(decimal value)
        {
            return Math.Round(value / QuantityAccuracy, QuantityCount).ToString("F" + QuantityCount);
        }

        /// <summary>
        /// 输入的金额转为服务器保存的整数
        /// </summary>
        public static int MoneyFormat(string text)
        {
            return (int)Math.Round(Convert.ToDecimal(text) * MoneyAccuracy);
        }

        public static int QuantityFormat(string text)
        {
            return (int)Math.Round(Convert.ToDecimal(text) * QuantityAccuracy);
        }

        public static bool IsDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, out value);
        }

        #endregion

        #region 出错

        /// <summary>
        /// 服务器的出错消息，用于提示
        /// </summary>
        public static string MessageFormat(string message)
        {
            return string.IsNullOrWhiteSpace(message) ? "" : "，" + message;
        }

        /// <summary>
        /// 上报出错信息
        /// </summary>
        public static void LogDebugError(string message, string position)
        {
            try
            {
                ExceptionService.Insert(AccountID.ToString(), message, position);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
