/*
 * Lists stock-out orders from StockOutService in pages of ten, filtered by the search text and by
 * the date range in _startTime and _endTime. The range starts as the fifteen days before
 * construction. An action sheet, opened from the iOS search icon or the Android toolbar item, can
 * scan a barcode into the search bar or move the start of the range to today, this month, this
 * year or the earliest date. Appearing, searching, clearing the search box, pulling the list down
 * and choosing a range all set Count to zero, clear the list and fetch page zero, while load-more
 * appends the next page. GetOrderList swaps the scroll view and the empty-state image in grid row
 * 3.
 */
using ZALNOVEX.Trans.Trans_Layout;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using ZXing.Net.Mobile.Forms;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class OrderManage : ContentPage
    {
        string QRCode = "扫码";
        string DAY = "本日订单";
        string MONTH = "本月订单";
        string YEAR = "本年订单";
        string ALL = "全部订单";
        StackLayout orderLayout;
        Button btnLoadMore;
        ActivityIndicator _activityIndicator;
        DateTime _startTime;
        DateTime _endTime;
        /// <summary>
        /// Zero-based page index. Resets set it to 0 and each load-more click adds one.
        /// </summary>
        int Count;
        /// <summary>
        /// Latch that lets one pull-down gesture trigger only one refresh. It clears when ScrollY
        /// returns to 0.
        /// </summary>
        public bool hasscolled;
        public Image img;
        public SearchBar searchbar;
        public int index;
        public Grid gid;
        string code = "";
        public ScrollView cellwap;
        public OrderManage()
        {
            BackgroundColor = StyleKit.BackgroundColor;
            _endTime = DateTime.Now;
            // Example: a page built at noon on the 20th queries from noon on the 5th to noon on
            // the 20th. _endTime is not changed again afterwards, so later reloads still stop at
            // the construction moment.
            _startTime = DateTime.Now.AddDays(-15);
            searchbar = new SearchBar { Placeholder = "商品名称/编码/条码", HeightRequest = 42 };
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;
            var search = new Image { Source = StyleKit.Icons.Search, HorizontalOptions = LayoutOptions.End };
            var BackBtn = new Layout_BackBarButton();
            var searchlayout = new StackLayout
            {
                Children =
                {
                   search
                }
            };
            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreOrder;
            _activityIndicator = new Layout_ActivityIndicator();
            orderLayout = new StackLayout { WidthRequest = Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
            //轻扫刷新
            cellwap = new ScrollView
            {
                Padding = 0,
                Margin = 0,
                HeightRequest = Globe.ScreenHeight,
                Content = new StackLayout
                {
                    Children =
                    {
                        orderLayout,
                        btnLoadMore
                    }
                }
            };
            // ScrollY goes negative when the content is pulled past its top. Going below -80 while
            // the latch is open reloads page zero and closes the latch, so continued scrolling in
            // the same pull does not refetch.
            this.cellwap.Scrolled += (sender, e) =>
            {
                if (!this.hasscolled)
                {
                    if (this.cellwap.ScrollY < -80)
                    {
                        this.code = "";
                        this._activityIndicator.IsVisible = true;
                        this.orderLayout.Children.Clear();
                        Count = 0;
                        GetOrderList(0);
                        this._activityIndicator.IsVisible = false;
                        this.hasscolled = true;
                    }
                }
                // Returning exactly to the top re-arms the pull-to-refresh latch.
                if (this.cellwap.ScrollY == 0)
                {
                    this.hasscolled = false;
                }

            };

            // Rows are used as follows: 0 holds the iOS custom bar, 1 the search bar, 2 the
            // spinner, 3 the empty image and 4 the scroll view. GetOrderList later re-adds either
            // the image or the scroll view at row 3.
            gid = new Grid
            {
                
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.FromHex("f5f5f5"),
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },  //搜索框
                    new RowDefinition { Height = GridLength.Auto },  //ActivityIndicator
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },  //cellwap   
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                NavigationPage.SetHasNavigationBar(this, false);
                gid.Children.Add(new Layout_ComplexNavigationBar(BackBtn, "订单管理", searchlayout), 0, 0);
                gid.Children.Add(searchbar, 0, 1);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "订单管理";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var searchcell = new Layout_SearchBarForAndroid(searchbar);
                searchbar.WidthRequest = Globe.ScreenWidth;
                var toolbar = new ToolbarItem();
                toolbar.Icon = StyleKit.Icons.Search;
                ToolbarItems.Add(toolbar);
                // On Android the toolbar icon opens the same range and scan sheet that the iOS
                // search icon opens.
                toolbar.Clicked += async (sender, e) =>
                {
                    await QRCODE();
                };
                gid.Children.Add(searchcell, 0, 1);
            }
            gid.Children.Add(_activityIndicator, 0, 2);
            gid.Children.Add(img, 0, 3);
            gid.Children.Add(cellwap, 0, 4);
            var BackBtnTap = new TapGestureRecognizer();
            var titletapTap = new TapGestureRecognizer();
            BackBtnTap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            // The search icon in the iOS custom bar opens the range and scan action sheet.
            titletapTap.Tapped += async (sender, e) =>
            {
                await QRCODE();
            };
            BackBtn.GestureRecognizers.Add(BackBtnTap);
            searchlayout.GestureRecognizers.Add(titletapTap);

            Content = gid;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resetting the page index and clearing the list before the fetch stops a return visit
            // from appending duplicate rows.
            Count = 0;
            this.orderLayout.Children.Clear();
            GetOrderList(0);
            _activityIndicator.IsVisible = false;
        }
        private void LoadMoreOrder(object sender, EventArgs e)
        {
            // Incrementing first makes the first click request page 1.
            Count++;
            GetOrderList(Count);
        }
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // The first TextChanged event is skipped. Later events reload only when the text
            // becomes blank, which restores the unfiltered list.
            index++;
            if (index == 1)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                orderLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                Count = 0;
                GetOrderList(0);
                _activityIndicator.IsVisible = false;
            }
        }
        public void SearchGoods(object sender, EventArgs e)
        {
            // Restarts from page zero with the current search text and date range.
            orderLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            Count = 0;
            GetOrderList(0);
            _activityIndicator.IsVisible = false;
        }
        public void GetOrderList(int Count)
        {
            try
            {
                var text = searchbar.Text;
                if (String.IsNullOrWhiteSpace(text))
                {
                    text = "";
                }
                // Page size 10 and page index Count come last here. The empty strings and zero are
                // fixed filters, and the search text is the only free-text argument.
                List<StockOutService.StockOutService_StockOutListView> data = StockOutService.Search("", 0, text, "", "", _startTime, _endTime, 10, Count);
                if (data != null && data.Count != 0)
                {
                    // When rows arrive, the empty image leaves the grid. The scroll view is
                    // re-added at row 3 if an earlier empty result had removed it.
                    this.gid.Children.Remove(this.img);
                    this.img.IsVisible = false;
                    foreach (StockOutService.StockOutService_StockOutListView ordermanage in data)
                    {
                        this.orderLayout.Children.Add(new View_OrderManage(ordermanage));
                    }
                    // A full page of 10 shows load-more. A shorter page hides it.
                    if (data.Count == 10)
                    {
                        this.btnLoadMore.IsVisible = true;
                    }
                    else if (data.Count < 10)
                    {
                        this.btnLoadMore.IsVisible = false;
                    }
                    if (!this.gid.Children.Contains(this.cellwap))
                        this.gid.Children.Add(this.cellwap, 0, 3);
                }
                else
                {
                    this.btnLoadMore.IsVisible = false;
                    // An empty result hides load-more. If nothing is listed yet, the scroll view
                    // is removed and the image is put in row 3. Rows that are already listed stay
                    // visible.
                    if (this.orderLayout.Children == null || this.orderLayout.Children.Count == 0)
                    {
                        this.img.IsVisible = true;
                        this.gid.Children.Remove(this.cellwap);
                        if (!this.gid.Children.Contains(this.img))
                            this.gid.Children.Add(this.img, 0, 3);
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "查询订单列表失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("订单列表：获取订单列表失败【" + ex.Message + "】", "OrderManage/GetOrderlist");
                Globe.Login(ex.Message);
            }

        }
        /// <summary>
        /// Shows the action sheet and applies the choice. Each date choice moves only _startTime
        /// and reloads page zero. Cancel, or any choice that matches no option, only hides and then
        /// restores the list.
        /// </summary>
        public async System.Threading.Tasks.Task QRCODE()
        {
            var DAYData = System.DateTime.Now.Day;
            var action = "";
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the scan option is passed in the destruction slot. On Android that slot
                // is null, so all five options are plain buttons.
                action = await DisplayActionSheet(null, "取消", QRCode, DAY, MONTH, YEAR, ALL);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                action = await DisplayActionSheet(null, "取消", null, QRCode, DAY, MONTH, YEAR, ALL);
            }
            // The list is hidden and the spinner shown while the choice runs. Both are restored at
            // the end, which for a scan happens once the scanner page has been pushed, not after
            // the scan.
            this.cellwap.IsVisible = false;
            this._activityIndicator.IsVisible = true;
            if (action == QRCode)
            {
                var ScannerPage = new ZXingScannerPage { Title = "条码" };
                ScannerPage.OnScanResult += (result) =>
                {
                    // Scanning stops at the first result so the handler is not repeated. Popping
                    // the page and setting the text run on the main thread because they change the
                    // UI.
                    ScannerPage.IsScanning = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.PopAsync();
                        this.searchbar.Text = result.Text;
                        this._activityIndicator.IsVisible = true;
                    });
                };
                await Navigation.PushAsync(ScannerPage);
            }
            else if (action == DAY)
            {
                // Midnight today, built by formatting the date and parsing it back. At 15:30 on
                // the 17th this gives 00:00 on the 17th.
                _startTime = System.Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                orderLayout.Children.Clear();
                Count = 0;
                GetOrderList(0);
            }
            else if (action == MONTH)
            {
                // Start of the month: on the 17th, subtracting 16 days from today's midnight gives
                // the 1st.
                _startTime = DateTime.Now.Date.AddDays(-(DAYData - 1));
                orderLayout.Children.Clear();
                Count = 0;
                GetOrderList(0);
            }
            else if (action == YEAR)
            {
                var monthData = DateTime.Now.Month;
                // Start of the year: in month 5 on day 17, subtracting 4 months gives the 17th of
                // month 1, and subtracting 16 days gives the 1st. Month 1 has 31 days, so
                // AddMonths never clamps the day here.
                _startTime = DateTime.Now.Date.AddMonths(-(monthData - 1));
                _startTime = _startTime.AddDays(-(DAYData - 1));
                orderLayout.Children.Clear();
                Count = 0;
                GetOrderList(0);
            }
            else if (action == ALL)
            {
                // The earliest DateTime removes the lower bound, while results still end at
                // _endTime.
                _startTime = DateTime.MinValue;
                orderLayout.Children.Clear();
                Count = 0;
                GetOrderList(0);
            }
            this._activityIndicator.IsVisible = false;
            this.cellwap.IsVisible = true;
        }
    }
}
