/*
 * Builds a page that lists suppliers twelve at a time, with search, load more and a way to open
 * the add-supplier page. GetSupplier is the only call to the service. Every full reload
 * (appearing, the search button, clearing the search text) empties mainLayout and sets count to 0
 * before calling it. Load more raises count and appends. Because GetSupplier only appends rows and
 * sets the visibility of btnLoadMore and img, each reload must clear mainLayout first. The
 * constructor wires navigation differently on iOS and Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Views;
using Xamarin.Forms;

namespace CYRAFEN.Views.SupplierAndCost
{
    public class SelectSupplier : ContentPage
    {
        public SearchBar searchbar; //搜索栏
        public StackLayout mainLayout;//供应商列表
        public Button btnLoadMore; //加载更多按钮

        /// <summary>
        /// Number of load-more presses since the last reset. It is passed to SupplierService.Search
        /// as the third argument after the page size of 12.
        /// </summary>
        public int count;//加载更多count次数
        /// <summary>
        /// Counts every TextChanged event for the whole life of the page and is never reset, so
        /// only the very first event is ignored.
        /// </summary>
        public int index;//搜索栏index次数
        /// <summary>
        /// Made visible only when a query returns nothing and mainLayout holds no rows.
        /// </summary>
        public Image img;//暂无数据页面图片
        private ActivityIndicator _activityIndicator;
        public SelectSupplier()
        {
            this.BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor;
            this.searchbar = new SearchBar() { Placeholder = "供应商名称／编号", HeightRequest = 42 };
            this.searchbar.SearchButtonPressed += SearchSupplier;//搜索栏事件
            this.searchbar.TextChanged += this.TextChangedSearch;//輸入栏改变事件

            // Plus icon placed in stackLayout. That layout goes into the navigation bar and later
            // gets the tap that opens the add page.
            var newCustomer = new Image { Source = StyleKit.Icons.NavigationBar_Add, HorizontalOptions = LayoutOptions.End, HeightRequest = 18, WidthRequest = 18 };
            // Back button that receives the pop-navigation tap below.
            var giveUpOrder = new Layout_BackBarButton();

            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(newCustomer);
            this.img = new Trans.Trans_Layout.Layout_NothingImage();
            this.btnLoadMore = new Button
            {
                Text = "加载更多...",
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                TextColor = StyleKit.ButtonBackgroudColor,
                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
                FontSize = 0.4 * Globe.Rem,
            };
            this.btnLoadMore.Clicked += this.OnLoadMore;

            this._activityIndicator = new ActivityIndicator
            {
                Color = Color.Red,
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsRunning = true,
            };
            // Holds one View_SelectSupplier per supplier. It shares the scroll view with
            // btnLoadMore so the button always sits under the last row.
            this.mainLayout = new StackLayout { WidthRequest = CYRAFEN.Normal.Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
            ScrollView scrollView = new ScrollView
            {
                Padding = 0,
                Margin = 0,
                HeightRequest = Normal.Globe.ScreenHeight,
                Content = new StackLayout
                {
                    Children = {
                                this.mainLayout,
                                this.btnLoadMore
                                }
                }
            };
            //供應商主页面
            StackLayout screen = new StackLayout { Padding = 0, Margin = 0 };

            //供应商布局
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                },
            };
            // Row 0 holds the custom navigation bar with the back button, the title and the add
            // icon. Row 1 holds the search bar.
            grid.Children.Add(new Layout_ComplexNavigationBar(giveUpOrder, "供应商列表", stackLayout));
            grid.Children.Add(searchbar, 0, 1);

            //新增供应商－TAP事件
            var newCustomerTapGestureRecognizer = new TapGestureRecognizer();

            //添加TAP到具体的页面
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only this branch adds the grid to the page, so the custom back and add taps can
                // only be used on iOS.
                NavigationPage.SetHasNavigationBar(this, false);
                screen.Children.Add(grid);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android uses the system navigation bar title and a toolbar item, which opens the
                // same add page as the iOS plus icon.
                this.Title = "供应商列表";
                var toolbarItem = new ToolbarItem();
                toolbarItem.Text = "新增";
                this.ToolbarItems.Add(toolbarItem);
                toolbarItem.Clicked += (sender, e) =>
                {
                    Navigation.PushAsync(new SupplierAdd(new SupplierService_Supplier(), "新增"));
                };
                // The search bar is added directly here because on Android the grid holding it is
                // never shown.
                screen.Children.Add(this.searchbar);
            }
            //页面加载
            screen.Children.Add(this._activityIndicator);
            // From top to bottom the page shows the loading indicator, the no-data image and the
            // scrollable list.
            screen.Children.Add(img);
            //页面内容
            screen.Children.Add(scrollView);
            //事件解发
            var imgGridBarTapGestureRecognizer = new TapGestureRecognizer();
            // Returns to the previous page when the back button is tapped.
            imgGridBarTapGestureRecognizer.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            // Opens SupplierAdd for a new, empty supplier. When that page is popped, OnAppearing
            // runs again and rebuilds the list.
            newCustomerTapGestureRecognizer.Tapped += (sender, e) =>
            {
                Navigation.PushAsync(new SupplierAdd(new SupplierService_Supplier(), "新增"));
            };

            giveUpOrder.GestureRecognizers.Add(imgGridBarTapGestureRecognizer);
            stackLayout.GestureRecognizers.Add(newCustomerTapGestureRecognizer);
            this.Content = screen;

        }

        /**  加载更多*/
        private void OnLoadMore(object sender, EventArgs e)
        {
            // Raised before the call, so after the initial load at 0 the first press requests 1,
            // the next 2, and so on. New rows are appended without clearing.
            count = count + 1;
            //先不设置加载进度条
            GetSupplier(count);
        }

        /** 输入框改变事件*/
        void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // After the skipped first event, typing non-empty text does nothing until the search
            // button is pressed.
            index ++;
            if (index == 1)//页面加载时本身默认调用一次，所以需要直接跳过
            {
                return;
            }
            // Clearing the box, or leaving only whitespace, restores the unfiltered list starting
            // from count 0.
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetSupplier(0);
                _activityIndicator.IsVisible = false;
            }
        }

        /**  搜索按钮*/
        private void SearchSupplier(object sender, EventArgs e)
        {
            // Cleared first because GetSupplier only appends. Otherwise the old rows would stay
            // above the search results.
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetSupplier(0);
            _activityIndicator.IsVisible = false;
        }

        

        /** 进入页面时查询全部的供应商*/
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page becomes visible, including when returning from SupplierAdd.
            // It rebuilds the list from count 0 using whatever text is still in the search bar.
            count = 0;
            this.mainLayout.Children.Clear();
            this.GetSupplier(0);
            _activityIndicator.IsVisible = false;
        }

        /** 获取供应商（含条件查询）*/
        public void GetSupplier(int Count)
        {
            try
            {
                // Null or whitespace text is sent as an empty string, which is used for the
                // unfiltered query.
                var text = searchbar.Text;
                if (string.IsNullOrWhiteSpace(text))
                    text = "";
                // Requests a page of 12 for the current count.
                List<SupplierService_Supplier> lsSupplier = SupplierService.Search(text, 12, Count);
                if (lsSupplier == null || lsSupplier.Count == 0)
                {
                    btnLoadMore.IsVisible = false;
                    // An empty result with rows already shown means load more ran past the end.
                    // The button hides but the no-data image stays hidden.
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }
                else
                {
                    img.IsVisible = false;
                    foreach (SupplierService_Supplier Supplier in lsSupplier)
                    {
                        this.mainLayout.Children.Add(new View_SelectSupplier(Supplier));
                    }
                    // A full page of 12 keeps load more available. For example, if the next press
                    // returns 5 rows, they are appended and the button hides.
                    if (lsSupplier.Count == 12)
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (lsSupplier.Count < 12)
                    {
                        btnLoadMore.IsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure the user sees an alert, the error is logged with this method's
                // tag, and the message is passed to Globe.Login. Rows already shown are left as
                // they were.
                DisplayAlert("出错啦", "查询供应商失败" + Globe.MessageFormat(e.Message), "确认");
                Globe.LogDebugError("选择供应商：查询供应商信息失败【" + e.Message + "】", "SelectSupplier/GetSupplier");
                Globe.Login(e.Message);
            }
        }
    }
}
