/*
 * Builds the stock-out form page. The form has a customer cell, entries for freight and for
 * internal and external numbers, and a payment-way picker, all laid out in a five-row grid above a
 * confirm button. Goods are added by scanning: QrCode pushes a scanner page, and its result either
 * goes to GetInventoryByQRCode, which adds the item to the shared Globe.inventoryData list and
 * pops back, or opens a manual search page. OnStockOutSave checks that list, builds a view model
 * from the form, and passes both to StockOutService.Save. On iOS the layout is rebuilt on every
 * appearance, while SetContent builds it on Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using ZXing.Net.Mobile.Forms;
using CYRAFEN.Enums;

namespace CYRAFEN
{
    public class StockOutNew:ContentPage
    {
        public Layout_StyleNoneEntry fee, internalno, externalno;
        public Layout_StyleNonePicker paytype;
        public Grid gid;
        public Button btnSave;
        public List<Cell> listcell;//cell数组，获取采购单数据时用
        public Layout_BackBarButton back;
        public StackLayout AddGoods;//添加
        /// <summary>
        /// Incremented on every SetContent call, so only the first call (count == 1) adds the
        /// Android toolbar button and later appearances add no duplicate.
        /// </summary>
        public int count = 0;//判断tooltips是否添加，true-添加，false-不添加
        public Label lbtag;
        string QRCODE = "扫码添加";
        string SEARCH = "添加商品";
        public StackLayout btnLayout;
        /// <summary>
        /// The page that opened this one. OnAppearing takes it off the navigation stack, so going
        /// back skips it.
        /// </summary>
        public Page _page;
        public StockOutNew(Page page)
        {
            // Stored in Globe.stockoutNew, where other code can reach this live instance.
            CYRAFEN.Normal.Globe.stockoutNew = this;
            _page = page;
            // Shared selection state is reset here, so a new form starts with a fresh customer
            // object and an empty goods list.
            CYRAFEN.Normal.Globe.customerselect = new CustomerService_Customer();
            Globe.IsCheckedAll = false;
            Globe.StockOutGoods = new List<Globe.StockOutGoodsInfo>();
            this.BackgroundColor = StyleKit.TableViewBackgroundColor;

            var img_right = new Image()
            {
                Source = StyleKit.Icons.NavigationBar_More,
                HorizontalOptions = LayoutOptions.End,
            };


            back = new Layout_BackBarButton();

            AddGoods = new StackLayout()
            {
                Children ={
                                new Label()
                                {
                                    Text="添加",
                                    TextColor=Color.White,
                                    FontSize=Globe.Rem*0.46,
                                    HorizontalOptions=LayoutOptions.End,
                                },
                            },
            };

            // Placeholder inside the customer cell. OnAppearing replaces its text with the
            // selected customer's name once one is set.
            lbtag = new Label()
            {
                Text = "点击添加",
                TextColor = Color.Gray,
                FontSize = Globe.Rem * 0.4,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                Margin = new Thickness(20, 5, 0, 0),
                VerticalOptions = LayoutOptions.Center,
            };

            btnLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest=46,
                Children = {
                    lbtag
                }
            };

            //选择客户按钮
            Layout_CustomizeCell ITEM_customePickList = new Layout_CustomizeCell("客户名称:", btnLayout, false);
            Label label = new Label()
            {
                Text = Globe.MoneyName,
                FontSize = Globe.Rem * 0.4,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            Frame frame_btn = new Frame()
            {
                Content = new StackLayout()
                {
                    Children = {
                        new StackLayout(){
                            HeightRequest=46,
                            Orientation=StackOrientation.Vertical,
                            HorizontalOptions=LayoutOptions.Center,
                            Children={
                                label
                            }
                        }
                    }
                },
                HasShadow = false,
                Padding = 0,

                OutlineColor = StyleKit.BackgroundColor,
                Margin = 0,
                WidthRequest = 46,
                BackgroundColor = StyleKit.BackgroundColor,
            };

            // Numeric keyboard only. The text is converted by Globe.MoneyFormat when saving.
            fee = new Layout_StyleNoneEntry()
            {
                Keyboard = Keyboard.Numeric,
            };
            Layout_CustomizeCell ITEM_fee = new Layout_CustomizeCell("本次运费:", fee, false);
            internalno = new Layout_StyleNoneEntry();
            Layout_CustomizeCell ITEM_internalno = new Layout_CustomizeCell("内部单号:", internalno, false);
            externalno = new Layout_StyleNoneEntry();
            Layout_CustomizeCell ITEM_externalno = new Layout_CustomizeCell("外部单号:", externalno, false);
            paytype = new Layout_StyleNonePicker("请选择");
            List<string> itemsource = new List<string>();
            // The picker items are the PayWay member names, which lets OnStockOutSave map the
            // chosen text back with Enum.Parse.
            itemsource.AddRange(Enum.GetNames(typeof(PayWay)));
            paytype.ItemsSource = itemsource;


            Layout_CustomizeCell ITEM_PayType = new Layout_CustomizeCell("支付方式:", paytype, false);

            //构造gird
            gid = new Grid()
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions =
                    {
                        new RowDefinition(){ Height=GridLength.Auto },
                        new RowDefinition(){ Height=GridLength.Auto },
                        new RowDefinition(){ Height=GridLength.Auto },
                        new RowDefinition(){ Height=GridLength.Auto },
                        new RowDefinition(){ Height=GridLength.Auto },
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition(){Width=Globe.ScreenWidth-20},
                    }
            };

            // One cell per grid row, in the same order as the five Auto rows. The single column is
            // the screen width minus 20.
            gid.Children.Add(ITEM_customePickList, 0, 0);
            gid.Children.Add(ITEM_fee, 0, 1);
            gid.Children.Add(ITEM_internalno, 0, 2);
            gid.Children.Add(ITEM_externalno, 0, 3);
            gid.Children.Add(ITEM_PayType, 0, 4);

            btnSave = new Layout_BottomButton("确 认");
            // Saving is driven only by this button's Clicked event.
            btnSave.Clicked += OnStockOutSave;

            // Tapping the back arrow pops this page. Its handler is attached below, after the scan
            // recognizer.
            TapGestureRecognizer back_TapGestureRecognizer = new TapGestureRecognizer();


            #region 跳转到客户选择界面
            TapGestureRecognizer goCustomerSelect = new TapGestureRecognizer();
            goCustomerSelect.Tapped += (sender, e) =>
            {
                // Customer choice happens on a separate page. When this page reappears,
                // OnAppearing shows the chosen name.
                Navigation.PushAsync(new CustomerSelect());
            };
            #endregion

            #region 跳转到扫描界面
            var addMore_GestureRecognizer = new TapGestureRecognizer();
            addMore_GestureRecognizer.Tapped += async (sender, e) =>
            {
                // Tapping the add area on the iOS navigation bar opens the scanner.
                await QrCode();
            };
            back_TapGestureRecognizer.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            #endregion
            back.GestureRecognizers.Add(back_TapGestureRecognizer);
            AddGoods.GestureRecognizers.Add(addMore_GestureRecognizer);

            //阴影框点击选择客户结算账户跳转到选择界面
            ITEM_customePickList.GestureRecognizers.Add(goCustomerSelect);

            // On iOS the page hides the system bar and uses a custom navigation bar. Android uses
            // the system bar, set up by SetContent.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "出库单";

                #region 适配iPhone X
                // Screens 812 points tall get a wider button with rounder corners and a 20-point
                // bottom margin.
                if (Globe.ScreenHeight == 812)
                {
                    btnSave.WidthRequest = Globe.ScreenWidth - 10;
                    btnSave.Margin = new Thickness(5, 0, 5, 20);
                    btnSave.CornerRadius = 22;
                }
                #endregion 适配iPhone X
                NavigationPage.SetHasNavigationBar(this, false);
                StackLayout content = new StackLayout()
                {
                    Children =
                        {
                            new Layout_ComplexNavigationBar(back,"商品出库",AddGoods),
                        },
                };

                View_StockOut stockOutContent = new View_StockOut(gid);
                content.Children.Add(stockOutContent);
                content.Children.Add(btnSave);
                Content = content;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removes the opening page if it is still on the stack, so Back returns past it.
            if(Navigation.NavigationStack.Contains(_page))
            {
                Navigation.RemovePage(_page);
            }

            // A name set on the shared customer object while this page was hidden is shown in
            // place of the placeholder.
            if (CYRAFEN.Normal.Globe.customerselect.Name != null)
            {
                lbtag.Text = CYRAFEN.Normal.Globe.customerselect.Name;
            }
            // The iOS content is rebuilt on every appearance: a new navigation bar and a new
            // View_StockOut wrap the same grid and button.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                StackLayout content = new StackLayout()
                {
                    Children =
                    {
                        new Layout_ComplexNavigationBar(back,"商品出库",AddGoods),
                    },
                };

                View_StockOut stockOutContent = new View_StockOut(gid);
                content.Children.Add(stockOutContent);
                content.Children.Add(btnSave);
                Content = content;
            }
            // Called after the iOS branch. It only changes anything on Android.
            SetContent();
        }

        #region 保存扫描出的商品
        public void GetInventoryByQRCode(string QRCode)
        {
            try
            {
                // A blank code returns without popping, leaving the current page on top. Text that
                // is not a Guid makes new Guid throw, which the catch handles.
                if (string.IsNullOrWhiteSpace(QRCode))
                {

                    return;
                }
                //获取扫描的线缆信息
                InventoryService_InventoryForStockOut model = InventoryService.GetQRCodeInventory(new Guid(QRCode));
                // Only new IDs are added. Scanning an ID that is already in the list changes
                // nothing, but the page still pops back to the form.
                if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
                {
                    Globe.inventoryData.Add(model);
                }
                else
                {
                    //判断是否已经添加到Globe.inventoryData
                    if (Globe.inventoryData.Where(t => t.ID == model.ID).Any())
                    {
                        //已经添加的不再重复添加，照样回到出库单
                    }
                    else
                    {
                        Globe.inventoryData.Add(model);
                    }

                }
                // Pops the top page, which is the scanner when called from QrCode, returning to
                // this form.
                Navigation.PopAsync();
            }
            catch (Exception exception)
            {
                // On failure the message is shown, logged, and then passed to Globe.Login.
                DisplayAlert("出错啦", "查询库存信息失败" + Globe.MessageFormat(exception.Message), "确定");
                Globe.LogDebugError("商品出库：查询库存出错【" + exception.Message + "】", "StockOut/GetInventoryByQRCode");
                Globe.Login(exception.Message);
                return;
            }
        }
        #endregion

        #region 保存出库单
        public void OnStockOutSave(object sender, EventArgs e)
        {
            // Saving needs at least one item in the shared list.
            if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
            {
                DisplayAlert("提示", "请选择出库商品", "确定");
                return;
            }
            foreach (var item in Globe.inventoryData)
            {
                // Validation stops at the first item whose SaleQuantity is zero. The alert names
                // that item's Goods.
                if (item.SaleQuantity == 0)
                {
                    DisplayAlert("提示", "请填写" + item.Goods + "的数量", "确定");
                    return;
                }
            }
            try
            {
                // Disabled during the save to block a second tap. It is re-enabled on both success
                // and failure.
                this.btnSave.IsEnabled = false;
                StockOutService.StockOutService_StockOutViewModel stockOutService_StockOutViewModel = new StockOutService.StockOutService_StockOutViewModel();
                // Null entry text is sent as an empty string.
                stockOutService_StockOutViewModel.InnerNO = internalno.Text == null ? "" : internalno.Text;
                stockOutService_StockOutViewModel.OutNO = externalno.Text == null ? "" : externalno.Text;
                stockOutService_StockOutViewModel.Freight = Globe.MoneyFormat(fee.Text);
                // With no selection (index -1), PayWay is left unset on the model. Otherwise the
                // chosen name is parsed back: a member whose value is 2 gives PayWay = 2.
                if (paytype.SelectedIndex != -1)
                {
                    string sPayWay = paytype.Items[paytype.SelectedIndex];
                    int iPayWay = 0;
                    if (!string.IsNullOrWhiteSpace(sPayWay))
                    {
                        iPayWay = (int)Enum.Parse(typeof(PayWay), sPayWay);
                    }
                    stockOutService_StockOutViewModel.PayWay = iPayWay;
                }
                // Every save from this page is recorded as a sale stock-out for the shared
                // selected customer.
                stockOutService_StockOutViewModel.StockOutType = (int)StockOutType.SaleOut;
                stockOutService_StockOutViewModel.CustomerID = Globe.customerselect.ID;
                // Save receives the header model together with the whole Globe.inventoryData list.
                StockOutService.Save(stockOutService_StockOutViewModel, Globe.inventoryData);
                DisplayAlert("提示", "出库成功", "确定");
                Navigation.PopAsync();
                this.btnSave.IsEnabled = true;
            }
            catch (Exception exception)
            {
                DisplayAlert("出错啦", "商品出库失败" + exception.Message, "确定");
                Globe.LogDebugError("商品出库失败：【" + exception.Message + "】", "StockOut/OnStockOutSave");
                Globe.Login(exception.Message);
                this.btnSave.IsEnabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Pushes a ZXing scanner page with a manual-search toolbar button. Each scan result is
        /// routed either to a lookup by code or to a search page.
        /// </summary>
        public async Task QrCode()
        {
            //构造条码扫描界面的Page
            ZXingScannerPage ScannerPage = new ZXingScannerPage();
            var SearchGoodsButton = new ToolbarItem()
            {
                Text = "手动搜索"
            };
            ScannerPage.ToolbarItems.Add(SearchGoodsButton);
            //扫描界面上方 "手动搜索"按钮
            SearchGoodsButton.Clicked += async (ss, ee) =>
            {
                // Manual search is pushed on the scanner page's own navigation, and the scanner
                // page is passed along.
                await ScannerPage.Navigation.PushAsync(new InventorySelect(true, "", ScannerPage));
            };


            ScannerPage.Title = "商品搜索";
            ScannerPage.OnScanResult += (result) =>
            {
                // Scanning stops on the first result so a code is handled once. The follow-up work
                // then runs on the main thread.
                ScannerPage.IsScanning = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Splits on commas. Text with no comma leaves tmp[0] equal to the whole text,
                    // so it goes to the search page with that text. For "X,5", code becomes "X"
                    // and is looked up directly.
                    var tmp = result.Text.Split(',');
                    var code = tmp[0];
                    if (code == result.Text)
                    {
                        ScannerPage.Navigation.PushAsync(new InventorySelect(true, result.Text, ScannerPage));
                    }
                    else
                    {
                        GetInventoryByQRCode(code);
                    }
                });
            };
            await Navigation.PushAsync(ScannerPage);
        }

        #region 设置界面内容
        public void SetContent()
        {
            // Counts every call, including the one made on iOS, from OnAppearing.
            count++;
            // Only Android builds the title, the toolbar button and the content here.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (count == 1)
                {
                    Title = "商品出库";
                    ToolbarItem addGoodsButton = new ToolbarItem()
                    {
                        Text = "添加"
                    };
                    //右上角扫描加号按钮
                    ToolbarItems.Add(addGoodsButton);

                    addGoodsButton.Clicked += async (sender, e) =>
                    {
                        await QrCode();
                    };

                }
                // Rebuilt on every call, wrapping the same gid and btnSave in a new View_StockOut.
                StackLayout content = new StackLayout()
                {
                    Children =
                    {
                        new View_StockOut(gid),
                        btnSave
                    },
                };
                Content = content;
            }

        }

        #endregion
    }
}
