/*
 * Checks the start of the app: login, registration and password reset, the module behind each main
 * tab, the personal pages with logout, and the fallback to Login once a login has expired. MainOf
 * reads the root of the navigation page. TapModule pops to that root before each tap, so every
 * module opens from the same stack. Results are read from the page stack, the alerts and the test
 * server's store.
 */
using System.Linq;
using CYRAFEN.Host;
using CYRAFEN.Service;
using CYRAFEN.Views;
using CYRAFEN.Views.Personal;
using CYRAFEN.Views.Register;
using Plugin.Media;
using Xamarin.Forms;
using Xunit;
using ZALNOVEX.Views;

namespace CYRAFEN.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The main page is a NavigationPage whose root is the tabbed Main. The cast throws if
        /// another page is at the root.
        /// </summary>
        static Main MainOf(App app) => (Main)((NavigationPage)app.MainPage).RootPage;

        [Fact]
        public void StartShowsLoginThenMainWithASavedLogin()
        {
            string phone;
            var app = UI.LogIn(out phone);
            Assert.Equal(new[] { "首页", "记录", "库存", "用户" }, MainOf(app).Children.Select(p => p.Title));
            // The password must not be kept in Application.Current.Properties after logging in.
            Assert.False(Application.Current.Properties.ContainsKey(Normal.Globe.LoginPasswordKey));

            // A second start against the same server must open on Main, using the login saved by
            // the first start.
            var again = PhoneHost.Start(TestServer.Server.Url);
            Assert.IsType<Main>(((NavigationPage)again.MainPage).RootPage);
        }

        [Fact]
        public void LogInRefusesAWrongPasswordAndEmptyFields()
        {
            var phone = TestServer.RegisterAndLogin("right");
            var app = UI.Start();
            var login = (Login)PhoneHost.Shown(app);
            // The first BorderEntry holds the phone and the second the password.
            var entries = UI.All<Api.Controls.BorderEntry>(login).ToList();
            // With both fields empty the login fails. A wrong password then gets the
            // account-or-password message, and Login must stay shown.
            UI.Click(login, "登  录");
            Assert.StartsWith("出错啦：登陆失败", UI.LastAlert());
            entries[0].Text = phone;
            entries[1].Text = "wrong";
            UI.Click(login, "登  录");
            Assert.Equal("出错啦：登陆失败,，账号或密码错误", UI.LastAlert());
            Assert.Same(login, PhoneHost.Shown(app));
        }

        [Fact]
        public void RegisterAndResetPasswordOnTheirPages()
        {
            var app = UI.Start();
            var login = (Login)PhoneHost.Shown(app);
            var phone = TestServer.NewPhone();
            // The loop registers first and then resets the password for the same phone, so the
            // final login must use the second password, second.
            foreach (var isNew in new[] { true, false })
            {
                UI.Tap(login, isNew ? "新用户注册" : "忘记密码");
                var page = UI.WaitPage<Register>(app);
                page.phone.Text = phone;
                UI.Tap(page.codeLab);
                // Codes are keyed by the phone and the purpose joined with a slash; the test waits
                // until the server's SMS store holds this one.
                UI.WaitFor(() => TestServer.Server.Store.Sms.Codes.ContainsKey(phone + "/" + (isNew ? "注册" : "找回密码")), "验证码");
                // 000000 is tried first. The wrong-code alert is expected only when the sent code
                // differs, which covers a server that happened to send 000000.
                page.code.Text = "000000";
                page.pwd.Text = isNew ? "first" : "second";
                // A different repeat password must be refused with the mismatch prompt before the
                // code is checked.
                page.rpwd.Text = "other";
                UI.Click(page, "确 认");
                Assert.Equal("提示：两次密码输入不一致", UI.LastAlert());
                page.rpwd.Text = page.pwd.Text;
                if (TestServer.SentCode(phone, isNew ? "注册" : "找回密码") != "000000")
                {
                    UI.Click(page, "确 认");
                    Assert.EndsWith("验证码错误", UI.LastAlert());
                }
                page.code.Text = TestServer.SentCode(phone, isNew ? "注册" : "找回密码");
                UI.Click(page, "确 认");
                Assert.Equal(isNew ? "提示：注册成功" : "提示：修改密码成功", UI.LastAlert());
                UI.WaitPage<Login>(app);
            }
            var entries = UI.All<Api.Controls.BorderEntry>(login).ToList();
            entries[0].Text = phone;
            entries[1].Text = "second";
            UI.Click(login, "登  录");
            Assert.IsType<Main>(((NavigationPage)app.MainPage).RootPage);
        }

        /// <summary>
        /// 点一个模块：免费版的模块打开其页面，VIP 模块提示升级并打开 UploadVip
        /// </summary>
        static void TapModule(App app, Page tab, string module, System.Type page)
        {
            // Popping to the root first means that a NavigationStack count above 1 shows the
            // tapped module has opened.
            var navigation = ((NavigationPage)app.MainPage).Navigation;
            navigation.PopToRootAsync();
            // A VIP module asks before opening UploadVip, so true is queued to accept.
            if (page == typeof(UploadVip))
                UI.Answer(true);
            UI.Tap(tab, module);
            // Waits until a page sits above the root and Page.IsChanging is false; the top page
            // must then be of the expected type.
            UI.WaitFor(() => navigation.NavigationStack.Count > 1 && !Page.IsChanging, module);
            Assert.IsType(page, navigation.NavigationStack.Last());
        }

        [Fact]
        public void HomeModulesOpenTheirPagesOrOfferVip()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var home = MainOf(app).Children[0];
            TapModule(app, home, "采购入库", typeof(StockInC));
            TapModule(app, home, "退货入库", typeof(StockInT));
            TapModule(app, home, "商品出库", typeof(ZXing.Net.Mobile.Forms.ZXingScannerPage));
            TapModule(app, home, "商品库存", typeof(Views.Inventory.InventoryManage));
            TapModule(app, home, "预警记录", typeof(GoodsWarning));
            TapModule(app, home, "库位管理", typeof(Views.Bin.BinManage));
            // Each of these three modules must raise the VIP upgrade alert and open UploadVip
            // instead of its own page.
            foreach (var vip in new[] { "订单管理", "销售统计", "仓库管理" })
            {
                TapModule(app, home, vip, typeof(UploadVip));
                Assert.Equal("提示：需升级权限，请购买／续费VIP", UI.LastAlert());
            }
        }

        [Fact]
        public void RecordsInventoryAndPersonalTabsOpenTheirPages()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var tabs = MainOf(app).Children;
            TapModule(app, tabs[1], "采购记录", typeof(ProcurementRecords));
            TapModule(app, tabs[1], "退货记录", typeof(ReturnRecords));
            TapModule(app, tabs[1], "货损记录", typeof(GoodsDamage));
            TapModule(app, tabs[1], "预警记录", typeof(GoodsWarning));
            TapModule(app, tabs[2], "商品库存", typeof(Views.Inventory.InventoryManage));
            // On these tabs, 仓库调拨, 预警设置 and 客户管理 lead to UploadVip, while 修改密码 reuses the Register
            // page.
            TapModule(app, tabs[2], "仓库调拨", typeof(UploadVip));
            TapModule(app, tabs[2], "预警设置", typeof(UploadVip));
            TapModule(app, tabs[3], "成本管理", typeof(Views.SupplierAndCost.SupplierAndCostManage));
            TapModule(app, tabs[3], "标签管理", typeof(TagManage));
            TapModule(app, tabs[3], "客户管理", typeof(UploadVip));
            TapModule(app, tabs[3], "修改密码", typeof(Register));
        }

        [Fact]
        public void PersonalInfoFeedbackAndLogOut()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var personal = MainOf(app).Children[3];
            TapModule(app, personal, "个人信息", typeof(PersonalInfo));
            // UI.Top gives the page that TapModule just opened.
            var info = (PersonalInfo)UI.Top(app);
            info.username.Text = "王老板";
            var photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 9 });
            // A path with .missing appended makes the first upload fail; the second attempt uses
            // the written file.
            CrossMedia.Current.Photos.Enqueue(photo + ".missing");
            UI.Answer("相册上传");
            UI.Tap(UI.All<Image>(info).First(i => i.GestureRecognizers.Count > 0));
            Assert.StartsWith("出错啦：上传照片失败", UI.LastAlert());
            CrossMedia.Current.Photos.Enqueue(photo);
            UI.Answer("相册上传");
            UI.Tap(UI.All<Image>(info).First(i => i.GestureRecognizers.Count > 0));
            UI.Click(info, "确 认");
            Assert.Equal("提示：修改成功", UI.LastAlert());
            var user = SaaSSystemService.GetUserByID(Normal.Globe.UserID);
            Assert.Equal("王老板", user.Name);
            // The icon is stored as a JPEG data URI. A later 删除 answer on the same image, followed
            // by a save, must clear it to null.
            Assert.Equal("data:image/jpeg;base64,/9gJ", user.Icon);
            TapModule(app, personal, "个人信息", typeof(PersonalInfo));
            UI.Answer("删除");
            UI.Tap(UI.All<Image>(UI.Top(app)).First(i => i.GestureRecognizers.Count > 0));
            UI.Click(UI.Top(app), "确 认");
            Assert.Null(SaaSSystemService.GetUserByID(Normal.Globe.UserID).Icon);

            TapModule(app, personal, "意见反馈", typeof(CustomerFeeBack));
            var feedback = UI.Top(app);
            UI.Click(feedback, "确 认");
            Assert.Equal("提示：请填写您宝贵的意见", UI.LastAlert());
            var editor = UI.Find<Editor>(feedback);
            editor.Text = "希望增加盘点功能";
            // Every entry still empty gets a filler value before the second confirm.
            foreach (var entry in UI.All<Entry>(feedback).Where(e => string.IsNullOrEmpty(e.Text)))
                entry.Text = "x@y.cn";
            UI.Click(feedback, "确 认");
            Assert.Equal("提示：您的建议对我们非常重要，我们会尽快与您联系", UI.LastAlert());
            // The stored request has 【Android】 in front of the feedback text.
            Assert.Contains(TestServer.Server.Store.ServiceRequests, r => r.Content == "【Android】希望增加盘点功能");

            ((NavigationPage)app.MainPage).Navigation.PopToRootAsync();
            // 注销 is tapped on the personal tab after returning to the root, and the host must then
            // show Login.
            UI.Tap(personal, "注销");
            UI.WaitFor(() => PhoneHost.Shown(app) is Login, "注销后回到登录页");
        }

        [Fact]
        public void AnExpiredLoginGoesBackToTheLoginPage()
        {
            string phone;
            var app = UI.LogIn(out phone);
            // The password is changed through the service with the code sent for 找回密码, which must
            // make the app's current login expire.
            UserService.ModifyPasswordPhoneVcode(phone);
            UserService.ModifyPassword(phone, TestServer.SentCode(phone, "找回密码"), "changed elsewhere");

            UI.Open(app, new Views.Warehouse.WarehouseManage());
            // The next page that loads data shows the expired-login alert, and the host goes back
            // to Login.
            Assert.Equal("出错啦：获取仓库列表失败，登录已过期，请重新登录", UI.LastAlert());
            Assert.IsType<Login>(PhoneHost.Shown(app));
        }
    }
}
