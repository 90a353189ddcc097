/*
 * Shows a pull-to-refresh, paged list of goods warning entries fetched from GoodsWarningService
 * and filtered by the search bar text. Every reload path (page appearing, the search button,
 * clearing the search text, pulling down past the top) clears mainLayout, resets count to 0 and
 * calls GetGoodsList(0). Load more instead increments count and appends the next page.
 * GetGoodsList alone decides whether the load-more button and the empty-state image are visible,
 * based on how many rows came back.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace ZALNOVEX.Views.Inventory
{
    public class GoodsWarnningSetting:ContentPage
    {
        StackLayout mainLayout; //主布局
        Button btnLoadMore;     //加载更多
        ActivityIndicator _activityIndicator;//加载条
        /// <summary>
        /// Page counter last passed to GetGoodsList; reset to 0 by every reload and incremented
        /// only by OnLoadMore.
        /// </summary>
        public int count;
        /// <summary>
        /// Latch that lets one pull-down trigger a single refresh; it is cleared again only when
        /// the scroll position returns to exactly 0.
        /// </summary>
        public bool hasscolled;
        public Image img;
        public SearchBar searchbar;
        /// <summary>
        /// Counts TextChanged events so that the first one can be ignored.
        /// </summary>
        public int index;

        public GoodsWarnningSetting()
        {
            this.BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor;
            searchbar = new SearchBar {Placeholder="商品名称／编码／条码",HeightRequest=42};
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;
            //扫描
            Image scanImg= new Image{Source=CYRAFEN.Normal.StyleKit.Icons.QRCode, HorizontalOptions=LayoutOptions.End,HeightRequest=18,WidthRequest=18};
            CYRAFEN.Layout_BackBarButton backbar = new CYRAFEN.Layout_BackBarButton();//返回按钮
            StackLayout searchbtn = new StackLayout();//扫描按钮
         
            img = new CYRAFEN.Trans.Trans_Layout.Layout_NothingImage();//图片底板
            btnLoadMore=new CYRAFEN.Trans.Trans_Layout.Layout_LoadMoreButton();//加载更多
            btnLoadMore.Clicked+=OnLoadMore;
            _activityIndicator = new CYRAFEN.Trans.Trans_Layout.Layout_ActivityIndicator();//加载条

            mainLayout = new StackLayout{WidthRequest=CYRAFEN.Normal.Globe.ScreenWidth,VerticalOptions = LayoutOptions.StartAndExpand};
            // The load-more button sits in the same scrolled stack just after mainLayout, so it
            // always follows the last appended row.
            ScrollView cellwap = new ScrollView{Padding=0,Margin=0,HeightRequest=CYRAFEN.Normal.Globe.ScreenHeight,Content=new StackLayout{Children={mainLayout,btnLoadMore,}}};
            cellwap.Scrolled+=(sender,e)=>
            {
                if(hasscolled==false)//判断手指是否从屏幕上移开
                {
                    // A negative ScrollY means the content was dragged beyond its top edge; -80 is
                    // the pull distance required before refreshing.
                    if ( cellwap.ScrollY <-80)//如果是下拉到最头部,重新刷新数据
                    {
                        _activityIndicator.IsVisible = true;
                        mainLayout.Children.Clear();
                        count = 0;
                        GetGoodsList(0);
                        _activityIndicator.IsVisible = false;
                        hasscolled = true;//修改控制符
                    }
                }
                // Without this reset the latch would stay set after the first refresh, and later
                // pull-downs would do nothing.
                if (cellwap.ScrollY == 0)//如果控制符在滑动屏幕完毕后不手动修改,那么将无法重新滑动刷新数据,必须修改控制符
                {
                    hasscolled=false;
                }
            };
            Grid topGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = 0 };//头部的栅格控件
            topGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            topGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            topGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            StackLayout btnSearch = new StackLayout { Padding = 0, Margin = 0};//搜索框
            // iOS hides the system bar and builds its own header in a two-row grid, with the bar
            // in row 0 and the search bar in row 1. Android uses the page Title and a wrapped
            // search bar. Other platforms get no header.
            if (Device.RuntimePlatform == Device.iOS)
            {
                //隐藏自带的导航栏
                NavigationPage.SetHasNavigationBar(this,false);
                topGrid.Children.Add(new CYRAFEN.Layout_ComplexNavigationBar(backbar, "商品预警",searchbtn), 0, 0); //顶部导航条
                topGrid.Children.Add(searchbar,0,1);
                btnSearch.Children.Add(topGrid);
            }
            else  if (Device.RuntimePlatform == Device.Android)
            {
                Title = "商品预警";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = .4 * CYRAFEN.Normal.Globe.Rem;
                searchbar.Margin=new Thickness(0,10,0,8);
                ZALNOVEX.Trans.Trans_Layout.Layout_SearchBarForAndroid searchbarFA =new ZALNOVEX.Trans.Trans_Layout.Layout_SearchBarForAndroid(searchbar);
                btnSearch.Children.Add(searchbarFA);


            }
            // Children stack as indicator, empty-state image, then the scrolling list.
            btnSearch.Children.Add(_activityIndicator);
            btnSearch.Children.Add(img);
            btnSearch.Children.Add(cellwap);

            TapGestureRecognizer back = new TapGestureRecognizer ();
            back.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            TapGestureRecognizer searchTap = new TapGestureRecognizer ();
            searchTap.Tapped += (sender, e) =>
            {
            };
            backbar.GestureRecognizers.Add(back);//返回按钮事件
            searchbtn.GestureRecognizers.Add (searchTap);
            Content = new StackLayout {
                Children = {
                    btnSearch
                }
            };
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();

            // Reloads on every appearance, for example after returning from a pushed page, so any
            // pages appended by load more are discarded.
            mainLayout.Children.Clear();
            count = 0;
            GetGoodsList(0);
            _activityIndicator.IsVisible = false;
        }
        //加载更多
        void OnLoadMore(object sender, EventArgs e)
        {
           
            // Example: after a reload count is 0; one click sets it to 1 and GetGoodsList(1)
            // appends rows without clearing the existing ones.
            count=count+1; 
            GetGoodsList(count);
        }
        //搜索
        void SearchGoods(object sender, EventArgs e)
        {
            
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetGoodsList(0);
            _activityIndicator.IsVisible = false;
        }
        void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // The first event is skipped. From the second on, only blank or whitespace text
            // reloads, so clearing the box restores the unfiltered list, while typed text waits
            // for the search button.
            index++;
            if (index == 1) 
            return;
            if (string.IsNullOrWhiteSpace (searchbar.Text)) {
                mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetGoodsList(0);
                _activityIndicator.IsVisible = false;
            }

        }
        public void GetGoodsList(int Count)
        {
            try
            {
                // The current page counter and a page size of 10 are passed together with the raw
                // search text.
                List<CYRAFEN.Service.GoodsWarningService.Goods_Warnning> goodsList = CYRAFEN.Service.GoodsWarningService.GetWarningList(searchbar.Text, null, null, 0, Count, 10);
                if (goodsList != null && goodsList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (CYRAFEN.Service.GoodsWarningService.Goods_Warnning item in goodsList)
                    {
                        Frame itemArea = new Frame { Padding = 0, Margin = 0, HasShadow = false };
                        ZALNOVEX.Trans.Trans_Views.View_GoodsWarnningSetting View_commodity = new ZALNOVEX.Trans.Trans_Views.View_GoodsWarnningSetting(item,itemArea);//当前列视图
                        mainLayout.Children.Add(View_commodity);
                    }
                         // A full page of 10 suggests more rows may exist. Example: with 23
                         // matches, pages return 10, 10 and 3, and the button hides after the
                         // third. With exactly 20, the button stays after page 1, and the empty
                         // page 2 hides it through the else branch.
                         if (goodsList.Count == 10)
                        {
                            btnLoadMore.IsVisible = true;
                        }
                        else if (goodsList.Count < 10)
                        {
                            btnLoadMore.IsVisible = false;
                        }
                   
                }
                else
                {
                    
                        btnLoadMore.IsVisible = false;
                    
                    // The empty-state image appears only when nothing is listed at all, so an
                    // empty later page leaves earlier rows visible.
                    if(mainLayout.Children==null ||mainLayout.Children.Count==0 )
                    img.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the user sees an alert, the error is logged with this method's
                // location, and the message is handed to Globe.Login.
                DisplayAlert("出错啦", "获取商品信息失败" + CYRAFEN.Normal.Globe.MessageFormat(ex.Message), "确定");
                CYRAFEN.Normal.Globe.LogDebugError("预警设置：获取列表失败【" + ex.Message + "】", "GoodsWarnningSetting/GetGoodsList");
                CYRAFEN.Normal.Globe.Login(ex.Message);
            }
        }

    }
}
