/*
 * Holds static state that the pages share. This covers the screen metrics that sizes derive from,
 * the logged-in user and account, and choices passed from one page to the next. It also covers
 * membership purchase results set by platform code, and the account's decimal places for money and
 * quantities. The amount helpers convert between the integers the server stores and the decimal
 * text shown or typed, scaling by 10 to the power of those decimal places. The error helpers turn
 * a server message into a prompt suffix, send the user back to login when the message asks for it,
 * and report errors while swallowing any failure to report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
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

        /// <summary>
        /// A single shared instance, created when Globe is first used.
        /// </summary>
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

        #region 页面之间传递的选择

        /// <summary>
        /// 选中要出库／调拨的库存
        /// </summary>
        public static List<InventoryService_InventoryForStockOut> inventoryData = new List<InventoryService_InventoryForStockOut>();

        /// <summary>
        /// 出库页面上填写的各商品数量、单价
        /// </summary>
        public static List<StockOutGoodsInfo> StockOutGoods = new List<StockOutGoodsInfo>();

        public class StockOutGoodsInfo
        {
            public Guid GoodID { get; set; }
            public string Quantity { get; set; }
            public string Price { get; set; }
        }

        public static StockOutNew stockoutNew;
        public static CustomerService_Customer customerselect = new CustomerService_Customer();

        /// <summary>
        /// 选中的标签
        /// </summary>
        public static List<string> selecttag = new List<string>();
        public static ObservableCollection<CustomerTag.Tags> tag = new ObservableCollection<CustomerTag.Tags>();
        public static List<string> customerTagList = new List<string>();
        public static List<string> supplierTagList = new List<string>();
        public static bool IsCheckedAll;

        /// <summary>
        /// 选中的地区：省市区，以空格分隔
        /// </summary>
        public static string Region = "";

        /// <summary>
        /// 选中的库位
        /// </summary>
        public static Guid BinID;
        public static string BinTag = "";

        #endregion

        #region 会员支付

        public static int PayState;
        public static string ALiPayResponse = "";
        public static bool BuySuccess;
        public static string BuyFiledMessage = "";
        public static string CantBuyMessage = "";

        /// <summary>
        /// App Store 内购商品：一个月、三个月、六个月、一年的会员
        /// </summary>
        public static string Buy18ProductId = "CYRAFEN.Vip.18";
        public static string Buy50ProductId = "CYRAFEN.Vip.50";
        public static string Buy93ProductId = "CYRAFEN.Vip.93";
        public static string Buy178ProductId = "CYRAFEN.Vip.178";

        /// <summary>
        /// 平台取得的内购商品信息
        /// </summary>
        public static List<string> productsInfo = new List<string>();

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
        public static int MoneyAccuracy => (int)Math.Pow(10, MoneyCount);
        /// <summary>
        /// With QuantityCount 0 this is 1, so quantities are stored as typed but rounded to whole
        /// numbers.
        /// </summary>
        public static int QuantityAccuracy => (int)Math.Pow(10, QuantityCount);

        public static string MoneyAccuracyFormat(decimal value)
        {
            // Scales a stored integer back to display text: with MoneyCount 2, 12345 becomes
            // 123.45.
            return Math.Round(value / MoneyAccuracy, MoneyCount).ToString("F" + MoneyCount);
        }

        public static string QuantityAccuracyFormat(decimal value)
        {
            return Math.Round(value / QuantityAccuracy, QuantityCount).ToString("F" + QuantityCount);
        }

        /// <summary>
        /// 输入的金额转为服务器保存的整数（没有填写时为 0）
        /// </summary>
        public static int MoneyFormat(string text)
        {
            // Turns typed text into the stored integer. With MoneyCount 2, "12.345" becomes
            // Math.Round(1234.5) = 1234, because decimal rounding defaults to round-half-to-even.
            // Text that does not parse, including null or empty text, gives 0. A value beyond the
            // int range makes the cast throw.
            return IsDecimal(text) ? (int)Math.Round(Convert.ToDecimal(text) * MoneyAccuracy) : 0;
        }

        public static int QuantityFormat(string text)
        {
            return IsDecimal(text) ? (int)Math.Round(Convert.ToDecimal(text) * QuantityAccuracy) : 0;
        }

        public static bool IsDecimal(string text)
        {
            decimal value;
            // Uses the current culture, as Convert.ToDecimal does in the callers, so text that
            // passes here also converts there.
            return decimal.TryParse(text, out value);
        }

        #endregion

        #region 出错

        /// <summary>
        /// 服务器的出错消息，用于提示
        /// </summary>
        public static string MessageFormat(string message)
        {
            // Gives an empty string for a blank message. Otherwise it strips any leading commas of
            // either width and prefixes one full-width comma, so ",,x" becomes "，x" and callers
            // can append the result straight after their own text.
            return string.IsNullOrWhiteSpace(message) ? "" : "，" + message.TrimStart('，', ',');
        }

        /// <summary>
        /// 登录过期：回到登录页面
        /// </summary>
        public static void Login(string message)
        {
            // Does nothing unless the message contains the text asking the user to log in again;
            // then the whole app restarts from a new login page in a fresh navigation stack.
            if (message == null || !message.Contains("重新登录"))
                return;
            Application.Current.MainPage = new NavigationPage(new CYRAFEN.Login())
            {
                BarBackgroundColor = StyleKit.BarBackgroundColor
            };
        }

        /// <summary>
        /// 上报出错信息
        /// </summary>
        public static void LogDebugError(string message, string position)
        {
            // Failures while reporting are swallowed, so calling this from an error handler never
            // raises a second exception.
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
