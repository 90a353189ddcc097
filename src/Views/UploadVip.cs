/*
 * A membership purchase page that offers one-, three-, six- and twelve-month plans and buys the
 * chosen one by a different path on each platform. The constructor builds the layout, hides it
 * behind an activity indicator and resets the shared purchase flags in Globe. OnAppearing calls
 * GetPrice, which on Android fills the four price labels from Globe.edition and reveals the
 * layout, and on iOS asks the in-app purchase service for the product details. Tapping a plan row
 * sets timeLine, fee and produictID, and RegisterVip uses them to create an order. On Android that
 * order is passed to OrderPayInfo; on iOS it goes to the in-app purchase service, and PayState
 * polls the Globe flags until the purchase succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using CYRAFEN.Trans.Trans_Format.Format_UploadVip;
using CYRAFEN.Data;
using CYRAFEN.Service.EditionOrder;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace CYRAFEN.Views
{
    /// <summary>
    /// One instance serves one account, passed to the constructor and shown in the user-info
    /// header.
    /// </summary>
    public class UploadVip : ContentPage
    {
        public AccountUser _data;
        /// <summary>
        /// The chosen plan length in months: 1, 3, 6 or 12. It is sent with the order, and its
        /// starting value matches the first row, which is checked by default.
        /// </summary>
        public int timeLine = 1;
        /// <summary>
        /// The price sent with the order. It stays empty until GetPrice sets it to the one-month
        /// price or a plan tap copies that plan's label text.
        /// </summary>
        public string fee = "";
        /// <summary>
        /// The store product for the chosen plan. It starts as the one-month product to match the
        /// default selection, and the iOS purchase needs it to be non-blank.
        /// </summary>
        public string produictID = Globe.Buy18ProductId;
        /// <summary>
        /// A popup shown during an iOS purchase. The same instance is removed on each exit path of
        /// RegisterVip and PayState.
        /// </summary>
        LoadingPage loadingPage = new LoadingPage("支付中");
        /// <summary>
        /// Price labels for the four plans. They are static, and in this class only the Android
        /// branch of GetPrice fills them.
        /// </summary>
        public static Label one;
        public static Label three;
        public static Label six;
        public static Label year;
        /// <summary>
        /// The indicator is static and shared by every instance, so the constructor makes it
        /// visible again each time the page is built.
        /// </summary>
        public static Layout_ActivityIndicator _activityIndicator = new Layout_ActivityIndicator();
        /// <summary>
        /// Holds the scrolling content and the buy button. It starts hidden and is shown by
        /// GetPrice on Android once the prices are set.
        /// </summary>
        public static StackLayout view;
        public UploadVip(AccountUser data)
        {
            // Clears the purchase result flags left by an earlier purchase, so PayState does not
            // react to a stale success or failure. PayState 0 also stops OnAppearing from closing
            // the page.
            Globe.BuyFiledMessage = "";
            Globe.BuySuccess = false;
            _activityIndicator.IsVisible = true;
            Normal.Globe.PayState = 0;
            _data = data;
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            Layout_BackBarButton navButton = new Layout_BackBarButton();
            // The bottom button starts a purchase with whatever plan is selected when it is
            // tapped.
            Layout_BottomButton register = new Layout_BottomButton("立 即 开 通");
            register.Clicked += RegisterVip;
            UploadVip_UserInfo userInfo = new UploadVip_UserInfo(_data);
            // One check-mark image for each plan row. Only the first is visible, matching the
            // default one-month selection, and the tap handlers keep exactly one visible.
            Image img = new Image()
            {
                Source = StyleKit.Icons.SelectOK,
                IsVisible = true
            };
            Image img2 = new Image()
            {
                Source = StyleKit.Icons.SelectOK,
                IsVisible = false
            };
            Image img3 = new Image()
            {
                Source = StyleKit.Icons.SelectOK,
                IsVisible = false
            };
            Image img4 = new Image()
            {
                Source = StyleKit.Icons.SelectOK,
                IsVisible = false
            };
            one = new Label()
            {
                FontSize = 0.4 * Normal.Globe.Rem,
                TextColor = Color.Orange,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            three = new Label()
            {
                FontSize = 0.4 * Normal.Globe.Rem,

                TextColor = Color.Orange,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            six = new Label()
            {
                FontSize = 0.4 * Normal.Globe.Rem,
                TextColor = Color.Orange,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            year = new Label()
            {
                FontSize = 0.4 * Normal.Globe.Rem,
                TextColor = Color.Orange,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            // Each row pairs a duration caption with its price label and check image. Row order
            // matches the order of the product IDs in GetPrice.
            UploadVip_VipInfo useMode = new UploadVip_VipInfo("一个月", one, img);
            UploadVip_VipInfo purchase = new UploadVip_VipInfo("三个月", three, img2);
            UploadVip_VipInfo onlineOrder = new UploadVip_VipInfo("六个月", six, img3);
            UploadVip_VipInfo stockManage = new UploadVip_VipInfo("一年", year, img4);
            Label title = new Label()
            {
                Text = "会员套餐",
                TextColor = Color.Gray,
                FontSize = 0.36 * Normal.Globe.Rem,
                Margin = new Thickness(20, 10, 0, 0)
            };
            // A single auto-width column of four auto-height rows. The one-unit spacing lets the
            // grey grid background show as thin lines between the rows.
            Grid items = new Grid()
            {
                ColumnSpacing = 1,
                RowSpacing = 1,
                Padding = 0,
                BackgroundColor = Color.FromHex("f5f5f5"),
                RowDefinitions =
        {
            new RowDefinition {Height = GridLength.Auto},
            new RowDefinition {Height = GridLength.Auto},
            new RowDefinition {Height = GridLength.Auto},
            new RowDefinition {Height = GridLength.Auto}
        },
                ColumnDefinitions =
                {
                  new ColumnDefinition{Width=GridLength.Auto}
                }
            };
            items.Children.Add(useMode, 0, 0);
            items.Children.Add(purchase, 0, 1);
            items.Children.Add(onlineOrder, 0, 2);
            items.Children.Add(stockManage, 0, 3);
            // backtap is only attached to the custom back button, which appears only in the iOS
            // layout.
            TapGestureRecognizer backtap = new TapGestureRecognizer();
            TapGestureRecognizer tap = new TapGestureRecognizer();
            TapGestureRecognizer tap2 = new TapGestureRecognizer();
            TapGestureRecognizer tap3 = new TapGestureRecognizer();
            TapGestureRecognizer tap4 = new TapGestureRecognizer();
            backtap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            // Each plan handler shows only its own check mark and copies its month count, label
            // text and product ID into the fields RegisterVip reads. For example, tapping the
            // three-month row gives timeLine 3, fee equal to three.Text and the Buy50 product.
            tap.Tapped += (sender, e) =>
            {
                img.IsVisible = true;
                img2.IsVisible = false;
                img3.IsVisible = false;
                img4.IsVisible = false;
                timeLine = 1;
                fee = one.Text;
                produictID = Normal.Globe.Buy18ProductId;
            };
            tap2.Tapped += (sender, e) =>
            {
                img.IsVisible = false;
                img2.IsVisible = true;
                img3.IsVisible = false;
                img4.IsVisible = false;
                timeLine = 3;
                fee = three.Text;
                produictID = Normal.Globe.Buy50ProductId;
            };
            tap3.Tapped += (sender, e) =>
            {
                img.IsVisible = false;
                img2.IsVisible = false;
                img3.IsVisible = true;
                img4.IsVisible = false;
                timeLine = 6;
                fee = six.Text;
                produictID = Normal.Globe.Buy93ProductId;
            };
            tap4.Tapped += (sender, e) =>
            {
                img.IsVisible = false;
                img2.IsVisible = false;
                img3.IsVisible = false;
                img4.IsVisible = true;
                timeLine = 12;
                fee = year.Text;
                produictID = Normal.Globe.Buy178ProductId;
            };

            navButton.GestureRecognizers.Add(backtap);
            useMode.GestureRecognizers.Add(tap);
            purchase.GestureRecognizers.Add(tap2);
            onlineOrder.GestureRecognizers.Add(tap3);
            stockManage.GestureRecognizers.Add(tap4);
            // These three notes about store billing and manual renewal are visible only on iOS,
            // where payment goes through the store account.
            var buyDesMessageLable = new Label
            {
                IsVisible = Device.RuntimePlatform == Device.iOS ? true : false,
                Text = "订购详情说明",
                TextColor = Color.Gray,
                FontSize = 0.36 * Normal.Globe.Rem,
                Margin = new Thickness(20, 0, 0, 0)
            };
            var buyMessageLable1 = new Label
            {
                IsVisible = Device.RuntimePlatform == Device.iOS ? true : false,
                Text = "·确认购买后，您的iTunes账户将会进行付款",
                TextColor = Color.DarkGray,
                FontSize = 0.3 * Normal.Globe.Rem,
                Margin = new Thickness(20, 0, 0, 0)
            };
            var buyMessageLable2 = new Label
            {
                IsVisible = Device.RuntimePlatform == Device.iOS ? true : false,
                Text = "·付费账户在当前订阅周期结束时将不会自动续订，您必须手动进行续订",
                TextColor = Color.DarkGray,
                FontSize = 0.3 * Normal.Globe.Rem,
                Margin = new Thickness(20, 0, 0, 0)
            };
            var des = new StackLayout()
            {
                Children =
                {
                    new Label{Text="会员特权",TextColor=Color.Gray,FontSize = 0.36 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                    new StackLayout
                    {
                         Orientation=StackOrientation.Horizontal,
                         Children =
                        {
                            new Label{Text="·仓库调拨",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·订单管理",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·客户管理",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·商品管理",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)}

                        }
                    },
                     new StackLayout
                    {
                           Orientation=StackOrientation.Horizontal,
                        Children =
                        {
                             new Label{Text="·仓库管理",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·销售统计",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·预警设置",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                         new Label{Text="·供应商管理",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)}

                        }
                    },
                     new Label{Text="·权限管理：详情请查阅官网或联系客服",TextColor=Color.DarkGray,FontSize = 0.3 * Normal.Globe.Rem,Margin=new Thickness(20,0,0,0)},
                     buyDesMessageLable,
                     buyMessageLable1,
                     buyMessageLable2

                }
            };
            // The scroll view's height is set to the full screen height, so the buy button sits in
            // the outer stack below it.
            ScrollView scrollView = new ScrollView()
            {
                HeightRequest = Normal.Globe.ScreenHeight,
                Content = new StackLayout
                {
                    Children =
                  {
                      userInfo,title,items,des
                  }
                }
            };
            view = new StackLayout
            {
                IsVisible = false,
                Children =
                {
                    scrollView,
                    register
                }
            };
            // iOS hides the system navigation bar and draws a custom bar that holds the back
            // button. Android keeps the system bar and only sets its title. No other platform gets
            // any content.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // When the reported screen height is exactly 812, the buy button is narrowed by 10
                // units, lifted 20 units from the bottom and given rounded corners.
                if(Normal.Globe.ScreenHeight == 812)
                {
                    register.WidthRequest = Normal.Globe.ScreenWidth - 10;
                    register.Margin = new Thickness(5, 0, 5, 20);
                    register.CornerRadius = 22;
                }
                Content = new StackLayout
                {
                    Children =
                     {
                         new Layout_ComplexNavigationBar(navButton
              , "会员支付", new StackLayout()),_activityIndicator, view
                     }
                };
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "会员支付";
                Content = new StackLayout
                {
                    Children =
                     {
                         _activityIndicator, view
                     }
                };
            }
        }
        /// <summary>
        /// GetPrice runs on every appearance. PayState 10 makes the page close itself, but only
        /// after the prices have been loaded.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await GetPrice();
            if (Normal.Globe.PayState == 10)
            {
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// On iOS the purchase service's notification observer is removed when the page leaves the
        /// screen. A failure there is logged and does not stop the page from closing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<Api.Controls.InAppPurchase>().RemoveNSNotificationCenter();
                }
            }
            catch (Exception ex)
            {
                Normal.Globe.LogDebugError("IOS移除观察者失败,【" + ex.Message + "】", "UploadVip/OnDisappearing");
                Normal.Globe.Login(ex.Message);
            }
        }
        /// <summary>
        /// SalePrice is divided by 100 to give the monthly price, and the longer plans are plain
        /// multiples of it. For example, a SalePrice of 1800 gives 18, and the labels then read 18,
        /// 54, 108 and 216. If no edition is loaded, the method returns at once, and on Android the
        /// indicator then stays up with the content hidden.
        /// </summary>
        public async Task GetPrice()
        {
            if (Globe.edition == null) return;
            decimal money = (decimal)Globe.edition.SalePrice*1 / 100;
            // fee is reset to the one-month price, which matches the default timeLine of 1.
            fee = money.ToString();
            if (Device.RuntimePlatform == Device.Android)
            {
                _activityIndicator.IsVisible = false;
                view.IsVisible = true;
                one.Text = money.ToString();
                three.Text =(money*3).ToString();
                six.Text = (money*6).ToString();
                year.Text = (money*12).ToString();
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the prices come from the store instead, and the cached product info is
                // cleared before the four product IDs are requested.
                try
                {
                    Normal.Globe.productsInfo.Clear();
                    List<string> productIds = new List<string>
                    {
                        Normal.Globe.Buy18ProductId,
                        Normal.Globe.Buy50ProductId,
                        Normal.Globe.Buy93ProductId,
                        Normal.Globe.Buy178ProductId
                    };
                    // A false result turns into an exception. The message is CantBuyMessage, or a
                    // default text if that is blank, so the catch below shows it, leaves the page
                    // and logs it.
                    if (!DependencyService.Get<Api.Controls.InAppPurchase>().GetProductsInfo(productIds))
                    {
                        if (string.IsNullOrWhiteSpace(Globe.CantBuyMessage))
                        {
                            Globe.CantBuyMessage = "暂时无法购买Itunes中的商品，请稍后重试！";
                        }
                        throw (new Exception(Globe.CantBuyMessage));
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("出错啦", Globe.MessageFormat(ex.Message), "确定");
                    await Navigation.PopAsync();
                    Normal.Globe.LogDebugError("获取AppStore内购产品定价出错,【" + ex.Message + "】", "UploadVip/GetPrice");
                    Normal.Globe.Login(ex.Message);
                }
            }
        }
        async void RegisterVip(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                try
                {
                    // The order service returns a string. If it contains "ERROR", the error text
                    // is taken to be everything after the last colon. For example, "ERROR:no
                    // edition" becomes ",no edition". If there is no colon, LastIndexOf gives -1,
                    // so the whole string is kept.
                    string result = EditionService.InsertEditionOrder(Globe.UserInfo.UserInfo.AccountID.ToString(), Globe.EditionID,timeLine,fee);
                    if (result.Contains("ERROR"))
                    {
                        var message = "," + result.Substring(result.LastIndexOf(":") + 1);
                        throw (new Exception(message));
                    }
                    // On success the returned string is passed on as the order for payment,
                    // together with the plan length and fee.
                    await Navigation.PushAsync(new OrderPayInfo(result,  timeLine, fee));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("出错啦", "生成订单失败" + Globe.MessageFormat(ex.Message), "确定");
                    Normal.Globe.LogDebugError("Android支付生成订单失败,【" + ex.Message + "】", "UploadVip/RegisterVip");
                    Normal.Globe.Login(ex.Message);
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // The loading popup is pushed before the plan check, so it is already on screen
                // when that check runs.
                await Navigation.PushPopupAsync(loadingPage);
                if (string.IsNullOrWhiteSpace(produictID))
                {
                    await this.DisplayAlert("提示", "请先选择套餐然后购买", "确定");
                    return;
                }
                try
                {
                    // Same order creation as on Android, but here an error is shown directly and
                    // the loading popup is removed instead of throwing.
                    string order = EditionService.InsertEditionOrder(Globe.UserInfo.UserInfo.AccountID.ToString(), Globe.EditionID, timeLine, fee);
                    if (order.Contains("ERROR"))
                    {
                        var message = "," + order.Substring(order.LastIndexOf(":") + 1);
                        await DisplayAlert("出错啦", "生成订单失败" + message, "确定");
                        await Navigation.RemovePopupPageAsync(loadingPage);
                        return;
                    }
                    // Pay only starts the store purchase. Its outcome comes back through
                    // Globe.BuySuccess and Globe.BuyFiledMessage, which PayState then waits on.
                    DependencyService.Get<Api.Controls.InAppPurchase>().Pay(order, fee, produictID, loadingPage);
                    await PayState();
                    // The flags are cleared once PayState returns, so a later purchase starts from
                    // a clean state.
                    Globe.BuyFiledMessage = "";
                    Globe.BuySuccess = false;
                }
                catch (Exception ex)
                {
                    await DisplayAlert("出错啦", "购买失败" + Globe.MessageFormat(ex.Message), "确定");
                    Normal.Globe.LogDebugError("IOS内购失败,【" + ex.Message + "】", "UploadVip/RegisterVip");
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    Normal.Globe.Login(ex.Message);
                }
            }
        }
        /// <summary>
        /// Checks the shared flags once a second. A non-blank failure message without success shows
        /// the message and removes the popup. Success removes the popup and closes the page.
        /// Nothing in this class sets either flag to a finished value, so the loop ends only when
        /// other code updates them.
        /// </summary>
        public async Task PayState()
        {

            while (true)
            {
                // Failure is checked first but requires BuySuccess to be false, so success wins if
                // both flags are set.
                if (!string.IsNullOrWhiteSpace(Globe.BuyFiledMessage) && !Globe.BuySuccess)
                {
                    await DisplayAlert(Globe.BuyFiledMessage, "", "确定");
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    break;
                }
                else if (Globe.BuySuccess)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await Navigation.PopAsync();
                    break;
                }
                await Task.Delay(1000);
            }
        }
    }
}
