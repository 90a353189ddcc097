/*
 * Builds a page made of a custom title bar, a banner image and a 3×3 grid of module tiles, each of
 * which opens a module page after a permission check. Each tile handler does the same steps in
 * order: disable the tile, flash its background grey for 100 ms, await GetPermission, push the
 * module page only if that returned true, then re-enable the tile. The stock-out handler pushes a
 * barcode scanner instead. A scan result either starts a manual search or adds a looked-up item to
 * the shared Globe.inventoryData list before opening the stock-out page. A carousel, whose page
 * advance TimerElapsedEvt performs, is built separately by GenerateLayout rather than by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN;
using ZALNOVEX.Views.Stastics;
using CYRAFEN.Service.Common;
using CYRAFEN.Views;
using CYRAFEN.Views.Goods;
using CYRAFEN.Service;
using CYRAFEN.Views.Bin;
using CYRAFEN.Views.Warehouse;
using ZXing.Net.Mobile.Forms;
using TorvaRen;
using static CYRAFEN.Normal.StyleKit;
using static CYRAFEN.Normal.StyleKit.DrawImage;
namespace CYRAFEN
{
	//首页视图
	public class View_Home : ContentPage
	{
        private Point? _dimensions = null;
        private Grid _baseLayout;
        /// <summary>
        /// Uses TimeSpan.Seconds, the seconds component (0–59), not TotalSeconds, so the value
        /// wraps every minute: 75 s after _timerStart it returns 15.
        /// </summary>
        private int GetSecondsSinceTimerStart
        {
            get { return (DateTime.Now - _timerStart).Seconds; }
        }
        private DateTime _timerStart;
        /// <summary>
        /// Assigned only in GenerateLayout; TimerElapsedEvt dereferences it, so GenerateLayout must
        /// have run before that method is called.
        /// </summary>
        private ManualCarouselView carousel;
        private TimerWrapper timer;

        public View_Home()
		{
            this.BackgroundColor = Color.FromHex("f5f5f5");
            // The system navigation bar is hidden because Layout_NavigationBar supplies the title
            // row at the top of the layout built below.
            NavigationPage.SetHasNavigationBar(this, false);
			var navigationBar = new Layout_NavigationBar("首页");
			#region 顶部九宫格按钮控件
			//采购入库图标
			var stackinC = new Layout_ModuleGridBox("采购入库", StyleKit.LargeIcons.StockInC_New,false);
			//退货入库图标
			var stackinT = new Layout_ModuleGridBox("退货入库", StyleKit.LargeIcons.StockInT_New,false);
			//商品出库图标
			var stackout = new Layout_ModuleGridBox("商品出库", StyleKit.LargeIcons.StockOut_New,false);
			//订单管理图标
			var order = new Layout_ModuleGridBox("订单管理", StyleKit.LargeIcons.OrderManage_New,false); 
			//商品库存图标
			var inventory = new Layout_ModuleGridBox("商品管理", StyleKit.LargeIcons.InventoryM, false);
			//销售统计图标
			var statistics = new Layout_ModuleGridBox("销售统计", StyleKit.LargeIcons.Statistics_New,false);
			//库存盘点图标
			var inventoryCheck = new Layout_ModuleGridBox("商品库存", StyleKit.LargeIcons.Inventory_New, false);
			//预警记录图标
			var earlyWarning = new Layout_ModuleGridBox("预警记录", StyleKit.LargeIcons.EarlyWarningRecord_New,false);
            //仓库管理图标
            var warehouse = new Layout_ModuleGridBox("仓库管理", StyleKit.LargeIcons.Warehouse_New, false); 
            //库位管理图标
            var bin = new Layout_ModuleGridBox("库位管理", StyleKit.LargeIcons.Bin_New,false);
            //采购入库点击事件
            var stackinCtapped = new TapGestureRecognizer();
			//退货入库点击事件
			var stackinTtapped = new TapGestureRecognizer();
			//商品出库点击事件
			var stackouttapped = new TapGestureRecognizer();
			//订单管理点击事件
			var orderAddtapped = new TapGestureRecognizer();
			//商品管理点击事件
			var inventorytapped = new TapGestureRecognizer();
			//销售统计点击事件
			var statisticstapped = new TapGestureRecognizer();
			//库存盘点点击事件
			var inventoryCheckTapped = new TapGestureRecognizer();
			//预警记录点击事件
			var earlyWarningTapped = new TapGestureRecognizer();
            //仓库管理点击事件
            var warehouseTapped = new TapGestureRecognizer();
            //库位管理点击事件
            var binTapped = new TapGestureRecognizer();

            // Pattern shared by every tile handler: disabling the tile stops a second tap from
            // pushing a duplicate page while the awaits below are pending. The 100 ms
            // grey-then-white swap is the press feedback. The tile is re-enabled whether or not
            // permission was granted.
            inventoryCheckTapped.Tapped += async (sender, e) =>
            {
                inventoryCheck.IsEnabled = false;
                inventoryCheck.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                inventoryCheck.BackgroundColor = Color.White;
                // Navigation happens only when GetPermission returns true; on false, GetPermission
                // itself may already have sent the user to the upgrade page.
                if (await GetPermission("库存盘点"))
                {
                    await Navigation.PushAsync(new Views.Inventory.InventoryManage());
                }
                inventoryCheck.IsEnabled = true;
            };

			//采购入库函数
			stackinCtapped.Tapped += async (sender, e) =>
			{
                stackinC.IsEnabled = false;
                stackinC.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                stackinC.BackgroundColor = Color.White;
                if (await GetPermission("采购入库"))
                {
                    await Navigation.PushAsync(new StockInC());
                }
                stackinC.IsEnabled = true;
            };

			//退货入库函数
			stackinTtapped.Tapped += async (sender, e) =>
			{
                stackinT.IsEnabled = false;
                stackinT.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                stackinT.BackgroundColor = Color.White;
                if (await GetPermission("退货入库"))
                {
                    await Navigation.PushAsync(new StockInT());
                }
                stackinT.IsEnabled = true;
            };

			//商品出库函数
            stackouttapped.Tapped += async (sender, e) =>
            {
                stackout.IsEnabled = false;
                stackout.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                stackout.BackgroundColor = Color.White;
                if (await GetPermission("商品出库"))
                {
                    // Starts each stock-out session with an empty shared list; scanned items
                    // accumulate in it and StockOutNew is opened against it.
                    Globe.inventoryData = new List<InventoryService_InventoryForStockOut>();
                    ZXingScannerPage ScannerPage = new ZXingScannerPage();
                    ToolbarItem tbi = new ToolbarItem();
                    tbi.Text = "手动搜索";
                    ScannerPage.ToolbarItems.Add(tbi);

                    // Manual search opens InventorySelect with an empty search string, passing the
                    // scanner page along.
                    tbi.Clicked += async (ss, ee) =>
                    {
                        await Navigation.PushAsync(new InventorySelect(true, "", ScannerPage));
                    };
                    ScannerPage.Title = "商品搜索";
                    // Scanning is switched off as soon as a result arrives, so further decodes do
                    // not fire more navigations. The handling then runs on the main thread because
                    // it pushes pages and shows alerts.
                    ScannerPage.OnScanResult += (result) =>
                    {
                        ScannerPage.IsScanning = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Split returns the whole string as its only element when there is no
                            // comma, so this tests for a comma. A plain code such as
                            // "6901234567890" goes to InventorySelect as search text, while a
                            // comma-separated value takes the lookup branch using the part before
                            // the first comma.
                            if (result.Text.Split(',')[0] == result.Text)
                            {
                                Navigation.PushAsync(new InventorySelect(true, result.Text, ScannerPage));
                            }
                            else
                            {
                                try
                                {
                                    // new Guid throws when the first field is not in GUID format.
                                    // That, like a failed lookup, lands in the catch below and
                                    // shows an alert instead of opening the stock-out page.
                                    var model = InventoryService.GetQRCodeInventory(new Guid(result.Text.Split(',')[0]));
                                    // An item whose ID is already in the list is not added again,
                                    // but the stock-out page still opens: scanning the same code
                                    // twice leaves one entry and pushes StockOutNew twice.
                                    if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
                                    {
                                        Globe.inventoryData.Add(model);
                                    }
                                    else if (Globe.inventoryData.Where(t => t.ID == model.ID).Any() == true)
                                    {
                                        //已在出库列表里的不再重复添加，照样打开出库单
                                    }
                                    else
                                    {
                                        Globe.inventoryData.Add(model);
                                    }
                                    // StockOutNew receives this home page, not the scanner page.
                                    Navigation.PushAsync(new StockOutNew(this));

                                }
                                catch (Exception ex)
                                {
                                    DisplayAlert("出错啦", "获取商品信息失败" + Globe.MessageFormat(ex.Message), "确定");
                                }
                            }
                        });
                    };
                    // The tile is re-enabled as soon as the scanner page has been pushed, not
                    // after a scan completes.
                    await Navigation.PushAsync(ScannerPage);
                }
                stackout.IsEnabled = true;
            };
			
			//订单管理函数
			orderAddtapped.Tapped +=async (sender, e) =>
			{
                order.IsEnabled = false;
                order.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                order.BackgroundColor = Color.White;            
                if (await GetPermission("订单管理"))
                {
                    await this.Navigation.PushAsync(new OrderManage());
                }
                order.IsEnabled = true;
            };

			//商品管理函数
			inventorytapped.Tapped +=async (sender, e) =>
			{
                inventory.IsEnabled = false;
                inventory.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                inventory.BackgroundColor = Color.White;
                if (await GetPermission("商品管理"))
                {
                    await this.Navigation.PushAsync(new GoodsManage());
                }
                inventory.IsEnabled = true;
            };
			
			//销售统计函数
			statisticstapped.Tapped +=async (sender, e) =>
			{
                statistics.IsEnabled = false;
                statistics.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                statistics.BackgroundColor = Color.White;
                if (await GetPermission("销售统计"))
                {
                    await this.Navigation.PushAsync(new SalesStatistics());
                }
                statistics.IsEnabled = true;
            };
			
			//预警记录函数
			earlyWarningTapped.Tapped +=async (sender, e) =>
			{
                earlyWarning.IsEnabled = false;
                earlyWarning.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                earlyWarning.BackgroundColor = Color.White;
                if (await GetPermission("预警记录"))
                {
                    await this.Navigation.PushAsync(new GoodsWarning());
                }
                earlyWarning.IsEnabled = true;
            };

            //仓库管理函数
            warehouseTapped.Tapped += async (sender, e) =>
            {
                warehouse.IsEnabled = false;
                warehouse.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                warehouse.BackgroundColor = Color.White;
                if (await GetPermission("仓库管理"))
                {
                    await this.Navigation.PushAsync(new WarehouseManage());
                }
                warehouse.IsEnabled = true;
            };
            
			//库位管理函数
			binTapped.Tapped +=async (sender, e) =>
			{
                bin.IsEnabled = false;
                bin.BackgroundColor = Color.FromHex("#f5f5f5");
                await Task.Delay(100);
                bin.BackgroundColor = Color.White;
                if (await GetPermission("库位管理"))
                {
                    await this.Navigation.PushAsync(new BinManage());
                }
                bin.IsEnabled = true;
            };

			//采购入库指定函数
			stackinC.GestureRecognizers.Add(stackinCtapped);

			//退货入库指定函数
			stackinT.GestureRecognizers.Add(stackinTtapped);

			
			//商品出库指定函数
			stackout.GestureRecognizers.Add(stackouttapped);
			
			//订单管理指定函数
			order.GestureRecognizers.Add(orderAddtapped);

			//商品管理指定函数
			inventory.GestureRecognizers.Add(inventorytapped);

			//销售统计指定函数
			statistics.GestureRecognizers.Add(statisticstapped);



			//库存盘点指定函数
			inventoryCheck.GestureRecognizers.Add(inventoryCheckTapped);

			//预警记录指定函数
			earlyWarning.GestureRecognizers.Add(earlyWarningTapped);

			//仓库管理指定函数
			warehouse.GestureRecognizers.Add(warehouseTapped);

			//库位管理指定函数
			bin.GestureRecognizers.Add(binTapped);
			#endregion
			#region 封装grid组件
			// Tiles sit one unit apart on the grey background, so the gaps show as thin grey
			// lines; the Auto rows and columns take their size from the tiles themselves.
			var ModuleGrid = new Grid
			{
				ColumnSpacing = 1,
				RowSpacing = 1,
				Padding = 0,
				BackgroundColor = Color.FromHex("f5f5f5")
			};
            ModuleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			ModuleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ModuleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ModuleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});
            ModuleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ModuleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			// Children.Add takes (view, column, row): purchase-in, return-in and stock-out form
			// the top row, and sales statistics sits at the bottom right.
			ModuleGrid.Children.Add(stackinC, 0, 0);     //采购入库
			ModuleGrid.Children.Add(stackinT, 1, 0);	  //退货入库
			ModuleGrid.Children.Add(stackout, 2, 0);	  //商品出库
			ModuleGrid.Children.Add(order, 0, 1);	      //订单管理
			ModuleGrid.Children.Add(inventoryCheck, 1, 1);//库存盘点
			ModuleGrid.Children.Add(earlyWarning, 2, 1);  //预警记录
			ModuleGrid.Children.Add(warehouse, 0, 2);     //仓库管理
            ModuleGrid.Children.Add(bin, 1, 2);         //库位管理
            ModuleGrid.Children.Add(statistics, 2, 2);		 //销售统计
			#endregion


			#region 封装image控件

			var img = new Image
			{
                Source = StyleKit.Images.Banner_New
            };
            // Banner scaling depends on platform and screen size. On iOS it stretches to fill,
            // ignoring aspect ratio, when the width is 414 or the height is 812. On Android wider
            // than 400 it crops to fill. Otherwise Image's default aspect applies.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Globe.ScreenWidth == 414 || Globe.ScreenHeight == 812)
                {
                    img.Aspect = Aspect.Fill;
                }
            }
            if (Device.RuntimePlatform == Device.Android &&  Globe.ScreenWidth>400)
            {
                img.Aspect = Aspect.AspectFill;
            }
            if (Device.RuntimePlatform == Device.Android)
            {
                // A −1 top margin on Android pulls the banner up one unit so it overlaps the
                // bottom edge of the title bar above it.
                img.Margin = new Thickness(0, -1, 0, 0);
            }
            var stack = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("f5f5f5"),
            };
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The title bar goes in row 0 and the banner in row 1 of this header grid.
            stack.Children.Add(navigationBar, 0, 0);
            stack.Children.Add(img, 0, 1);
            stack.Children.Add(new ScrollView() {HeightRequest = 0}, 0, 2);
            var content = new StackLayout();
            content.Children.Add(stack);
            // The negative top margin of 6 lifts the tile grid into the space just below the
            // header. Only the tile grid sits in a ScrollView, so the header stays fixed while the
            // tiles scroll.
            content.Children.Add(new ScrollView() { Margin = new Thickness(0,-6, 0, 0), Content = ModuleGrid });

            #endregion

            Content = content;
        }

     

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the shared stock-out reference every time this page shows, including when the
            // user returns to it from another page.
            Globe.stockoutNew = null;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }



        /// <summary>
        /// Returns true only when the permission service reports the named module as allowed. Every
        /// other outcome returns false, so callers skip navigation.
        /// </summary>
        public async Task<bool> GetPermission(string PermissionName)
        {
            try
            {
                if (SaaSPermissionService.GetUserPermissionByModuleName(PermissionName) == false)
                {
                    // On denial the user is offered an upgrade. Whichever button is pressed, the
                    // result is false, so the tapped module never opens from here even after the
                    // upgrade page is visited.
                    if (await DisplayAlert("提示", "需升级权限，请购买／续费VIP", "购买／续费", "取消"))
                    {
                        await this.Navigation.PushAsync(new UploadVip(Globe._Account));
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or the dialogs shows an alert, then passes the
                // message to Globe.Login, and reports no permission.
                await DisplayAlert("出错啦", "获取操作权限失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.Login(ex.Message);
                return false;
            }

        }

        private void TimerElapsedEvt()
        {

            // Advances one page whenever the seconds count is a multiple of 3, for example at 0,
            // 3, …, 57. Because the count wraps each minute, the step from 57 to 0 also lands on a
            // multiple and triggers after three seconds. Several calls within one qualifying
            // second each advance the carousel.
            if (GetSecondsSinceTimerStart % 3 == 0)
            {
                carousel.AdvancePage(1);
            }
        }



        public View GenerateLayout()
        {
            #region carousel
            // Sets the field that TimerElapsedEvt uses; Pages starts empty and SetupCarousel fills
            // it.
            carousel = new ManualCarouselView
            {
                Pages = new List<Xamarin.Forms.Layout>()
            };
            SetupCarousel(carousel);
            #endregion
            var mainGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 1
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });


            var stackLayout1 = new StackLayout();
            stackLayout1.Children.Add(carousel);

            // Device.OnPlatform(0, 0, 0) yields 0 on every platform, so the top padding is zero.
            var scrollview2 = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,

                Content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0, Device.OnPlatform(0, 0, 0), 0, 0),
                    Children = { stackLayout1}
                }
            };

            // Only the carousel is returned, inside a white StackLayout within a vertical
            // ScrollView.
            return scrollview2;

        }

        void SetupCarousel(ManualCarouselView box)
        {
            // All three pages show the same Tab1 image. They differ in background colour, and the
            // third image is also given the screen width.
            var image1 = new Image { Source = StyleKit.TabImages.Tab1, Aspect = Aspect.AspectFill};
            var image2 = new Image { Source = StyleKit.TabImages.Tab1 , Aspect = Aspect.AspectFill};


            var image = new Image
            {
                Source = StyleKit.TabImages.Tab1
            };
            image.WidthRequest = Globe.ScreenWidth;
            image.Aspect = Aspect.AspectFill;
           
            // Each page is requested at 100×100, with its coloured background showing around the
            // image.
            var cv = new ContentView { Content = image1, HeightRequest = 100, WidthRequest = 100, BackgroundColor = Color.Yellow };
            var cv1 = new ContentView { Content = image2, HeightRequest = 100, WidthRequest = 100, BackgroundColor = Color.Red};
            var cv2 = new ContentView { Content = image, HeightRequest = 100, WidthRequest = 100, BackgroundColor = Color.Green };
            box.Pages.Add(cv);
            box.Pages.Add(cv1);
            box.Pages.Add(cv2);

            // The carousel's own background is a light lavender and it has no padding.
            box.BackgroundColor = Color.FromHex("E6E6FA");
            box.Padding = new Thickness(0, 0, 0, 0);
            // Initialise is called only after all three pages have been added to Pages.
            box.Initialise(0, null);
        }
    }

}
