/*
 * Shows a searchable, paged list of customers that the user can pick from, and lets them open the
 * add-customer page. The constructor builds a different header for iOS and Android. Every load
 * path clears `mainLayout` when a fresh list is needed, resets `count`, and calls `GetCustomer`.
 * `GetCustomer` appends one `View_CustomerSelect` row per result and decides whether the load-more
 * button or the empty image shows. The `count` field holds the last page requested, so a load-more
 * click fetches the next page after it.
 */
using ZALNOVEX.Trans.Trans_Layout;
using System;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;

namespace CYRAFEN
{
    /// <summary>
    /// 客户选择控件
    /// </summary>
    public class CustomerSelect : ContentPage
    {
        private StackLayout mainLayout;
        private Button btnLoadMore;
        private ActivityIndicator _activityIndicator;
        public int count = 0;
        public Image img;
        public SearchBar searchbar;
        public int index = 0;
        /// <summary>
        /// Builds the whole page once. The list itself is not filled here, because `OnAppearing`
        /// loads page 0 every time the page is shown.
        /// </summary>
        public CustomerSelect()
        {
            this.BackgroundColor = StyleKit.BackgroundColor;
            this.searchbar = new SearchBar()
            {
                Placeholder = "客户名称",
                HeightRequest = 42,
            };
            // Pressing search reloads the list with the typed filter. Editing the text only
            // reloads once the box has been cleared.
            searchbar.SearchButtonPressed += SearchCustomer;
            searchbar.TextChanged += SearchCustomerChange;
            Image Add = new Image()
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                HeightRequest = 18,
                WidthRequest = 18,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.End,
            };
            Layout_BackBarButton layout_BackBarButton = new Layout_BackBarButton();
            StackLayout stackLayout1 = new StackLayout();
            stackLayout1.Children.Add(Add);
            // The empty-result image sits above the scroll view. `GetCustomer` shows it only while
            // `mainLayout` has no rows.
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
                // 确定ScrollView的大小
                HeightRequest = Globe.ScreenHeight,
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
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(new Layout_ComplexNavigationBar(layout_BackBarButton, "客户列表", stackLayout1), 0, 0);
            grid.Children.Add(searchbar, 0, 1);
            StackLayout stackLayout4 = new StackLayout
            {
                // 必须为0，不然会影响刷新时出库列表占满全屏问题
                Padding = 0,
                // 必须为0，否则滚动框无法下滚
                Margin = 0
            };
            // iOS hides the system navigation bar and uses the custom bar in `grid`, with a back
            // button and an add icon. Android keeps the system bar, adds a "新增" toolbar item and
            // wraps the search bar instead. Either way the add action pushes a new `CustomerAdd`
            // page.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                stackLayout4.Children.Add(grid); //头部返回按钮和标题
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "客户列表";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var view = new Layout_SearchBarForAndroid(searchbar);
                var ss = new ToolbarItem
                {
                    Text = "新增",
                };
                this.ToolbarItems.Add(ss);
                ss.Clicked += (sender, e) =>
                {
                    this.Navigation.PushAsync(new CustomerAdd(new CustomerService_Customer(),"新增"));
                };
                stackLayout4.Children.Add(view); //搜索框
            }
            stackLayout4.Children.Add(_activityIndicator);
            stackLayout4.Children.Add(img);
            stackLayout4.Children.Add(scrollView); //列表

            // These taps only matter on iOS, because `layout_BackBarButton` and `stackLayout1` are
            // placed only in the iOS header grid.
            var backTap = new TapGestureRecognizer();
            var addTap = new TapGestureRecognizer();
            backTap.Tapped += (sender, e) =>
            {
                this.Navigation.PopAsync();
            };
            addTap.Tapped += (sender, e) =>
            {
                this.Navigation.PushAsync(new CustomerAdd(new CustomerService_Customer(),"新增"));
            };
            layout_BackBarButton.GestureRecognizers.Add(backTap);
            stackLayout1.GestureRecognizers.Add(addTap);

            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(stackLayout4);
            this.Content = stackLayout;
        }
        /// <summary>
        /// `index` starts at 0, so the first text-changed event is ignored by the early return.
        /// After that, only a change that leaves the box blank reloads page 0 unfiltered. Non-blank
        /// edits wait for the search button.
        /// </summary>
        private void SearchCustomerChange(object sender, TextChangedEventArgs e)
        {
            index++;
            if (index == 1) return;
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                this.mainLayout.Children.Clear();
                this._activityIndicator.IsVisible = true;
                count = 0;
                GetCustomer(0);
                this._activityIndicator.IsVisible = false;
            }
        }
        /// <summary>
        /// Moves to the next page and appends its rows below the existing ones without clearing.
        /// For example, `count` 0 becomes 1 and page 1 is requested.
        /// </summary>
        private void OnLoadMore(object sender, EventArgs e)
        {
            count++;
            GetCustomer(count);
        }
        /// <summary>
        /// Runs on every appearance, including a return from `CustomerAdd`, so the list is rebuilt
        /// from page 0 each time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            count = 0;
            mainLayout.Children.Clear();
            GetCustomer(count);
            this._activityIndicator.IsVisible = false;
        }
        /// <summary>
        /// 搜索客户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SearchCustomer(object sender, EventArgs e)
        {
            // Clears old rows first, because `GetCustomer` only appends.
            this.mainLayout.Children.Clear();
            this._activityIndicator.IsVisible = true;
            count = 0;
            GetCustomer(0);
            this._activityIndicator.IsVisible = false;
        }
        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="Count">第几页</param>
        public void GetCustomer(int Count)
        {
            var text = searchbar.Text;
            // A null or blank search text is sent as an empty string, which searches with no name
            // filter.
            if (string.IsNullOrWhiteSpace(text)) text = "";
            try
            {
                // Requests page `Count` with a page size of 10. The size checks below rely on that
                // 10.
                var orderList = CustomerService.Search(text, 10, Count);
                if (orderList != null && orderList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var c in orderList)
                    {
                        mainLayout.Children.Add(new View_CustomerSelect(c));
                    }
                    // A full page of 10 may have more behind it, so load-more is shown. For 23
                    // customers, pages 0 and 1 return 10 each and keep the button visible. Page 2
                    // returns 3 and hides it.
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
                    // An empty page hides load-more. The empty image appears only when no earlier
                    // page added rows, so an empty later page keeps the rows already listed.
                    this.btnLoadMore.IsVisible = false;
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service call, shows an alert, writes a debug
                // log and passes the message to `Globe.Login`.
                DisplayAlert("出错啦", "获取客户列表失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("获取客户列表：商品出库时选择的客户列表信息加载失败【" + ex.Message + "】", "CustomerSelect/GetCustomer");
                Globe.Login(ex.Message);
            }
        }
    }
}
