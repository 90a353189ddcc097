/*
 * Builds a list page of batch records with search and load more, ten records at a time, each shown
 * as a View_SupplierAndCost row. GetBatchs is the only call to BatchManageService. Appearing, the
 * search button and clearing the search text all empty orderLayout and set count to 0 before
 * calling it. Load more raises count and appends. The layout is one five-row grid whose first two
 * rows differ by platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using CYRAFEN.Trans;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Views;

namespace CYRAFEN.Views.SupplierAndCost
{
    public class SupplierAndCostManage : ContentPage
    {
        private StackLayout orderLayout;//承载批次信息
        private Button btnLoadMore;//加载更多按钮（即查询接口）
        private ActivityIndicator _activityIndicator; //查询进度条
        /// <summary>
        /// Number of load-more presses since the last reset. It is passed to GetBatchs and on to
        /// the service.
        /// </summary>
        public int count;//加载更多count次数
        public Image img;//暂无数据页面图片
        public SearchBar searchbar;//搜索栏
        /// <summary>
        /// Counts every TextChanged event and is never reset, so only the first event is skipped.
        /// </summary>
        public int index;//搜索栏index次数

        public SupplierAndCostManage()
        {
            this.BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor;

            searchbar = new SearchBar { Placeholder = "商品名称/编码/条码", HeightRequest = 42 };
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;

            //搜索图片
            var imgGridSearch = new Image { Source = StyleKit.Icons.Search, HorizontalOptions = LayoutOptions.End };

            var giveUpOrder = new Layout_BackBarButton();

            // Holds the search icon and has a tap recognizer attached, but this layout is never
            // added to the page.
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(imgGridSearch);

            img = new Trans.Trans_Layout.Layout_NothingImage();
            // Its visibility is set only by GetBatchs, depending on whether a full page came back.
            btnLoadMore = new Trans.Trans_Layout.Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Trans.Trans_Layout.Layout_ActivityIndicator();
            orderLayout = new StackLayout { WidthRequest = CYRAFEN.Normal.Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
            ScrollView scrollView = new ScrollView { Padding = 0, Margin = 0, HeightRequest = Normal.Globe.ScreenHeight, Content = new StackLayout { Children = { orderLayout, btnLoadMore } } };
            // Rows hold, in order: navigation bar, search bar, loading indicator, no-data image
            // and the scrollable list.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("f5f5f5"),
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width=GridLength.Auto },
                    }
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Row 0 is filled only on iOS. On Android it stays empty and, with Auto height,
                // takes no space.
                grid.Children.Add(new Layout_ComplexNavigationBar(giveUpOrder, "列表", new StackLayout()), 0, 0);
                grid.Children.Add(searchbar, 0, 1);
                // The list is made shorter than the screen to leave room for the rows above it:
                // 100 less on iOS, 120 less on Android.
                scrollView.HeightRequest = (Normal.Globe.ScreenHeight - 100);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "列表";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                // The styled search bar is wrapped, and the wrapper, not the search bar itself, is
                // placed in row 1.
                var searchBar = new ZALNOVEX.Trans.Trans_Layout.Layout_SearchBarForAndroid(searchbar);
                scrollView.HeightRequest = (Normal.Globe.ScreenHeight - 120);
                grid.Children.Add(searchBar, 0, 1);
            }

            grid.Children.Add(_activityIndicator, 0, 2);
            grid.Children.Add(img, 0, 3);
            grid.Children.Add(scrollView, 0, 4);
            var giveUpOrderTapGestureRecognizer = new TapGestureRecognizer();
            var stackLayoutTapGestureRecognizer = new TapGestureRecognizer();
            // Pops this page when the back button is tapped, which is only reachable on iOS.
            giveUpOrderTapGestureRecognizer.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            giveUpOrder.GestureRecognizers.Add(giveUpOrderTapGestureRecognizer);
            stackLayout.GestureRecognizers.Add(stackLayoutTapGestureRecognizer);

            Content = new StackLayout { Children = { grid } };
        }

        /** 进入页面时查询批次信息*/
        protected override void OnAppearing()
        {
            base.OnAppearing();
            //先清空订单列表
            orderLayout.Children.Clear();
            // Resets paging so each appearance starts again from the first batch, keeping any text
            // still in the search bar.
            count = 0;
            GetBatchs(count);
            _activityIndicator.IsVisible = false;
        }

        /** 加载更多执行事件 */
        public void OnLoadMore(object sender, EventArgs e)
        {
            //加载更多计数
            count = count + 1;
            // Raised before the call, so the first press after load requests 1. Results are
            // appended to the rows already shown.
            GetBatchs(count);
        }
        /** 输入框改变事件*/
        void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            index ++;
            if(index==1)//页面加载时本身默认调用一次，所以需要直接跳过
            {
                return;
            }
            // Only an empty or whitespace box triggers a reload, bringing back the unfiltered
            // list. Other edits wait for the search button.
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                orderLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetBatchs(0);
                _activityIndicator.IsVisible = false;
            }
        }

        /**  搜索框按enter事件*/
        public void SearchGoods(object sender, EventArgs e)
        {
            // Cleared first because GetBatchs only appends rows.
            orderLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetBatchs(0);
            _activityIndicator.IsVisible = false;
        }

        /**  获取批次信息方法*/
        public void GetBatchs(int Count)
        {
            try
            {
                var text = searchbar.Text;
                if (string.IsNullOrWhiteSpace(text))
                    text = "";
                // Here count is passed before the page size of 10. Empty or whitespace text is
                // sent as an empty string.
                List<BatchManageService_Batch> lsBatchs = BatchManageService.GetBatchs(text, Count, 10);
                if (lsBatchs == null || lsBatchs.Count == 0)
                {
                    btnLoadMore.IsVisible = false;
                    // No rows returned while rows are already shown means the end was reached.
                    // Only the button hides.
                    if (orderLayout.Children == null || orderLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }
                else
                {
                    img.IsVisible = false;
                    foreach (BatchManageService_Batch Batch in lsBatchs)
                    {
                        orderLayout.Children.Add(new View_SupplierAndCost(Batch));
                    }
                    // Exactly 10 rows keeps load more visible. Any fewer, for example 4, means the
                    // last page, so it hides.
                    if (lsBatchs.Count == 10)
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (lsBatchs.Count < 10)
                    {
                        btnLoadMore.IsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Shows an alert, logs the error under this method's tag and passes the message to
                // Globe.Login. Rows already loaded stay on screen.
                DisplayAlert("出错啦", "查询信息失败" + Globe.MessageFormat(e.Message), "确定");
                Globe.LogDebugError("承运商和成本管理：获取信息失败【" + e.Message + "】", "SupplierAndCostManage／GetBatchs");
                Globe.Login(e.Message);
            }
        }
    }
}
