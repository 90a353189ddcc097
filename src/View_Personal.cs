/*
 * Builds a Xamarin.Forms personal-centre page: a header with avatar, name, VIP badge and a
 * recharge button sits above a three-column grid of tappable tiles, and most tiles flash, check a
 * module permission and then push a page. The constructor only builds views. OnAppearing fills the
 * shared fields (vip, IsVip, entity) that the tap handlers read later. Each tile handler disables
 * its tile until its awaited work finishes, so a second tap cannot start another navigation in the
 * meantime. GetPermission is shared by the permission-gated tiles: when the module is not granted
 * it returns false and offers the VIP purchase page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using ZALNOVEX;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Api.Controls;
using CYRAFEN.Service.Common;
using CYRAFEN.Views;
using CYRAFEN.Data;
using CYRAFEN.Service.EditionOrder;

namespace CYRAFEN
{
    public class View_Personal : ContentPage
    {
        /// <summary>
        /// Avatar view, filled in by GetUserInfo with the user's icon bytes or the bundled logo.
        /// </summary>
        public CYRAFEN.Api.Controls.ImageCircle image;
        /// <summary>
        /// User record from the last successful GetUserInfo call; it stays null until the page
        /// first appears, or if the lookup returns null, and it is passed as-is to UploadVip.
        /// </summary>
        public AccountUser entity;
        public Image vipImage;

        /// <summary>
        /// Set only by GetVipInfo; the badge tap reads it to choose between opening the purchase
        /// page and showing the expiry date.
        /// </summary>
        public bool IsVip = false;
        /// <summary>
        /// Last VIP state fetched by GetVipInfo; the badge tap reads ExpireDay only when IsVip is
        /// true, which GetVipInfo sets only for a non-null value.
        /// </summary>
        public Service.EditionOrder.EditionService.Vip vip;
        /// <summary>
        /// Starts with Globe.UserName and is replaced by the fetched account name when that name is
        /// not blank.
        /// </summary>
        public Label labName;
        /// <summary>
        /// Recharge button; GetVipInfo hides it while an active VIP state is found and shows it
        /// otherwise.
        /// </summary>
        public Button btnvip;

        /// <summary>
        /// Builds the whole view tree and wires every tap handler; no service calls happen here,
        /// since data loading is left to OnAppearing.
        /// </summary>
        public View_Personal()
        {
            this.BackgroundColor = Color.FromHex("f5f5f5");
            image = new ImageCircle
            {
                BorderColor = Color.White,
                BorderThickness = 3,
                WidthRequest = 70,
                HeightRequest = 70,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center
            };
            vipImage = new Image();
            vipImage.Margin = new Thickness(0, 2, 0, 0);
            // Font size scales with Globe.Rem, so it follows whatever unit the app computed for
            // the device.
            labName = new Label
             {
                 Text = Globe.UserName,
                 TextColor = Color.White,
                 FontSize = 0.4 * Globe.Rem,
                 VerticalOptions = LayoutOptions.Center,
                 FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
             };
            btnvip = new Button()
            {
                Text = "充值VIP",
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                BorderWidth=1,
                WidthRequest = 80,
                FontSize = 0.3 * Globe.Rem,
                Margin = new Thickness(0, 0, 0, 10),
                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
            };
            btnvip.Clicked += (object sender, System.EventArgs e) =>
            {
                // Uses whatever entity the last GetUserInfo stored, which can still be null if the
                // user record was never loaded.
                Navigation.PushAsync(new UploadVip(entity));
            };
            // Only iOS and Android get an explicit button height; any other platform keeps the
            // default.
            if (Device.RuntimePlatform == Device.iOS)
            {
                btnvip.HeightRequest = 30;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                btnvip.HeightRequest = 34;
            }
            // The top margin is a fifth of the screen width, e.g. a 375-wide screen gives 75 units
            // above the header.
            StackLayout stackHeader = new StackLayout
            {
                BackgroundColor = CYRAFEN.Normal.StyleKit.BarBackgroundColor,
                Margin = new Thickness(0, 0.2 * Globe.ScreenWidth, 0, 0), //类似于padding外边距
                Children = 
                {
                    image, 
                    new StackLayout
                    { 
                        Children = 
                        {
                            new StackLayout 
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.Center,
                                Children = 
                                {
                                    labName,vipImage
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.Center,
                                Children=
                                {
                                    btnvip
                                }
                            } 
                        }
                    }
                }
            };
            // Fixing the width to the screen width lets the header band stretch across the
            // auto-sized columns once it spans all three.
            StackLayout stacknavigation = new StackLayout
            {
                WidthRequest = CYRAFEN.Normal.Globe.ScreenWidth,
                BackgroundColor = CYRAFEN.Normal.StyleKit.BarBackgroundColor,
                Children = {
                    stackHeader,
                }
            };

            //个人中心界面布局
            
            //1.个人信息
            var personal = new Layout_ModuleGridBox("个人信息", CYRAFEN.Normal.StyleKit.Icons.Personal_User, true);
            // Every tile handler follows one pattern: disable the tile, flash it in the page grey
            // for 100 ms, restore white, navigate, then re-enable it after the awaited push
            // returns.
            var tap1 = new TapGestureRecognizer();
            tap1.Tapped += async (object sender, EventArgs e) =>
            {
                personal.IsEnabled = false;
                personal.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                personal.BackgroundColor = Color.White;
                // Personal info and password change are reachable without a permission check.
                await Navigation.PushAsync(new CYRAFEN.Views.Personal.PersonalInfo());
                personal.IsEnabled = true;
            };
            personal.GestureRecognizers.Add(tap1);
            //2.修改密码
            var commodity = new Layout_ModuleGridBox("修改密码", CYRAFEN.Normal.StyleKit.Icons.RPwd, true);
            var tap2 = new TapGestureRecognizer();
            tap2.Tapped += async (object sender, EventArgs e) =>
            {
                commodity.IsEnabled = false;
                commodity.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                commodity.BackgroundColor = Color.White;
                await Navigation.PushAsync(new Views.Register.Register(false));//修改密码
                commodity.IsEnabled = true;
            };
            commodity.GestureRecognizers.Add(tap2);
            //3.客户区域
            var client = new Layout_ModuleGridBox("客户管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Customer, true);
            var tap3 = new TapGestureRecognizer();
            tap3.Tapped += async (object sender, EventArgs e) =>
            {
                client.IsEnabled = false;
                client.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                client.BackgroundColor = Color.White;
                // If permission is refused the tile is re-enabled without navigating;
                // GetPermission itself may already have pushed the VIP page.
                if (await GetPermission("客户管理"))
                {
                    await Navigation.PushAsync(new CustomerManage());
                }
                client.IsEnabled = true;
            };
            client.GestureRecognizers.Add(tap3);
            //4.供应商
            var supplier = new Layout_ModuleGridBox("供应商管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Supplier, true);
            var tap4 = new TapGestureRecognizer();
            tap4.Tapped += async (object sender, EventArgs e) =>
            {
                supplier.IsEnabled = false;
                supplier.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                supplier.BackgroundColor = Color.White;
                if (await GetPermission("供应商管理"))
                {
                    await Navigation.PushAsync(new SupplierManage());
                }
                supplier.IsEnabled = true;
            };
            supplier.GestureRecognizers.Add(tap4);
            //5.标签
            var label = new Layout_ModuleGridBox("标签管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Tag, true);
            var tap5 = new TapGestureRecognizer();
            tap5.Tapped += async (object sender, EventArgs e) =>
            {
                label.IsEnabled = false;
                label.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                label.BackgroundColor = Color.White;
                if (await GetPermission("标签管理"))
                {
                    await Navigation.PushAsync(new TagManage());
                }
                label.IsEnabled = true;
            };
            label.GestureRecognizers.Add(tap5);
            //6.仓库
            var warehouse = new Layout_ModuleGridBox("仓库管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Warehouse, true);
            var tap6 = new TapGestureRecognizer();
            tap6.Tapped += async (object sender, EventArgs e) =>
            {
                warehouse.IsEnabled = false;
                warehouse.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                warehouse.BackgroundColor = Color.White;
                if (await GetPermission("仓库管理"))
                {
                    await Navigation.PushAsync(new CYRAFEN.Views.Warehouse.WarehouseManage());
                }
                warehouse.IsEnabled = true;
            };
            warehouse.GestureRecognizers.Add(tap6);
            //7.库位
            var space = new Layout_ModuleGridBox("库位管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Bin, true);
            var tap7 = new TapGestureRecognizer();
            tap7.Tapped += async (object sender, EventArgs e) =>
            {
                space.IsEnabled = false;
                space.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                space.BackgroundColor = Color.White;
                if (await GetPermission("库位管理"))
                {
                    await Navigation.PushAsync(new CYRAFEN.Views.Bin.BinManage());
                }
                space.IsEnabled = true;
            };
            space.GestureRecognizers.Add(tap7);
            //8.商品管理
            var inventory = new Layout_ModuleGridBox("商品管理", CYRAFEN.Normal.StyleKit.Icons.GoodsManage_New, true);
            var tap8 = new TapGestureRecognizer();
            tap8.Tapped += async (object sender, EventArgs e) =>
            {
                inventory.IsEnabled = false;
                inventory.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                inventory.BackgroundColor = Color.White;
                if (await GetPermission("商品管理"))
                {
                    await Navigation.PushAsync(new CYRAFEN.Views.Goods.GoodsManage());
                }
                inventory.IsEnabled = true;
            };
            inventory.GestureRecognizers.Add(tap8);
            //成本管理
            var cost = new Layout_ModuleGridBox("成本管理", CYRAFEN.Normal.StyleKit.Icons.Personal_Cost, true);
            var tap9 = new TapGestureRecognizer();
            tap9.Tapped += async (object sender, EventArgs e) =>
            {
                cost.IsEnabled = false;
                cost.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                cost.BackgroundColor = Color.White;
                // The cost tile is gated on the combined permission "供应商和成本管理", not on its own
                // label text.
                if (await GetPermission("供应商和成本管理"))
                {
                    await Navigation.PushAsync(new CYRAFEN.Views.SupplierAndCost.SupplierAndCostManage());
                }
                cost.IsEnabled = true;
            };
            cost.GestureRecognizers.Add(tap9);
            //注销
            var exit = new Layout_ModuleGridBox("注销", CYRAFEN.Normal.StyleKit.MidIcons.Exit, true);
            var taped = new TapGestureRecognizer();
            taped.Tapped += async (object sender, EventArgs e) =>
            {
                exit.IsEnabled = false;
                exit.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                exit.BackgroundColor = Color.White;
                // Replaces the main page with a fresh navigation stack rooted at Login, dropping
                // this page and everything pushed above it.
                Application.Current.MainPage = new NavigationPage(new Login());
                exit.IsEnabled = true;
            };
            exit.GestureRecognizers.Add(taped);

            //销售统计
            var statistics = new Layout_ModuleGridBox("销售统计", CYRAFEN.Normal.StyleKit.Icons.Personal_Statistics, true);
            var taped2= new TapGestureRecognizer();
            taped2.Tapped += async (object sender, EventArgs e) =>
            {
                statistics.IsEnabled = false;
                statistics.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                statistics.BackgroundColor = Color.White;
                // Sales statistics use the same "商品管理" permission as the goods tile.
                if (await GetPermission("商品管理"))
                {
                     await Navigation.PushAsync(new ZALNOVEX.Views.Stastics.SalesStatistics());
                }
                statistics.IsEnabled = true;
            };
            statistics.GestureRecognizers.Add(taped2);

            //点击VIp到期提醒
            var t1 = new TapGestureRecognizer();
            // For a non-VIP user the badge opens the purchase page; for a VIP it shows the expiry
            // as yyyy-MM-dd. Any exception thrown while doing either ends the handler with no
            // message.
            t1.Tapped += async(object sender, System.EventArgs e) => 
            {
                try 
                {
                    if (!IsVip) {
                        await Navigation.PushAsync(new UploadVip(entity));
                    }
                    else {
                        // ExpireDay goes through Convert.ToDateTime, so a stored date-time value
                        // is shown with only its date part.
                        await DisplayAlert("提示", "Vip到期时间："+Convert.ToDateTime(vip.ExpireDay).ToString("yyyy-MM-dd"), "确定");
                    }
                    
                }
                catch (Exception ex) {

                }
            };
            vipImage.GestureRecognizers .Add(t1);
            //反馈
            var feeback = new Layout_ModuleGridBox("意见反馈",Normal.StyleKit.Icons.FeeBack,true);
            var taped3 = new TapGestureRecognizer();
            taped3.Tapped += async (object sender, EventArgs e) =>
            {
                feeback.IsEnabled = false;
                feeback.BackgroundColor = Color.FromHex("f5f5f5");
                await Task.Delay(100);
                feeback.BackgroundColor = Color.White;
                  await Navigation.PushAsync(new ZALNOVEX.Views.CustomerFeeBack());
                feeback.IsEnabled = true;
            };
            feeback.GestureRecognizers.Add(taped3);
            //个人中心布局
            var gridperson = new Grid
            {
                ColumnSpacing = 1, RowSpacing = 1, Padding = 0, Margin = 0,
                BackgroundColor = Color.FromHex("f5f5f5"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }, 
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Row 0 holds the header spanning all three columns, and rows 1 to 3 hold nine tiles,
            // three per row; the fifth row definition gets no children and, being auto-sized,
            // takes no height.
            gridperson.Children.Add(stacknavigation, 0, 0); Grid.SetColumnSpan(stacknavigation, 3);
            gridperson.Children.Add(supplier, 0, 1);
            gridperson.Children.Add(cost, 1, 1);
            gridperson.Children.Add(client, 2, 1);
            gridperson.Children.Add(inventory, 0, 2);
            gridperson.Children.Add(personal, 1, 2);
            gridperson.Children.Add(commodity, 2, 2);
            gridperson.Children.Add(feeback,0,3);
            gridperson.Children.Add(exit, 1, 3);
            gridperson.Children.Add(label, 2, 3);

            // The badge gets a 40x40 size only on iOS when the screen width is exactly 414.0; on
            // any other device it keeps its natural image size.
            if (Device.RuntimePlatform == Device.iOS && Globe.ScreenWidth == 414.0) {
                vipImage.WidthRequest = 40;
                vipImage.HeightRequest = 40;
            }
            Content = gridperson;
        }

        /// <summary>
        /// Runs every time the page becomes visible, including on return from a pushed page, so a
        /// VIP purchase or profile edit shows up on coming back. Both loads run synchronously on
        /// the UI thread.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetVipInfo();
            GetUserInfo();
        }
        /// <summary>
        /// 获取VIP信息
        /// </summary>
        public void GetVipInfo() {
            
            try
            {
                // A synchronous service call; its result replaces the shared vip field even when
                // it is null.
                vip = EditionService.GetVipStateByApp();

                // When no VIP state is returned, the badge image, button visibility and IsVip all
                // keep their previous values.
                if (vip!=null) {
                    // Counts as VIP only when EditionLevel equals 30 and the expiry is strictly
                    // later than now. For example, level 30 with an expiry already past gives the
                    // off badge and a visible button, and so does any other level with a future
                    // expiry.
                    if (vip.EditionLevel == 30 && Convert.ToDateTime(vip.ExpireDay).CompareTo(DateTime.Now) > 0)
                    {
                        vipImage.Source = CYRAFEN.Normal.StyleKit.Icons.Vip_On;
                        btnvip.IsVisible = false;
                        IsVip = true;
                    }
                    else {
                        vipImage.Source = CYRAFEN.Normal.StyleKit.Icons.Vip_Off;
                        btnvip.IsVisible = true;
                        IsVip = false;
                    }
                }
                
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// 获取用户信息
        /// </summary>
        public void GetUserInfo() {
            try
            {
                // Looks up the account by the logged-in Globe.UserID; the result becomes the
                // entity passed to UploadVip.
                entity = SaaSSystemService.GetUserByID(Globe.UserID);
                if (entity != null)
                {
                    // A blank name leaves the label as it was, initially Globe.UserName.
                    if (!string.IsNullOrWhiteSpace(entity.Name))
                    {
                        labName.Text = entity.Name;
                    }
                    if (!string.IsNullOrWhiteSpace(entity.Icon))
                    {
                        // The icon string is turned into bytes once; the stream factory wraps that
                        // same array in a new MemoryStream each time the image source opens it.
                        var bytes = ImageSourceFormat.SourceFormat(entity.Icon);
                        image.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(bytes); });
                    }
                    else
                    {
                        // With no stored icon the avatar falls back to the bundled Logo.png.
                        image.Source = "Logo.png";
                    }
                }
            }
            catch (Exception ex)
            {
               // The alert is not awaited, so Globe.Login receives the error message straight away
               // while the alert is still showing.
               DisplayAlert("提示", "获取个人信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.Login(ex.Message);
            }
        }
        /// <summary>
        /// Returns true only when the service grants the named module. When it does not, the user
        /// is asked to buy or renew; choosing to buy pushes UploadVip with Globe._Account rather
        /// than this page's entity, and false is returned either way. A service error shows an
        /// alert, hands the message to Globe.Login and also returns false, so callers can treat
        /// false simply as "do not navigate".
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetPermission(string PermissionName)
        {
            try
            {
                if (!SaaSPermissionService.GetUserPermissionByModuleName(PermissionName))
                {
                    // DisplayAlert returns true for the accept button ("购买／续费") and false for
                    // cancel.
                    if (await DisplayAlert("提示", "需升级权限，请购买／续费VIP", "购买／续费", "取消"))
                    {
                        await Navigation.PushAsync(new UploadVip(Globe._Account));
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
            await DisplayAlert("出错啦", "获取操作权限失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.Login(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Loads the edition entities for Globe.EditionID into the shared Globe.edition. On failure
        /// it shows an unawaited alert and passes the error message to Globe.Login, leaving
        /// Globe.edition as it was.
        /// </summary>
        public void GetEditionInfo()
        {
            try
            {
                Globe.edition = EditionService.GetEditionEntities(Normal.Globe.EditionID);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "获取版本信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.Login(ex.Message);
            }
        }
}
}
