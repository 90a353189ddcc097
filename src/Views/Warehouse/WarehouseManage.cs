/*
 * Lists warehouses ten at a time with a search box, a load-more button and an empty-state image,
 * and opens WarehouseDetails to add or view one. GetWarehouse is the single loader. For a fresh
 * list, callers clear mainLayout and reset count to 0; to append the next page, they raise count.
 * OnAppearing always rebuilds from page 0, so edits made on the details page show on return. Each
 * row's tap offers delete or view, and delete goes through DeleteTag, which removes the row only
 * when the service call succeeds.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using System.Threading.Tasks;
using System.Linq;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Views;
using ZALNOVEX.Trans.Trans_Layout;
using Rg.Plugins.Popup.Extensions;

namespace CYRAFEN.Views.Warehouse
{
    /// <summary>
    /// 仓库管理
    /// </summary>
    public class WarehouseManage : ContentPage
    {
        public StackLayout mainLayout;
        private Button btnLoadMore;
        public SearchBar searchbar;
        /// <summary>
        /// Page counter passed to WarehouseService.Search. It is 0 for a fresh list and goes up by
        /// one with each load-more click.
        /// </summary>
        private int count;
        ActivityIndicator _activityIndicator;                      //显示加载样式 loadding..
        public Xamarin.Forms.Image img;                          // 空图标
        /// <summary>
        /// Compared with the action sheet result to pick the row action, so the sheet buttons and
        /// these checks share the same strings.
        /// </summary>
        private string DELETE = "删除";
        public int index;                                        //统计 监听输入框
        private string VIEW = "查看";                           //点击弹出框 查看

        //构造函数
        public WarehouseManage()
        {
            BackgroundColor = StyleKit.BackgroundColor;

            searchbar = new SearchBar()
            {
                Placeholder = "仓库名称",
                HeightRequest = 42
            };
            searchbar.SearchButtonPressed += SearchWarehouse;
            searchbar.TextChanged += TextChangedSearch;

            //小端 添加按钮
            Image newCustomer = new Xamarin.Forms.Image()
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                WidthRequest=18,
                HeightRequest=18,
                HorizontalOptions=LayoutOptions.End,
            };
            

            var backBarButton = new Layout_BackBarButton();

            var rightBarBotton = new StackLayout()
            {
                Children =
                {
                    newCustomer
                }
            };

            img = new Layout_NothingImage();                                     //显示空图标

            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreWarehouse;
            _activityIndicator = new Layout_ActivityIndicator();
            mainLayout = new StackLayout();
            ScrollView scroll = new ScrollView()
            {
                Padding = 0,
                Margin = 0,
                Content = new StackLayout()
                {
                    Children = {
                        mainLayout,
                        btnLoadMore
                    }
                }
            };

            //总布局
            var grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions = {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                },
                ColumnDefinitions = {
                    new ColumnDefinition{ Width = GridLength.Auto }
                }
            };

            grid.Children.Add(new Layout_ComplexNavigationBar(backBarButton,"仓库管理",rightBarBotton), 0, 0);      //两端都有直接用这个
            grid.Children.Add(searchbar, 0, 1);

            //外面总布局
            StackLayout outLayout = new StackLayout()
            {
                Padding = 0,
                Margin = 0
            };
             
            TapGestureRecognizer returnTap = new TapGestureRecognizer();                //导航栏-返回
            TapGestureRecognizer newCustomerTap = new TapGestureRecognizer();           //导航栏-新增
            returnTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            newCustomerTap.Tapped += (object sender, EventArgs e) =>
            {
                // A blank WarehouseService_Warehouse opens the details page empty. With isSecond
                // false, that page shows its confirm button.
                Navigation.PushAsync(new WarehouseDetails(new WarehouseService_Warehouse(),false));
            };
            
            backBarButton.GestureRecognizers.Add(returnTap);
            rightBarBotton.GestureRecognizers.Add(newCustomerTap);
            ///iOS大端id
            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                outLayout.Children.Add(grid);
            }//安卓小端id
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "仓库管理";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                // Android does not add the grid with the custom bar. Instead, the search bar is
                // wrapped and the add action becomes a toolbar item.
                Layout_SearchBarForAndroid searchBarForAndroid = new Layout_SearchBarForAndroid(searchbar);
                var addItem = new ToolbarItem()
                {
                    Icon = StyleKit.Icons.NavigationBar_Add
                };
                ToolbarItems.Add(addItem);
                addItem.Clicked += (object sender, EventArgs e) =>
                {
                    Navigation.PushAsync(new WarehouseDetails(new WarehouseService_Warehouse(),false));
                };
                outLayout.Children.Add(searchBarForAndroid);
            }
            outLayout.Children.Add(_activityIndicator);
            outLayout.Children.Add(img);
            outLayout.Children.Add(scroll);
            
            this.Content = new StackLayout()
            {
                Children =
                {
                    outLayout
                }
            };  
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resetting count together with the clear keeps the page counter in step with the rows
            // shown.
            count = 0;
            mainLayout.Children.Clear();
            GetWarehouse(0);
            _activityIndicator.IsVisible = false;
        }

        //加载更多
        public void LoadMoreWarehouse(object sender, EventArgs e)
        {
            // The next page is appended below the rows already listed. count keeps rising until a
            // search, a cleared box or a new appearance resets it.
            count++;
            GetWarehouse(count);
        }
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            index++;
            // The first TextChanged event is skipped. After that, emptying the box reloads page 0
            // unfiltered, while non-empty text waits for the search button.
            if(index==1)
                return;
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetWarehouse(0);
                _activityIndicator.IsVisible = false;
            }
        }
        //搜索框--搜索
        private void SearchWarehouse(object sender, EventArgs e)
        {
            // A search replaces the list with page 0 of the filtered results.
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetWarehouse(0);                //searchbar不为空时搜索数据
            _activityIndicator.IsVisible = false;

        }
        public void GetWarehouse(int Count)
        {
            try
            {
                var text = searchbar.Text;
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Blank or whitespace text is sent as an empty string.
                    text = "";
                }
                // Asks for 10 rows of page Count. The same 10 later decides whether another page
                // may exist.
                var items = WarehouseService.Search(text,10, Count);
                if(items!=null&& items.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in items)
                    {
                        Frame frm = new Frame
                        {
                            Padding = new Thickness(0),
                            HasShadow = false
                        };
                        View_Warehouse view = new View_Warehouse(item,frm);
                        TapGestureRecognizer itemTap = new TapGestureRecognizer();
                        //点击
                        itemTap.Tapped += async (object sender, EventArgs e) =>
            {
                // Tap feedback: the shared static View_Warehouse.layout is nudged and the frame is
                // shadowed for 100 ms. Both are restored before the menu shows.
                View_Warehouse.layout.Margin = new Thickness(0.4, 0, 0,0);

                frm.HasShadow = true;
                await Task.Delay(100);
                frm.HasShadow = false;
                View_Warehouse.layout.Margin = new Thickness(0);

                string action = "";
                // iOS passes the delete text as the destructive button. Android passes null there
                // and lists it as an ordinary button. In either case the returned text is compared
                // with DELETE and VIEW.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    action = await this.DisplayActionSheet(null, "取消", DELETE, VIEW);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    action = await this.DisplayActionSheet(null, "取消", null, DELETE, VIEW);
                }
                if (action == DELETE)
                {
                    if (await this.DisplayAlert("提示", "确定删除该仓库？", "确定", "取消"))
                    {
                        // The row is removed only when DeleteTag returns true, meaning the service
                        // delete did not throw.
                        if (DeleteTag(item.ID))
                            mainLayout.Children.Remove(view);
                    }
                }
                else if (action == VIEW)
                {
                    // Opened with isSecond false, so saving needs the confirm button. OnAppearing
                    // reloads the list on return.
                    await Navigation.PushAsync(new WarehouseDetails(item,false));
                }
            };
                        frm.GestureRecognizers.Add(itemTap);
                        mainLayout.Children.Add(view);
                    }
                    // A full page of 10 shows load-more, and fewer hides it. When the total is an
                    // exact multiple of 10, the button stays once more; the next click returns
                    // nothing and hides it.
                    if (items.Count == 10)
                    {
                        this.btnLoadMore.IsVisible = true;
                    }
                    else if (items.Count < 10)
                    {
                        this.btnLoadMore.IsVisible = false;
                    }
                }
                else//空数据
                {
                    this.btnLoadMore.IsVisible = false;
                    // The empty image appears only when no rows are listed at all. An empty later
                    // page keeps the earlier rows and just hides load-more.
                    if (mainLayout.Children == null || !mainLayout.Children.Any())
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "获取仓库列表失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("仓库管理：获取仓库列表失败【" + ex.Message + "】", "WarehouseManage／GetWarehouse");
                Globe.Login(ex.Message);
            }
        }

        public bool DeleteTag(Guid TagID)
        {
            try
            {
                // Returns true only if the delete call completes. On an exception it shows the
                // alert, logs the error and calls Globe.Login, then returns false so the row
                // stays.
                WarehouseService.Delete(TagID);
                return true;
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "删除标签失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("仓库管理：删除仓库信息失败【" + ex.Message + "】", "WarehouseManage／DeleteTag");
                Globe.Login(ex.Message);
                return false;
            }
        }
    }
}
