/*
 * Shows a paged, searchable list of returned-goods rows from ReturnSIService.GetReturnList, with
 * one View_StockInT per row and an empty-state image when nothing has loaded. Every reload path
 * (page appearing, pulling down past the top, submitting a search, clearing the search text)
 * clears mainLayout, resets count to 0 and calls GetReturnList(0). The load-more button increments
 * count and appends the next page of 10. The filter text is always read from searchbar, which a
 * barcode scan can also fill. On iOS the page draws its own navigation bar with back and scan
 * actions; on Android it uses the system title and a toolbar scan item.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using Xamarin.Forms;
using ZALNOVEX.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Layout;
using System.Collections.ObjectModel;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;
using System.Linq;

namespace CYRAFEN
{
	public class StockInT : ContentPage
	{
		public static RelativeLayout lyout;
		Button btnLoadMore;
        public StackLayout mainLayout;
		public static RelativeLayout relayout;
        private string QRCODE = "扫码添加";
        private string SEARCH = "手动搜索";
        public Entry etTag;
        public ActivityIndicator _activityIndicator;
        /// <summary>
        /// Latch set after a pull-down refresh so one pull reloads only once; it is cleared when
        /// the scroll offset returns to 0.
        /// </summary>
        public bool hasscolled;
        /// <summary>
        /// Zero-based page index passed to GetReturnList; reset to 0 on every full reload and
        /// incremented by the load-more button.
        /// </summary>
        public int count;
        public ObservableCollection<ReturnSIService_ReturnList> data;
        /// <summary>
        /// Counts TextChanged events from both search inputs, so that TextChangedSearch can ignore
        /// the first one.
        /// </summary>
        public int index;
        public Image img;
        public SearchBar searchbar;
        public ScrollView cellwap;
        public Grid gid;
        Layout_StyleNoneEntry search;

        public StockInT()
        {
            BackgroundColor = StyleKit.TableViewBackgroundColor;

            searchbar = new SearchBar
            {
                Placeholder = "商品名称/编码/条码",
                HeightRequest = 42
            };
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;

            search = new Layout_StyleNoneEntry();
            search.Placeholder = "商品名称/编码/条码";
            search.PlaceholderColor = Color.LightGray;
            search.Completed += SearchGoods;
            search.TextChanged += TextChangedSearch;
            Layout_SearchBar searchBar = new Layout_SearchBar(search);


            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMode;
            _activityIndicator = new Layout_ActivityIndicator();

            var imgAdd = new Image
            {
                Source = StyleKit.Icons.QRCode,
                HorizontalOptions = LayoutOptions.End
            };
            var txtAdd = new Label
            {
                Text = "添加",
                FontSize = 0.46 * Globe.Rem,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold
            };
            var backButton = new Layout_BackBarButton();
            var _backLayout = new StackLayout
            {
                Children = { imgAdd }
            };
            mainLayout = new StackLayout()
            {
                WidthRequest = Globe.ScreenWidth,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The load-more button sits under the rows inside the scrolled content, so it appears
            // after the last loaded row.
            cellwap = new ScrollView() { Padding = new Thickness(0), Margin = new Thickness(0), 
                HeightRequest = Globe.ScreenHeight ,Content = new StackLayout { Children = { mainLayout, btnLoadMore } } };

            cellwap.Scrolled += (sender, e) =>
            {
                // ScrollY goes negative only when the content is pulled down past its top. Beyond
                // -80 the list is rebuilt from page 0. Without the hasscolled check, every
                // Scrolled event during the same pull would reload again.
                if (hasscolled == false && cellwap.ScrollY < -80)
                {
                    _activityIndicator.IsVisible = true;
                    mainLayout.Children.Clear();
                    count = 0;
                    GetReturnList(0);
                     _activityIndicator.IsVisible = false;
                    hasscolled = true;
                }
                if (cellwap.ScrollY == 0)
                {
                    hasscolled = false;
                }
            };
            // Rows: 0 is the iOS navigation bar, 1 the search bar, 2 the activity indicator, 3 the
            // empty-state image and 4 the list; GetReturnList later swaps the image and the list
            // in and out of row 3.
            gid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("f5f5f5"),
                RowDefinitions = 
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // iOS hides the system navigation bar and places a custom bar with back and scan
            // targets in row 0; Android leaves row 0 empty.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                NavigationPage.SetHasNavigationBar(this, false);
                gid.Children.Add(new Layout_ComplexNavigationBar(backButton,"退货入库", _backLayout), 0,0);
                gid.Children.Add(searchbar, 0,1);

            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "退货入库";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                Layout_SearchBarForAndroid layout_SearchBar = new Layout_SearchBarForAndroid(searchbar);
                ToolbarItem addItem = new ToolbarItem();
                addItem.Icon = StyleKit.Icons.QRCode;
                ToolbarItems.Add(addItem);
                // On Android the toolbar item is the only way to open the scanner from this page.
                addItem.Clicked += async (Sender, e) =>
                {
                    await QrCode();
                };
                gid.Children.Add(layout_SearchBar, 0, 1);
            }
            gid.Children.Add(_activityIndicator, 0, 2);
            gid.Children.Add(img, 0, 3);
            gid.Children.Add(cellwap, 0, 4);
            //添加事件

            TapGestureRecognizer backClick = new TapGestureRecognizer();
            TapGestureRecognizer addClick = new TapGestureRecognizer();
            backClick.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            // txtAdd is recoloured for 100 ms before the scanner page is pushed.
            addClick.Tapped += async (sender, e) =>
            {
                txtAdd.TextColor = StyleKit.BackgroundColor;
                await Task.Delay(100);
                txtAdd.TextColor = Color.White;
                await QrCode();
            };
            backButton.GestureRecognizers.Add(backClick);
            _backLayout.GestureRecognizers.Add(addClick);

            this.Content = gid;
        }

        /// <summary>
        /// Rebuilds the list from page 0 each time the page becomes visible, including when
        /// returning from a pushed page such as the scanner.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _activityIndicator.IsVisible = true;
            count = 0;
            mainLayout.Children.Clear();
            GetReturnList(0);
            _activityIndicator.IsVisible = false;
        }
        public void OnLoadMode(object sender, EventArgs e)
        {
            // Appends the next page below the rows already shown; mainLayout is not cleared here.
            count++;
            GetReturnList(count);
        }
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // The first text change is skipped; later changes reload only when the search text
            // becomes blank.
            index++;
            if (index == 1)
            {
                return;
            }
            // Typed text does not filter by itself; only clearing the box reloads, which restores
            // the unfiltered list.
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                 mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetReturnList(0);
                _activityIndicator.IsVisible = false;
            }
        }
        /// <summary>
        /// Handles both the search bar's search button and the entry's Completed event, restarting
        /// paging at 0 with the current searchbar text.
        /// </summary>
        public void SearchGoods(object sender,EventArgs e)
        {
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetReturnList(0);
            _activityIndicator.IsVisible = false;
        }
        //获取列表信息
        public void GetReturnList(int Count)
        {
                // The search text is read at call time, so every page of one listing uses whatever
                // is in the box when that page loads.
                var text = searchbar.Text;
                if(string.IsNullOrWhiteSpace(text))
                {
                    text = "";
                }
                try
                {
                    // Count is the page index and 10 the page size; the other filter arguments are
                    // fixed.
                    var list = ReturnSIService.GetReturnList("",text, null,null, Count, 10);

                    if (list != null && list.Count != 0)
                    {
                        gid.Children.Remove(img);
                        img.IsVisible = false;
                        foreach (var item in list)
                        {
                            mainLayout.Children.Add(new View_StockInT(item,this));
                        }
                        // A full page of 10 may have more rows behind it, so load-more stays
                        // visible. For example, 23 matching rows give pages of 10, 10 and 3, and
                        // the button hides after the third page.
                        if (list.Count == 10)
                        {
                            btnLoadMore.IsVisible = true;
                        }
                        else if (list.Count < 10)
                        {
                            btnLoadMore.IsVisible = false;
                        }
                        // The list goes back into row 3, the slot the empty-state image vacated.
                        if (!gid.Children.Contains(cellwap))
                            gid.Children.Add(cellwap, 0, 3);

                    }
                    else
                    {
                        
                        btnLoadMore.IsVisible = false;
                        // The empty image appears only when nothing is loaded at all; an empty
                        // later page keeps the rows already shown and just hides load-more.
                        if(mainLayout.Children == null || mainLayout.Children.Count == 0)
                        {
                            img.IsVisible = true;
                            gid.Children.Remove(cellwap);
                            if (!gid.Children.Contains(img))
                                gid.Children.Add(img, 0, 3);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure, rows added before the exception stay in place; the message is
                    // shown, logged and passed to Globe.Login.
                    DisplayAlert("出错啦", "获取信息失败" + Globe.MessageFormat(ex.Message), "确定");
                    Globe.LogDebugError("获取退货入库列表：获取列表信息失败【" + ex.Message + "】", "StockInT/GetReturnList");
                    Globe.Login(ex.Message);
                }
   
        }
        //扫码
        public async Task QrCode()
        {
            // Pushes a scanner page and feeds the first result into the search bar.
            var ScannerPage = new ZXingScannerPage();
            ScannerPage.Title = "条码";
            ScannerPage.OnScanResult += (result) =>
            {
                // Scanning is stopped at once so that further results do not fire more pops.
                ScannerPage.IsScanning = false;
                // The pop and the text change touch navigation and views, so they are marshalled
                // to the main thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    // Setting the text fires TextChangedSearch, which reloads only for blank text;
                    // the scanned value filters the next load, such as a search press.
                    searchbar.Text = result.Text;
                });
            };
            await Navigation.PushAsync(ScannerPage);
        }
    }
}
