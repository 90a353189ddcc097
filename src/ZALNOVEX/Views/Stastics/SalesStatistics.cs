/*
 * Shows a sales statistics page with three totals (sales amount, order count, profit) above a
 * paged list of row views, all fetched from StasticsService.Search for a date range and an
 * optional search text. Each refresh path (appearing, pull-down, a tab click, the date popup's OK,
 * the keyboard search and clearing the text) calls GetStatistics for page 0, which clears the list
 * and resets the page counter. The load-more button instead asks for the next page and appends to
 * the list. The range lives in the shared startTime and endTime fields, which tabs, pickers and
 * search overwrite before querying. Which tab is selected is kept only in the buttons' background
 * colours, where White means not selected.
 */
using System;
using CYRAFEN;
using CYRAFEN.Normal;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics;
using ZALNOVEX.Trans.Trans_Layout;
using ZALNOVEX.Service.Stastics;
using ZALNOVEX.Trans.Trans_Views;

namespace ZALNOVEX.Views.Stastics
{
    public class SalesStatistics : ContentPage
    {
        #region 构造函数
        /// <summary>
        /// Holds one View_SalesStatistics per returned row; GetStatistics clears it for page 0 and
        /// appends to it for later pages.
        /// </summary>
        private StackLayout mainLayout;
        private Button btnLoadMore;
        private ActivityIndicator _activityIndicator;
        /// <summary>
        /// Zero-based page index sent to the service; OnLoadMore raises it by one and GetStatistics
        /// sets it back to 0 on every non-paging load.
        /// </summary>
        public int count;
        /// <summary>
        /// Latch for pull-to-refresh, so one downward pull triggers one reload; it is released only
        /// when the scroll view is back at exactly 0.
        /// </summary>
        public bool hasscolled;
        public Image img;
        public SearchBar searchbar;
        /// <summary>
        /// Counts TextChanged events so that TextChangedSearch can skip the first one.
        /// </summary>
        public int index;
        /// <summary>
        /// Starts as midnight on the first day of the current month, matching the month tab
        /// highlighted at start; on the 15th, Day - 1 = 14 days are subtracted, giving the 1st.
        /// </summary>
        public DateTime startTime = DateTime.Now.Date.AddDays(-(DateTime.Now.Day - 1));
        public DateTime endTime = DateTime.Now;
        public RelativeLayout relayout;
        public StackLayout mainlayout;
        /// <summary>
        /// Latest service result, replaced on every call including load-more pages.
        /// </summary>
        public StasticsService.StasticsInfo model;
        public Label costprice;
        public Label ordercount;
        public Label salestastic;
        public Button daybtn;
        public Button monthbtn;
        public Button yearbtn;
        public SalesStatistics()
        {
            //设置背景色
            BackgroundColor = StyleKit.BackgroundColor;
            //设置物品选择框
            searchbar = new SearchBar
            {
                Placeholder = "订单号／商品名称／客户名称",
                HeightRequest = 42
            };
            // A text change queries only when the box becomes blank; other typing waits for the
            // keyboard's search button.
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;
            //设置选择范围的图标
            var selectDay = new Image
            {
                Source = StyleKit.Icons.TimeSelect,
                HorizontalOptions = LayoutOptions.End
            };
            //设置选择范围的按钮
            var byTime_btn = new Layout_BackBarButton();
            //设置选择框的stackLayout
            var byTimeStackLayout = new StackLayout
            {
                Children =
                 {
                     selectDay,
                 }
            };
            //无数据时的图片
            img = new Layout_NothingImage();
            //加载更多的按钮
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Layout_ActivityIndicator();
            //设置整体的layout
            mainLayout = new StackLayout
            {
                WidthRequest = Globe.ScreenWidth,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            //设置ScrollView，支持下拉刷新
            var cellwap = new ScrollView
            {
                Padding = 0,
                Margin = 0,
                HeightRequest = Globe.ScreenHeight - 240,
                Content = new StackLayout
                {
                    Children =
                    {
                        mainLayout,
                        btnLoadMore,
                    }
                }
            };
            // A negative ScrollY means the content was dragged down past its top, which is how a
            // pull-down shows up here.
            cellwap.Scrolled += (object sender, ScrolledEventArgs e) =>
            {
                // The -80 threshold needs a deliberate pull; without the latch, each further
                // Scrolled event during the same pull would reload again.
                if (!hasscolled && cellwap.ScrollY < -80)
                {
                    _activityIndicator.IsVisible = true;
                    mainLayout.Children.Clear();
                    // Reloads page 0 with the current range and search text, so the selected tab
                    // or picked dates are kept.
                    GetStatistics(0, startTime, endTime, false);
                    _activityIndicator.IsVisible = false;
                    hasscolled = true;
                }
                // Back at the top, the next pull may refresh again.
                if (cellwap.ScrollY == 0)
                {
                    hasscolled = false;
                }
            };
            //设置页面的grid
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
            };
            // Five auto-height rows in one full-width column; iOS fills them with navigation bar,
            // search bar, tabs, divider and totals.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth });
            //设置boxview与搜索框的layout
            var boxviewlayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
            };
            //selecttab选择框
            daybtn = new SalesStatistics_TabButton("本日利润");
            daybtn.TextColor = StyleKit.ButtonBackgroudColor;
            monthbtn = new SalesStatistics_TabButton("本月利润");
            // Month starts highlighted because the default startTime and endTime cover the current
            // month.
            monthbtn.BackgroundColor = StyleKit.ButtonBackgroudColor;
            monthbtn.HorizontalOptions = LayoutOptions.CenterAndExpand;
            yearbtn = new SalesStatistics_TabButton("本年利润");
            yearbtn.TextColor = StyleKit.ButtonBackgroudColor;
            daybtn.Clicked += (object sender, EventArgs e) =>
            {
                // A White background means this tab is not selected, so clicking the already
                // selected tab does nothing and sends no query.
                if (daybtn.BackgroundColor == Color.White)
                {
                    daybtn.BackgroundColor = StyleKit.ButtonBackgroudColor;
                    daybtn.TextColor = Color.White;
                    monthbtn.BackgroundColor = Color.White;
                    monthbtn.TextColor = StyleKit.ButtonBackgroudColor;
                    yearbtn.BackgroundColor = Color.White;
                    yearbtn.TextColor = StyleKit.ButtonBackgroudColor;
                    startTime = DateTime.Now.Date;
                    // Today at midnight up to tomorrow at midnight, covering all of today.
                    endTime = DateTime.Now.Date.AddDays(1);
                    _activityIndicator.IsVisible = true;
                    // The list is hidden while the query runs and shown again afterwards.
                    cellwap.IsVisible = false;
                    GetStatistics(0, startTime, endTime, false);
                    _activityIndicator.IsVisible = false;
                    cellwap.IsVisible = true;
                }
            };
            monthbtn.Clicked += (object sender, EventArgs e) =>
            {
                if (monthbtn.BackgroundColor == Color.White)
                {
                    monthbtn.BackgroundColor = StyleKit.ButtonBackgroudColor;
                    monthbtn.TextColor = Color.White;
                    daybtn.BackgroundColor = Color.White;
                    daybtn.TextColor = StyleKit.ButtonBackgroudColor;
                    yearbtn.BackgroundColor = Color.White;
                    yearbtn.TextColor = StyleKit.ButtonBackgroudColor;
                    // Same computation as the startTime default: the first of this month at
                    // midnight, up to now.
                    startTime = DateTime.Now.Date.AddDays(-(DateTime.Now.Day - 1));
                    endTime = DateTime.Now;
                    _activityIndicator.IsVisible = true;
                    cellwap.IsVisible = false;
                    GetStatistics(0, startTime, endTime, false);
                    _activityIndicator.IsVisible = false;
                    cellwap.IsVisible = true;
                }
            };
            yearbtn.Clicked += (object sender, EventArgs e) =>
            {
                if (yearbtn.BackgroundColor == Color.White)
                {
                    yearbtn.BackgroundColor = StyleKit.ButtonBackgroudColor;
                    yearbtn.TextColor = Color.White;
                    monthbtn.BackgroundColor = Color.White;
                    monthbtn.TextColor = StyleKit.ButtonBackgroudColor;
                    daybtn.BackgroundColor = Color.White;
                    daybtn.TextColor = StyleKit.ButtonBackgroudColor;
                    // Goes back Month - 1 months, then Day - 1 days: on 15 May, AddMonths(-4)
                    // gives 15 January and AddDays(-14) gives 1 January. The target month is
                    // always January, whose 31 days mean AddMonths never has to shorten the day.
                    startTime = DateTime.Now.Date.AddMonths(-(DateTime.Now.Month - 1)).AddDays(-(DateTime.Now.Day - 1));
                    endTime = DateTime.Now;
                    _activityIndicator.IsVisible = true;
                    cellwap.IsVisible = false;
                    GetStatistics(0, startTime, endTime, false);
                    _activityIndicator.IsVisible = false;
                    cellwap.IsVisible = true;
                }
            };
            var selectTabLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                WidthRequest = Globe.ScreenWidth,
                Padding = new Thickness(10, 10, 10, 10),
                Children =
                {
                    daybtn,
                    monthbtn,
                    yearbtn,
                }
            };
            //上面的三个标题
            costprice = new Label
            {
                TextColor = Color.Gray,
                FontSize = Globe.Rem * 0.3,
                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""
            };
            ordercount = new Label
            {
                TextColor = Color.Gray,
                FontSize = Globe.Rem * 0.3,
                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""
            };
            salestastic = new Label
            {
                TextColor = Color.Gray,
                FontSize = Globe.Rem * 0.3,
                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""
            };
            var statastictitle = new StackLayout
            {
                BackgroundColor = Color.White,
                WidthRequest = Globe.ScreenWidth,
                Padding = new Thickness(10, 10, 10, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout()
                    {
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new SalesStatistics_TabLabel("销售总额:"),
                            costprice
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children=
                        {
                            new SalesStatistics_TabLabel("订单数量:"),
                            ordercount
                        },
                        HorizontalOptions=LayoutOptions.CenterAndExpand
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children=
                        {
                            new SalesStatistics_TabLabel("销售利润:"),
                            salestastic
                        },
                    }
                }
            };
            //设置灰色的线
            var lineLabel = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            //设置日历的弹层
            var lyout = new RelativeLayout();
            //点击弹出日历弹层
            var goback = new TapGestureRecognizer();
            var byTime = new TapGestureRecognizer();
            // goback sits on the bar's back button and pops this page; byTime sits on the time
            // icon and opens the date overlay.
            goback.Tapped += (object sender, EventArgs e) => { Navigation.PopAsync(); };
            byTime.Tapped += (object sender, EventArgs e) => { lyout.IsVisible = true; };
            byTime_btn.GestureRecognizers.Add(goback);
            byTimeStackLayout.GestureRecognizers.Add(byTime);
            //日历弹层的蒙层
            var bottomLayout = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                WidthRequest = Globe.ScreenWidth,
                HeightRequest = Globe.ScreenHeight,
                HorizontalOptions = LayoutOptions.Center,
            };
            var chooseNone = new TapGestureRecognizer();
            // Tapping the dark mask closes the overlay without a query, though dates already
            // picked stay in startTime and endTime.
            chooseNone.Tapped += (object sender, EventArgs e) =>
            {
                lyout.IsVisible = false;
            };
            bottomLayout.GestureRecognizers.Add(chooseNone);
            //确定的button
            var btnOk = new Button()
            {
                Text = "确 定",
                BackgroundColor = Color.Transparent,
                FontSize = 0.36 * Globe.Rem,
                HeightRequest = 40,
                TextColor = StyleKit.BarBackgroundColor,
            };
            //起始日期
            var startDate = new Layout_StyleNoneDatePicker("");
            startDate.WidthRequest = 120;
            // Writes straight into startTime, so a picked date changes the range used by later
            // refreshes even if OK is never pressed.
            startDate.DateSelected += delegate { startTime = startDate.Date; };
            var cellstart = new Layout_CustomizeCell("起始日期:", startDate, false);
            cellstart.WidthRequest = Globe.ScreenWidth - 45;
            var endDate = new Layout_StyleNoneDatePicker("");
            endDate.WidthRequest = 120;
            endDate.DateSelected += delegate { endTime = endDate.Date; };
            var cellend = new Layout_CustomizeCell("截止日期:", endDate, false);
            cellend.WidthRequest = Globe.ScreenWidth - 45;

            var Datelayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children =
                {
                    cellstart,
                    cellend,
                    new BoxView(){ HeightRequest = 1,BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor},
                    btnOk,
                }
            };
            // Clears all three tab highlights, since a custom range matches none; afterwards every
            // tab passes its White check and can be clicked again.
            btnOk.Clicked += (object sender, EventArgs e) =>
            {
                daybtn.TextColor = StyleKit.ButtonBackgroudColor;
                daybtn.BackgroundColor = Color.White;
                monthbtn.TextColor = StyleKit.ButtonBackgroudColor;
                monthbtn.BackgroundColor = Color.White;
                yearbtn.TextColor = StyleKit.ButtonBackgroudColor;
                yearbtn.BackgroundColor = Color.White;
                lyout.IsVisible = false;
                _activityIndicator.IsVisible = true;
                cellwap.IsVisible = false;
                // DatePicker.Date carries no time of day, so both ends are midnight of the picked
                // days.
                startTime = startDate.Date;
                endTime = endDate.Date;
                GetStatistics(0, startDate.Date, endDate.Date, false);
                _activityIndicator.IsVisible = false;
                cellwap.IsVisible = true;
            };
            //日历弹层的layout
            var datelaypup = new Frame
            {
                Content = Datelayout,
                OutlineColor = Color.Silver,
                HasShadow = false,
                CornerRadius = 8,
                Padding = new Thickness(5, 5, 5, 5),
                Margin = 0,
            };
            lyout.WidthRequest = Globe.ScreenWidth;
            lyout.IsVisible = false;

            lyout.Children.Add(bottomLayout, Constraint.RelativeToParent((parent) =>
             { return 0; }));
            // Centres the popup across the parent: with parent and screen width 375 the cells are
            // 330 wide and x = (375 - 330) / 2 - 4 = 18.5; the top sits a sixth of the way down.
            lyout.Children.Add(datelaypup, Constraint.RelativeToParent((parent) =>
             {
                 return (parent.Width - (Globe.ScreenWidth - 45)) / 2 - 4;
             }), Constraint.RelativeToParent((parent) =>
             {
                 return parent.Height / 6;
             }));
            relayout = new RelativeLayout();
            // Besides returning x = 0, this constraint sets the page's HeightRequest to the screen
            // height whenever it is evaluated.
            relayout.Children.Add(boxviewlayout, Constraint.RelativeToParent((parent) =>
            {
                HeightRequest = Globe.ScreenHeight;
                return 0;
            }));
            // Added after the page body, so the overlay is drawn over it while visible.
            relayout.Children.Add(lyout, Constraint.RelativeToParent((parent) =>
             { return 0; }));
            if (Device.RuntimePlatform == Device.iOS)
            {

                // iOS uses its own bar in grid row 0, carrying the back button and time icon wired
                // above.
                NavigationPage.SetHasNavigationBar(this, false);
                //整个页面布局的grid
                grid.Children.Add(new Layout_ComplexNavigationBar(byTime_btn, "销售统计", byTimeStackLayout), 0, 0);
                grid.Children.Add(searchbar, 0, 1);
                grid.Children.Add(selectTabLayout, 0, 2);
                grid.Children.Add(lineLabel, 0, 3);
                grid.Children.Add(statastictitle, 0, 4);
                boxviewlayout.Children.Add(grid);
                boxviewlayout.Children.Add(_activityIndicator);
                boxviewlayout.Children.Add(img);
                boxviewlayout.Children.Add(cellwap);
                Content = relayout;

            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android keeps the system bar with a title; a toolbar item opens the date
                // overlay, and byTime_btn and byTimeStackLayout are not placed.
                Title = "销售统计";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var searchLayoutAnd = new Layout_SearchBarForAndroid(searchbar);
                var rightIconAnd = new ToolbarItem();
                rightIconAnd.Icon = StyleKit.Icons.TimeSelect;
                ToolbarItems.Add(rightIconAnd);
                rightIconAnd.Clicked += (object sender, EventArgs e) => { lyout.IsVisible = true; };
                grid.Children.Add(searchLayoutAnd, 0, 0);
                grid.Children.Add(selectTabLayout, 0, 1);
                grid.Children.Add(lineLabel, 0, 2);
                grid.Children.Add(statastictitle, 0, 5);
                boxviewlayout.Children.Add(grid);
                boxviewlayout.Children.Add(_activityIndicator);
                boxviewlayout.Children.Add(img);
                boxviewlayout.Children.Add(cellwap);
                Content = relayout;

            }
        }
        //加载更多的按钮事件
        void OnLoadMore(object sender, EventArgs e)
        {
            // Next page with the same range and text; its rows are appended below the existing
            // ones.
            count++;
            GetStatistics(count, startTime, endTime, true);
        }
        
        #region 搜索框搜索
        //键盘的search事件
        void SearchGoods(object sender, EventArgs e)
        {
            _activityIndicator.IsVisible = true;
            daybtn.TextColor = StyleKit.ButtonBackgroudColor;
            daybtn.BackgroundColor = Color.White;
            monthbtn.TextColor = StyleKit.ButtonBackgroudColor;
            monthbtn.BackgroundColor = Color.White;
            yearbtn.TextColor = StyleKit.ButtonBackgroudColor;
            yearbtn.BackgroundColor = Color.White;
            // Search covers every date from DateTime.MinValue up to now, and no tab is highlighted
            // because this range matches none.
            startTime = DateTime.MinValue;
            endTime = DateTime.Now;
            GetStatistics(0, startTime, endTime, false);
            _activityIndicator.IsVisible = false;

        }
        //文本改变事件
        void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // index only grows, so only the very first TextChanged event is skipped.
            index++;
            if (index == 1)
            {
                return;
            }
            // Clearing the box reloads the unfiltered list for the current range.
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                _activityIndicator.IsVisible = true;
                GetStatistics(0, startTime, endTime, false);
                _activityIndicator.IsVisible = false;

            }
        }
        //重写页面出现事件
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from another page reloads page 0 for the
            // current range and text.
            GetStatistics(0, startTime, endTime, false);
            _activityIndicator.IsVisible = false;

        }
        #endregion
        #endregion
        #region 方法
        /// <summary>
        /// Count is the page index; isLoadMore false resets paging and the list before the query.
        /// </summary>
        public void GetStatistics(int Count, DateTime _startTime, DateTime _endTime, bool isLoadMore)
        {
            if (!isLoadMore)//如果不是点击了分页正在加载
            {
                count = 0;
                mainLayout.Children.Clear();
            }
            try
            {
                var text = searchbar.Text;
                // A blank or null text is sent as an empty string.
                if (string.IsNullOrWhiteSpace(text))
                {
                    text = "";
                }
                // Requests page Count with a page size of 10.
                model = StasticsService.Search(text, 0, _startTime, _endTime, Count, 10);
                if (model == null)
                {
                    // With no result, rows from earlier pages stay and the empty image shows only
                    // if the list holds nothing.
                    btnLoadMore.IsVisible = false;
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                    return;
                }
                // The totals are overwritten on every call, load-more pages included.
                costprice.Text = model.TotleSalePrice + Globe.MoneyName;
                ordercount.Text = model.TotleCount.ToString();
                salestastic.Text = model.TotleProfit + Globe.MoneyName;
                if (model.Data != null && model.Data.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var row in model.Data)
                    {
                        mainLayout.Children.Add(new View_SalesStatistics(row));
                    }
                    // A full page of 10 keeps the button, a shorter one hides it. If the last page
                    // holds exactly 10 rows, the next click returns none and the else branch hides
                    // the button while keeping the rows. More than 10 leaves the button as it was.
                    if (model.Data.Count == 10)
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (model.Data.Count < 10)
                    {
                        btnLoadMore.IsVisible = false;

                    }
                }
                else
                {
                    btnLoadMore.IsVisible = false;
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {

                        img.IsVisible = true;

                    }
                }
            }
            catch (Exception ex)
            {
                // DisplayAlert is not awaited, so logging and Globe.Login run while the alert
                // shows; on a page-0 load the list is already cleared.
                DisplayAlert("出错啦", "获取统计信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("销售统计：获取销售统计信息失败【" + ex.Message + "】", "SalesStatistics/GetStatistics");
                Globe.Login(ex.Message);
            }

        }
        #endregion
    }
}
