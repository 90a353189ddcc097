/*
 * Shows a searchable, paged inventory list used when picking goods for a stock-out. It can also
 * open a barcode/QR scanner that either searches by the scanned text or adds one item directly.
 * Selected items are kept in the shared `Globe.inventoryData` list. The confirm button and the
 * scanner use that list to open or return to `StockOutNew`. The search filter lives in `_code`,
 * and `count` tracks the page last loaded. `GetInventory` appends rows, toggles load-more and the
 * empty image, and on iOS closes the loading popup that the constructor opened. When `_isChecked`
 * is set, the page removes `_page` from the navigation stack each time it appears, which lets the
 * scanner page drop out of the stack after launching it.
 */
using ZALNOVEX.Trans.Trans_Layout;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;

namespace CYRAFEN
{
    /// <summary>
    /// 库存选择控件
    /// </summary>
    public class InventorySelect : ContentPage
    {
        private StackLayout mainLayout;
        private Button btnLoadMore;
        private ActivityIndicator _activityIndicator;
        public int count = 0;
        public Image CheckedAll;
        public bool _isChecked;
        public Image img;
        public string _code;
        public SearchBar searchbar;
        public Button btnOk;
        public Page _page;
        /// <summary>
        /// Starts at 1, unlike `CustomerSelect`. After the increment in `GoodsTextChanged` it is at
        /// least 2, so every text change there goes on to the blank-text check.
        /// </summary>
        public int index = 1;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="IsChecked">是否显示商品选中状态标识</param>
        /// <param name="code">二维码参数</param>
        /// <param name="page">当前控件</param>
        public InventorySelect(bool IsChecked, string code, Page page)
        {
            // On iOS a shared loading popup is pushed before any data loads. `GetInventory`
            // removes it after each load attempt, whether it succeeds or fails.
            if(Device.RuntimePlatform == Device.iOS)
            {
                Navigation.PushPopupAsync(Globe.loadingPage);
            }
            // `page` is the page to pull off the navigation stack on appearance (see
            // `OnAppearing`). `code` is the initial search filter, for example a scanned value.
            _page = page;
            _isChecked = IsChecked;
            _code = code;
            this.BackgroundColor = StyleKit.BackgroundColor;
            this.searchbar = new SearchBar()
            {
                Placeholder = "商品名称/编码/条码",
                HeightRequest = 42,
            };
            searchbar.SearchButtonPressed += SearchGoods;
            searchbar.TextChanged += GoodsTextChanged;
            btnOk = new Layout_BottomButton("确 认");
            // With nothing selected in `Globe.inventoryData` it only alerts. When no `StockOutNew`
            // is recorded in `Globe.stockoutNew`, it opens one with this page as its argument.
            // Otherwise it pops back to the previous page.
            btnOk.Clicked += (sender, e) =>
            {
                if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
                {
                    DisplayAlert("提示", "请先选择要出库的商品", "确定");
                }
                else if (Globe.stockoutNew == null)
                {
                    Navigation.PushAsync(new StockOutNew(this));
                }
                else
                {
                    this.Navigation.PopAsync();
                }
            };
            
            Image search = new Image();
            search.Source = StyleKit.Icons.Search;
            search.Margin = new Thickness(0, 0, 5, 0);
            this.CheckedAll = new Image()
            {
                Source = StyleKit.Icons.Checked_All,
                WidthRequest = 20,
                HeightRequest = 20,
            };
            Layout_BackBarButton layout_BackBarButton = new Layout_BackBarButton();
            var stackLayout2 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            // Only a picker page (`IsChecked` true) gets the select-all image and, further down,
            // the confirm button. `CheckedAll` is still handed to every row in either case.
            if (IsChecked)
            {
                stackLayout2.Children.Add(CheckedAll);
            }
            StackLayout stackLayout1 = new StackLayout
            {
                Children = {
                    new ContentView{
                        HorizontalOptions = LayoutOptions.End,
                        Content = new Label{
                            Text = "扫码",
                            TextColor = Color.White,
                            FontSize = 0.46*Globe.Rem
                        },
                    },
                }
            };
            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Layout_ActivityIndicator();

            this.mainLayout = new StackLayout()
            {
                WidthRequest = Globe.ScreenWidth,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            ScrollView scrollView = new ScrollView
            {
                // 必须为0，不然会影响刷新时出库列表占满全屏问题
                Padding = 0,
                // 必须为0，否则滚动框无法下滚
                Margin = 0,
                Content = new StackLayout()
                {
                    Children =
                    {
                    this.mainLayout,
                    this.btnLoadMore,
                    }
                }
            };
            Grid grid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            if (Device.RuntimePlatform == Device.iOS)
            {
                // The scroll area height is the screen height minus the space kept for the header
                // and the bottom button: 158 normally, or 205 in the branch below.
                this.Title = "返回";
                scrollView.HeightRequest = Globe.ScreenHeight - 158;
                // At a screen height of exactly 812, the confirm button gets side and bottom
                // margins and rounded corners, and the scroll area shrinks further.
                if(Globe.ScreenHeight == 812)
                {
                    btnOk.WidthRequest = Globe.ScreenWidth - 10;
                    btnOk.Margin = new Thickness(5, 0, 5, 20);
                    btnOk.CornerRadius = 22;
                    scrollView.HeightRequest = Globe.ScreenHeight - 205;
                }
                NavigationPage.SetHasNavigationBar(this, false);
                grid.Children.Add(new Layout_ComplexNavigationBar(layout_BackBarButton, "库存明细", stackLayout1), 0, 0);
                grid.Children.Add(searchbar, 0, 1);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "库存明细";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var view = new Layout_SearchBarForAndroid(searchbar);
                scrollView.HeightRequest = Globe.ScreenHeight - 180;
                var ss = new ToolbarItem
                {
                    Text = "扫码",
                };
                this.ToolbarItems.Add(ss);
                // On Android the scanner is opened from this toolbar item. On iOS it is opened by
                // tapping the "扫码" label in the custom header.
                ss.Clicked += async (sender,e) =>
                {
                    await QrCode();
                };
                grid.Children.Add(view, 0, 1);
            }
            // Both platforms place the empty image and the list in rows 3 and 4. Only the header
            // rows differ between them.
            grid.Children.Add(img, 0, 3);
            grid.Children.Add(scrollView, 0, 4);

            var backTap = new TapGestureRecognizer();
            var scanTap = new TapGestureRecognizer();
            var img1 = new TapGestureRecognizer();
            backTap.Tapped += (sender, e) =>
            {
                this.Navigation.PopAsync();
            };
            // Attached to `stackLayout1`, which appears only in the iOS header, so this tap starts
            // the scanner on iOS.
            scanTap.Tapped += async (sender, e) =>
            {
                await QrCode();
            };
            img1.Tapped += (sender, e) =>
            {
            };
            layout_BackBarButton.GestureRecognizers.Add(backTap);
            stackLayout1.GestureRecognizers.Add(scanTap);

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(grid);
            // The confirm button sits below the grid and is added only for picker pages.
            if (IsChecked)
            {
                stackLayout.Children.Add(this.btnOk);
            }
            this.Content = stackLayout;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When this page was opened from the scanner, `_page` is the scanner page. Removing it
            // means going back skips the scanner. The check on `Contains` avoids removing a page
            // that is already gone.
            if (_isChecked && this.Navigation.NavigationStack.Contains(_page))
            {
                this.Navigation.RemovePage(_page);
            }
            count = 0;
            mainLayout.Children.Clear();
            GetInventory(count);
            this._activityIndicator.IsVisible = false;
        }
        /// <summary>
        /// Appends the next page without clearing the current rows.
        /// </summary>
        public void OnLoadMore(object sender, EventArgs e)
        {
            count++;
            GetInventory(count);
        }
        /// <summary>
        /// 商品搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchGoods(object sender, EventArgs e)
        {
            // The typed text becomes the new `_code` filter, and the list restarts at page 0.
            this.mainLayout.Children.Clear();
            this._code = searchbar.Text;
            count = 0;
            GetInventory(0);
        }
        /// <summary>
        /// 搜索框监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoodsTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a change that leaves the box blank reloads. It also resets `_code`, so a filter
            // set from a scan or an earlier search is dropped as well.
            index++;
            if (index == 1) return;
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                _code = "";
                this.mainLayout.Children.Clear();
                this._activityIndicator.IsVisible = true;
                count = 0;
                GetInventory(0);
                this._activityIndicator.IsVisible = false;
            }
        }
        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="Count">第几页</param>
        public void GetInventory(int Count)
        {
            // A null or blank filter is normalised to an empty string before it is passed to the
            // service.
            if (string.IsNullOrWhiteSpace(_code)) _code = "";
            try
            {
                // Requests page `Count` filtered by `_code`. The checks below treat 10 as the page
                // size: exactly 10 rows keeps load-more visible, and fewer hides it.
                var orderList = InventoryService.GetInventory(_code,null,null,Count,10);
                if (orderList != null && orderList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var c in orderList)
                    {
                        // Each row receives the shared `CheckedAll` image and the picker flag,
                        // which decides whether the row shows a selection state.
                        mainLayout.Children.Add(new View_InventorySelect(c,CheckedAll, _isChecked));
                    }
                    if (orderList.Count == 10)
                    {
                        this.btnLoadMore.IsVisible = true;
                    }
                    else if (orderList.Count < 10)
                    {
                        this.btnLoadMore.IsVisible = false;
                    }
                }
                else
                {
                    // An empty result hides load-more. The empty image shows only when no earlier
                    // page has already added rows.
                    this.btnLoadMore.IsVisible = false;
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors alert the user, write a debug log and pass the message to `Globe.Login`.
                // The iOS popup removal below still runs afterwards.
                DisplayAlert("出错啦", "查询库存信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("获取库存列表：商品出库时选择的库存列表信息加载失败【" + ex.Message + "】","InventorySelect/GetInventory");
                Globe.Login(ex.Message);
            }
            // Matches the push in the constructor. Because this runs on every load, later loads
            // also try to remove the popup.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Navigation.RemovePopupPageAsync(Globe.loadingPage);
            }
        }
        /// <summary>
        /// 二维码扫码调用
        /// </summary>
        public async Task QrCode()
        {
            // Pushes a ZXing scanner page and then removes this page from the stack, so the
            // scanner takes this page's place.
            var qrCodeScanningPage = new ZXingScannerPage();
            ToolbarItem toolbarItem = new ToolbarItem
            {
                Text = "手动搜索",
            };
            qrCodeScanningPage.ToolbarItems.Add(toolbarItem);
            // The "手动搜索" toolbar item opens an unfiltered picker page and passes the scanner page
            // to it so that it gets removed there.
            toolbarItem.Clicked += async (ss, ee) =>
            {
                await qrCodeScanningPage.Navigation.PushAsync(new InventorySelect(true, "", qrCodeScanningPage));
            };
            qrCodeScanningPage.Title = "商品搜索";
            qrCodeScanningPage.OnScanResult += (result) =>
            {
                // Scanning is stopped before any handling, so one code produces one navigation.
                qrCodeScanningPage.IsScanning = false;
                // The scan result arrives from the scanner, so all page and navigation work is
                // moved onto the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only the part before the first comma is used. For "ABC123" the split returns
                    // the whole text, so it is treated as a search filter. For "<guid>,x" the
                    // first part is treated as an inventory ID.
                    var value = result.Text.Split(',')[0];
                    if (value == result.Text)
                    {
                        // Opens a picker filtered by the scanned text. The scanner page is passed
                        // in so that it is removed when that picker appears.
                        qrCodeScanningPage.Navigation.PushAsync(new InventorySelect(true, result.Text, qrCodeScanningPage));
                    }
                    else
                    {
                        try
                        {
                            // If the first part is not a valid GUID, `new Guid` throws a
                            // `FormatException`, which the catch below reports.
                            var model = InventoryService.GetQRCodeInventory(new Guid(value));
                            //检验是否存在
                            if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
                            {
                                // Creates the shared selection list if it does not exist yet, then
                                // adds the scanned item.
                                Globe.inventoryData = Globe.inventoryData ?? new List<InventoryService_InventoryForStockOut>();
                                Globe.inventoryData.Add(model);
                            }
                            else
                            {
                                // An item is added only if no entry with the same `ID` is already
                                // selected, so scanning the same code twice keeps one entry.
                                if (!Globe.inventoryData.Where(t => t.ID == model.ID).Any())
                                {
                                    Globe.inventoryData.Add(model);
                                }
                            }
                            // After a comma-separated scan, it goes straight to `StockOutNew` with
                            // this page as its argument, skipping the list.
                            this.Navigation.PushAsync(new StockOutNew(this));
                        }
                        catch (Exception ex)
                        {
                            DisplayAlert("出错啦", "获取商品信息失败" + Globe.MessageFormat(ex.Message), "确定");
                            Globe.LogDebugError("获取库存列表：商品出库时二维码扫描查询库存出错【" + ex.Message + "】", "InventorySelect/GetInventory");
                        }
                    }
                });
            };
            // Opens the scanner first, so that this page can then be removed from the scanner's
            // navigation stack below.
            await this.Navigation.PushAsync(qrCodeScanningPage);
            var view = qrCodeScanningPage.Navigation.NavigationStack;
            // Once this page is removed, going back from the scanner skips the page that launched
            // it.
            qrCodeScanningPage.Navigation.RemovePage(this);
        }
    }
}
