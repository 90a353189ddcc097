/*
 * Shows damage records fetched from GoodsDamageRecordsService in pages of ten, filtered by the
 * search bar text. The constructor builds the search bar, an empty-state image, a spinner and a
 * scroll view that holds the record list and a load-more button, and arranges them differently on
 * iOS and Android. Appearing, pressing search and clearing the search box all set count to zero,
 * empty the list and reload page zero. The load-more button increments count and appends the next
 * page. All of these paths share count and the orderLayout children, so any reset must clear the
 * list before it fetches page zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Trans.Trans_Layout;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using ZALNOVEX.Trans.Trans_Layout;

namespace CYRAFEN
{
    public class GoodsDamage : ContentPage
    {
        /// <summary>
        /// Holds one View_GoodsDamage per fetched record. Later pages are appended to it, and every
        /// reset clears it first.
        /// </summary>
        StackLayout orderLayout;
        Button btnLoadMore;
        ActivityIndicator _activityIndicator;
        /// <summary>
        /// Zero-based page index sent to the service. Resets set it to 0 and each load-more click
        /// adds one, so after two clicks it is 2.
        /// </summary>
        public int count;
        /// <summary>
        /// Counts TextChanged events so that TextChangedSearch can ignore the first one.
        /// </summary>
        int index;
        public Image img;
        public SearchBar searchbar;
        public GoodsDamage()
        {
            BackgroundColor = StyleKit.BackgroundColor;
            
            searchbar = new SearchBar { Placeholder = "名称", HeightRequest = 42 };
            searchbar.SearchButtonPressed += SearchCustomer;
            searchbar.TextChanged += TextChangedSearch;
            //-----------------------------------------------第1寸
            //返回
            var BackBtn = new Layout_BackBarButton();
            //顶部导航栏
            var titletap = new StackLayout();
            //-----------------------------------------------第2寸（列表）
            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Layout_ActivityIndicator();
            orderLayout = new StackLayout { WidthRequest = Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
            var cellwap = new ScrollView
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
            //-----------------------------------------------最外层（导航栏+返回）
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },  //搜索框
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
           grid.Children.Add(new Layout_ComplexNavigationBar(BackBtn, "货损记录", titletap), 0, 0);
           grid.Children.Add(searchbar, 0, 1);
            //如果是iOS
           var leftstack = new StackLayout { Padding = 0, Margin = 0 };
           // On iOS the system bar is hidden and the custom grid supplies the back button, title
           // and search bar. On Android the page Title is used and only the wrapped search bar is
           // added. The grid, and the back button inside it, is never placed on the Android page.
           if (Device.RuntimePlatform == Device.iOS)
           {
               NavigationPage.SetHasNavigationBar(this, false);
               leftstack.Children.Add(grid);
           }
           else if (Device.RuntimePlatform == Device.Android)
           {
               Title = "货损记录";
               searchbar.BackgroundColor = Color.White;
               searchbar.PlaceholderColor = Color.Gray;
               searchbar.FontSize = 0.4 * Globe.Rem;
               searchbar.Margin = new Thickness(0, 10, 0, 8);
               leftstack.Children.Add(new Layout_SearchBarForAndroid(searchbar));
           }
           leftstack.Children.Add(_activityIndicator);
           leftstack.Children.Add(img);
           leftstack.Children.Add(cellwap); 
           var BackBtnTap = new TapGestureRecognizer();
           var titletapTap = new TapGestureRecognizer();
           BackBtnTap.Tapped += (sender, e) =>
           {
               Navigation.PopAsync();
           };
           titletapTap.Tapped += (sender, e) =>
           {
           };
           BackBtn.GestureRecognizers.Add(BackBtnTap);
           titletap.GestureRecognizers.Add(titletapTap);

            var mstack = new StackLayout();
            mstack.Children.Add(leftstack);
            Content = mstack;
        }
        //数据刷新
        protected override void OnAppearing()
        {
            base.OnAppearing();
            count = 0;
            // Clearing before the page-zero fetch stops records from a previous visit from being
            // listed twice.
            this.orderLayout.Children.Clear();
            GetGoodsDamageList(count);
            // The fetch runs synchronously, so the spinner is already hidden again by the time
            // this line runs.
            this._activityIndicator.IsVisible = false;

        }

        public void OnLoadMore(object sender, EventArgs e)
        {
            // Incrementing first makes the first click request page 1, after page 0 was loaded on
            // appearing.
            count++;
            GetGoodsDamageList(count);
        }
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // The first TextChanged event returns without reloading. Later events reload only when
            // the box becomes blank, which restores the unfiltered list. Non-blank text waits for
            // the search button.
            index++;
            if (index == 1)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {//清空了搜索框
                orderLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetGoodsDamageList(0);
                _activityIndicator.IsVisible = false;
            }
        }
        public void SearchCustomer(object sender, EventArgs e)
        {
            // Restarts from page zero with the current text. The spinner is shown and hidden
            // around a synchronous fetch.
            orderLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetGoodsDamageList(0);
            _activityIndicator.IsVisible = false;
        }
        public void GetGoodsDamageList(int Count)
        {
            var text = searchbar.Text;
            // Null or whitespace-only text is sent to the service as an empty string rather than
            // as null.
            if (String.IsNullOrWhiteSpace(text))
            {
                text = "";
            }
            try
            {
                // Requests page Count with a page size of 10. The other filter arguments are
                // fixed.
                List<GoodsDamageRecordsService_GoodsDamageRecords> items = GoodsDamageRecordsService.GetGoodsDamageRecords("", text, 0, null, null, Count, 10);

                if (items != null && items.Count != 0)
                {
                    this.img.IsVisible = false;
                    foreach (GoodsDamageRecordsService_GoodsDamageRecords item1 in items)
                    {
                        this.orderLayout.Children.Add(new View_GoodsDamage(item1));
                    }
                    // A full page of 10 means more may follow, so load-more is shown. A shorter
                    // page, for example 7 records, hides it.
                    if (items.Count == 10)
                    {
                        this.btnLoadMore.IsVisible = true;
                    }
                    else if (items.Count < 10)
                    {
                        this.btnLoadMore.IsVisible = false;
                    }
                }
                else if (this.orderLayout.Children == null || this.orderLayout.Children.Count == 0)
                {
                    this.btnLoadMore.IsVisible = false;
                    this.img.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // On failure an alert shows the formatted message, the error is logged with its
                // source, and the raw message is passed to Globe.Login.
                DisplayAlert("出错啦", "查询货损记录失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("货损记录：获取记录信息失败【" + ex.Message + "】", "GoodsDamage/GetGoodsDamageList");

                Globe.Login(ex.Message);
            }

        }

    }
}
