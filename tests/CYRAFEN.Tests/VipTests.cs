/*
 * Checks VIP ordering through UploadVip and OrderPayInfo, and the order states kept by
 * EditionService. OrderThreeMonthsAndPay picks the three-month plan and presses pay. With no
 * payment made on the server, the pay page reports failure; Store.Payments.Pay marks the order
 * paid. The tests then read state codes: 0 for an unpaid order, 10 once paid, 20 when cancelled
 * and 30 when failed.
 */
using System;
using System.Linq;
using CYRAFEN.Service.Common;
using CYRAFEN.Service.EditionOrder;
using CYRAFEN.Views;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class VipTests
    {
        /// <summary>
        /// 像 VIP 模块的权限提示那样打开 UploadVip，选三个月的套餐下单，再用支付宝支付
        /// </summary>
        static string OrderThreeMonthsAndPay(App app)
        {
            var upload = UI.Open(app, new UploadVip(Normal.Globe._Account));
            // three is static on UploadVip. 54 is three months of the plan priced 1800 (18 yuan a
            // month).
            Assert.Equal("54", UploadVip.three.Text);
            UI.Tap(UploadVip.three);
            UI.Click(upload, "立 即 开 通");
            var pay = UI.WaitPage<OrderPayInfo>(app);
            Assert.Contains("加载中", UI.Texts(Normal.Globe.loadingPage));
            // The alert count is taken before paying, so the wait below ends on the new payment
            // alert rather than an older one.
            var alerts = UI.AlertCount();
            UI.Click(pay, "确 认 支 付");
            UI.WaitFor(() => UI.AlertCount() > alerts, "支付结果");
            return pay._orderNo;
        }

        [Fact]
        public void UnpaidOrderLeavesTheAccountFree()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var orderNo = OrderThreeMonthsAndPay(app);
            Assert.StartsWith("VIP", orderNo);
            Assert.Equal("出错啦：会员充值失败,，支付失败", UI.LastAlert());
            // A late notification for the amount 54 must not activate an unpaid order.
            EditionService.OnNotifyEvent(orderNo, "54");
            Assert.Equal(0, EditionService.GetEditionOrderState(orderNo));
            Assert.False(SaaSPermissionService.GetUserPermissionByModuleName("商品管理"));

            // 售价有角分时套餐价不带二进制小数的尾巴
            var edition = TestServer.Server.Store.Editions.Single(e => e.SalePrice == 1800);
            // 1810 gives 18.10 × 3 = 54.3, which must show without a floating-point tail. The
            // price is restored in finally because the store is shared by all tests.
            edition.SalePrice = 1810;
            try
            {
                app = UI.LogIn(out phone);
                UI.Open(app, new UploadVip(Normal.Globe._Account));
                Assert.Equal("54.3", UploadVip.three.Text);
            }
            finally
            {
                edition.SalePrice = 1800;
            }
        }

        [Fact]
        public void PaidOrderMakesTheAccountVip()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var orderNo = OrderThreeMonthsAndPay(app);
            TestServer.Server.Store.Payments.Pay(orderNo);

            Assert.Equal(10, EditionService.GetEditionOrderState(orderNo));
            var vip = EditionService.GetVipStateByApp();
            Assert.Equal(30, vip.EditionLevel);
            // Expiry is compared by date only, three months from today.
            Assert.Equal(DateTime.Now.AddMonths(3).Date, vip.ExpireDay.Value.Date);
            Assert.True(SaaSPermissionService.GetUserPermissionByModuleName("商品管理"));
        }

        [Fact]
        public void CancelAndFailRecordTheOrderState()
        {
            var phone = TestServer.RegisterAndLogin();
            var accountID = Service.UserService.GetUserInfo(phone).UserInfo.AccountID.ToString();
            // An amount of 1 for one month is expected to be rejected, while 18 and 216 (18 × 12)
            // are accepted.
            Assert.StartsWith("ERROR", EditionService.InsertEditionOrder(accountID, Normal.Globe.EditionID, 1, "1"));
            var cancelled = EditionService.InsertEditionOrder(accountID, Normal.Globe.EditionID, 1, "18");
            var failed = EditionService.InsertEditionOrder(accountID, Normal.Globe.EditionID, 12, "216");

            EditionService.CancelEditionOrder(cancelled);
            EditionService.FailEditionOrder(failed, "网络错误");

            Assert.Equal(20, EditionService.GetEditionOrderState(cancelled));
            Assert.Equal(30, EditionService.GetEditionOrderState(failed));
            // A cancelled order can no longer get a payment signature.
            Assert.StartsWith("ERROR", EditionService.GetAliAppPaySignString(cancelled, 18, "充值会员", "一个月会员"));
        }
    }
}
