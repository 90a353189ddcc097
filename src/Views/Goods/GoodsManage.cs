/*
 * Shows a searchable, paged list of goods with pull-down refresh, a load-more button and per-row
 * delete. Every load goes through GetGoodsInfoList, which requests a page of 10 using the search
 * text and the page counter in count, and appends one View_GoodsManage row per result to
 * orderLayout. Fresh loads (appearing, searching, clearing the text, pulling down) first clear
 * orderLayout and reset count to 0, while OnLoadMore increments count and appends. Both add entry
 * points push GoodsEdit with empty goods and batch objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Views;
using ZALNOVEX.Trans.Trans_Layout;

namespace CYRAFEN.Views.Goods
{
    public class GoodsManage : ContentPage
    {
        //datalist
        StackLayout orderLayout;
        private string DELETE = "删除";
        private string EDIT = "编辑";
        /// <summary>
        /// Its visibility is set by GetGoodsInfoList: it is shown only after a page returned
        /// exactly 10 items.
        /// </summary>
        Button btnLoadMore;
        ActivityIndicator _activityIndicator;
        /// <summary>
        /// Page number sent to the service; reset to 0 on fresh loads and incremented by
        /// OnLoadMore.
        /// </summary>
        public int count = 0;
        /// <summary>
        /// Makes a pull-down reload fire once per pull; it is cleared again when ScrollY returns to
        /// 0.
        /// </summary>
        public bool hasscolled = false;
        /// <summary>
        /// Empty-list image, shown only when a load returns nothing and no rows are displayed.
        /// </summary>
        public Image img;
        public SearchBar searchbar;
        /// <summary>
        /// Counts TextChanged events so that the first one is ignored.
        /// </summary>
        public int index = 0;

        public GoodsManage()
        {
            BackgroundColor = StyleKit.BackgroundColor;

            searchbar = new SearchBar() { Placeholder = "商品名称／编码／条码", HeightRequest = 42};
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchGoods;
            var image = new Image { Source = StyleKit.Icons.NavigationBar_Add, HeightRequest = 18, WidthRequest = 18, HorizontalOptions = LayoutOptions.End };
            var backLayout = new Layout_BackBarButton();
            var rightLayout = new StackLayout();

            img = new Layout_NothingImage();

            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Layout_ActivityIndicator();

            orderLayout = new StackLayout() { WidthRequest = Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };


            var scroll = new ScrollView { Padding = 0, Margin = 0, HeightRequest = Globe.ScreenHeight, Content = new StackLayout { Children = { orderLayout, btnLoadMore } } };
            scroll.Scrolled += (object sender, ScrolledEventArgs e) =>
            {
                // A ScrollY below -80 means the content was dragged more than 80 units past its
                // top. This reloads page 0 once until the scroll comes back to 0.
                if (!hasscolled && scroll.ScrollY < -80)
                {
                    _activityIndicator.IsVisible = true;
                    orderLayout.Children.Clear();
                    count = 0;
                    GetGoodsInfoList(searchbar.Text, 0, 10);
                    _activityIndicator.IsVisible = false;
                    hasscolled = true;
                }

                if (scroll.ScrollY == 0)
                {
                    hasscolled = false;
                }

            };

            Grid grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto }
                   },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto } }
            };

            StackLayout stackLayout = new StackLayout { Padding = 0, Margin = 0 };
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                grid.Children.Add((new Layout_ComplexNavigationBar(backLayout, "商品管理", rightLayout)), 0, 0);
                grid.Children.Add(searchbar, 0, 1);
                stackLayout.Children.Add(grid);
            }

            else if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                Title = "商品管理";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                // The Android search font size is 0.4 times Globe.Rem.
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                Layout_SearchBarForAndroid searchbar1 = new Layout_SearchBarForAndroid(searchbar);
                var toolbar = new ToolbarItem();
                toolbar.Icon = StyleKit.Icons.NavigationBar_Add;
                ToolbarItems.Add(toolbar);
                toolbar.Clicked += (object sender, EventArgs e) =>
                {
                
                    Navigation.PushAsync(new GoodsEdit(new GoodsInfoService_GoodsInfo(), new BatchInfo(),true));
                };
                stackLayout.Children.Add(searchbar1);
            }

            stackLayout.Children.Add(_activityIndicator);
            stackLayout.Children.Add(img);
            stackLayout.Children.Add(scroll);
            var tp = new TapGestureRecognizer();
            var tp1 = new TapGestureRecognizer();

            tp.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            tp1.Tapped += (sender, e) =>
            {
                Navigation.PushAsync(new GoodsEdit(new GoodsInfoService_GoodsInfo(),new BatchInfo(),true));
            };
            backLayout.GestureRecognizers.Add(tp);
            rightLayout.GestureRecognizers.Add(tp1);

            Content = new StackLayout
            {
                Children = { stackLayout }
            };
        }
        /// <summary>
        /// Reloads the first page every time the page shows, replacing any rows already displayed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            orderLayout.Children.Clear();
            count = 0;
            GetGoodsInfoList(searchbar.Text, count, 10);
            _activityIndicator.IsVisible = false;
        }
        /// <summary>
        /// Appends the next page. For example, after the first load count is 0, so a tap sets it to
        /// 1 and requests page 1 with size 10.
        /// </summary>
        public void OnLoadMore(object sender, System.EventArgs e)
        {

            count++;
            GetGoodsInfoList(searchbar.Text, count, 10);

        }

        /// <summary>
        /// Blank text reloads the unfiltered list. Non-empty text does nothing here and waits for
        /// SearchButtonPressed.
        /// </summary>
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            index++;
            if (index == 1)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                orderLayout.Children.Clear();
                count = 0;
                _activityIndicator.IsVisible = true;
                GetGoodsInfoList(searchbar.Text, 0, 10);
                _activityIndicator.IsVisible = false;
            }
        }
        public void SearchGoods(object sender, System.EventArgs e)
        {
            orderLayout.Children.Clear();
            count = 0;
            _activityIndicator.IsVisible = true;
            GetGoodsInfoList(searchbar.Text, 0, 10);
            _activityIndicator.IsVisible = false;
        }

        public void GetGoodsInfoList(string text, int Count, int Size)
        {
            // Null or whitespace text becomes an empty string, which is sent as an unfiltered
            // query.
            if (string.IsNullOrWhiteSpace(text))
            {
                text = "";
            }
            try
            {
                var GoodsList = GoodsInfoService.GetGoodsInfoList(text, null, "", "", Size, Count);

                if (GoodsList != null && GoodsList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in GoodsList)
                    {
                        Frame frame = new Frame() { Padding = 0, Margin = 0, HasShadow = false };
                        Image deleteimage = new Image { Source = StyleKit.Icons.Delete, WidthRequest = 16, HeightRequest = 16 };

                        var Layout_GoodsManage = new View_GoodsManage(item, frame, deleteimage);

                        var delgood = new TapGestureRecognizer();
                        // Asks for confirmation, then removes this iteration's row only when
                        // DeleteGood reports success.
                        delgood.Tapped += async (sender, e) =>
                        {
                            if (await DisplayAlert("提示", "是否确认删除当前商品", "确定", "取消") == true)
                            {
                                if (DeleteGood(item.ID))
                                    orderLayout.Children.Remove(Layout_GoodsManage);
                            }
                        };
                        deleteimage.GestureRecognizers.Add(delgood);

                        orderLayout.Children.Add(Layout_GoodsManage);


                    }
                    // The check uses a literal 10, matching the size every caller passes. For
                    // example, 10 results show the button and 7 hide it.
                    if (GoodsList.Count == 10)
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (GoodsList.Count < 10)
                    {
                        btnLoadMore.IsVisible = false;
                    }
                }
                else
                {
                    // An empty page hides load-more. The empty image appears only if no rows
                    // exist, so an empty load-more keeps the current rows.
                    btnLoadMore.IsVisible = false;
                    if (orderLayout.Children == null || orderLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "查询商品列表失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("商品管理：获取商品列表失败【" + ex.Message + "】", "GoodsManage/GetGoodsInfoList");
                Globe.Login(ex.Message);
            }
        }
        /// <summary>
        /// Returns false after an alert, a log entry and Globe.Login when the service call throws,
        /// so the caller keeps the row.
        /// </summary>
        public bool DeleteGood(Guid GoodID)
        {
            try
            {
                GoodsInfoService.DeleteGoods(GoodID);
                return true;
            }
            catch (Exception e)
            {
                DisplayAlert("出错啦", "删除商品失败" + Globe.MessageFormat(e.Message), "确定");
                Globe.LogDebugError("商品管理：删除商品失败【" + e.Message + "】", "GoodsManage/DeleteGood");
                Globe.Login(e.Message);
                return false;
            }
        }
    }
}
