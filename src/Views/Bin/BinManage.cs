/*
 * Bin management page: lists bins from BinService ten at a time, filtered by the search text, with
 * a load-more button and an image for an empty list. The list is rebuilt from page 0 each time the
 * page appears or a search runs, and LoadMoreBin appends the next page by advancing the shared
 * count. Tapping a bin opens an action sheet to delete it, edit it in BinAdd, or switch it between
 * enabled and disabled; the add button opens BinAdd with a new bin. iOS gets a custom bar inside
 * the page, Android the native title and a toolbar item. Each failure shows an alert, is reported,
 * and may send the user back to login.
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

namespace CYRAFEN.Views.Bin
{
    /// <summary>
    /// 库位管理
    /// </summary>
    public class BinManage : ContentPage
    {
        public StackLayout mainLayout;
        private Button btnLoadMore;
        public SearchBar searchbar;
        /// <summary>
        /// Index of the last page loaded; it is reset to 0 whenever the list is rebuilt.
        /// </summary>
        private int count;
        ActivityIndicator _activityIndicator;                      //显示加载样式 loadding..
        public Xamarin.Forms.Image img;                          // 空图标
        /// <summary>
        /// Labels for the action sheet; the tap handler compares the chosen string against them, so
        /// they must stay distinct from each other.
        /// </summary>
        private string DELETE = "删除";
        private string VIEW = "查看";                           //点击弹出框 查看
        private string DISABLE = "停用";
        private string ENABLE = "启用";

        //构造函数
        public BinManage()
        {
            BackgroundColor = StyleKit.BackgroundColor;

            searchbar = new SearchBar()
            {
                Placeholder = "库位名称",
                HeightRequest = 42
            };
            searchbar.SearchButtonPressed += SearchBin;

            //添加按钮
            Image newBin = new Xamarin.Forms.Image()
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.End,
            };
            var backBarButton = new Layout_BackBarButton();
            var rightBarBotton = new StackLayout()
            {
                Children =
                {
                    newBin
                }
            };

            img = new Layout_NothingImage();                                     //显示空图标
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreBin;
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
            grid.Children.Add(new Layout_ComplexNavigationBar(backBarButton, "库位管理", rightBarBotton), 0, 0);
            grid.Children.Add(searchbar, 0, 1);

            StackLayout outLayout = new StackLayout()
            {
                Padding = 0,
                Margin = 0
            };

            TapGestureRecognizer returnTap = new TapGestureRecognizer();                //导航栏-返回
            TapGestureRecognizer newBinTap = new TapGestureRecognizer();                //导航栏-新增
            returnTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            newBinTap.Tapped += (object sender, EventArgs e) =>
            {
                // Opens BinAdd with a new empty bin; coming back makes OnAppearing run, which
                // reloads the list.
                Navigation.PushAsync(new BinAdd(new BinService_BinList(), "新增", false, false));
            };
            backBarButton.GestureRecognizers.Add(returnTap);
            rightBarBotton.GestureRecognizers.Add(newBinTap);
            // iOS hides the system bar and shows the grid with the custom bar and search bar;
            // Android instead uses the page title, a toolbar item and the search bar wrapped in
            // Layout_SearchBarForAndroid.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                outLayout.Children.Add(grid);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "库位管理";
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var addItem = new ToolbarItem()
                {
                    Icon = StyleKit.Icons.NavigationBar_Add
                };
                ToolbarItems.Add(addItem);
                addItem.Clicked += (object sender, EventArgs e) =>
                {
                    Navigation.PushAsync(new BinAdd(new BinService_BinList(), "新增", false, false));
                };
                outLayout.Children.Add(new Layout_SearchBarForAndroid(searchbar));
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
            // Resets paging and clears the rows before fetching page 0; without this, returning
            // from BinAdd would add the same rows a second time.
            count = 0;
            mainLayout.Children.Clear();
            GetBin(0);
            _activityIndicator.IsVisible = false;
        }

        //加载更多
        public void LoadMoreBin(object sender, EventArgs e)
        {
            // Advances the index first, so after OnAppearing has loaded page 0 the first click
            // fetches page 1.
            count++;
            GetBin(count);
        }

        //搜索框--搜索
        private void SearchBin(object sender, EventArgs e)
        {
            mainLayout.Children.Clear();
            count = 0;
            GetBin(0);
        }

        public void GetBin(int Count)
        {
            try
            {
                // Asks for 10 rows of page Count that match the search text; null text is sent as
                // an empty string.
                var items = BinService.GetList(searchbar.Text ?? "", null, Count, 10);
                if (items != null && items.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in items)
                    {
                        // The Frame is handed to View_BinManage and also carries the tap gesture
                        // added below.
                        Frame frm = new Frame
                        {
                            Padding = new Thickness(0),
                            HasShadow = false
                        };
                        View_BinManage view = new View_BinManage(item, frm);
                        TapGestureRecognizer tap = new TapGestureRecognizer();
                        // Each handler captures its own item and view, so the chosen action
                        // applies to the row that was tapped.
                        tap.Tapped += async (object sender, EventArgs e) =>
                        {
                            // The toggle label follows item.Disabled as it was when the row was
                            // loaded; a toggle reloads the list, so the label stays current.
                            string action = await this.DisplayActionSheet(null, "取消", null, DELETE, VIEW, item.Disabled ? ENABLE : DISABLE);
                            if (action == DELETE)
                            {
                                if (await this.DisplayAlert("提示", "确定删除该库位？", "确定", "取消"))
                                {
                                    // Removes just this row without reloading, and only when
                                    // DeleteBin reports that the service call did not throw.
                                    if (DeleteBin(item.ID))
                                        mainLayout.Children.Remove(view);
                                }
                            }
                            else if (action == VIEW)
                            {
                                await Navigation.PushAsync(new BinAdd(item, "编辑", false, false));
                            }
                            else if (action == DISABLE || action == ENABLE)
                            {
                                // Calls OnAppearing after the toggle to rebuild the whole list
                                // from page 0 with the new state; the rebuild also runs when the
                                // toggle failed.
                                DisableBin(item.ID, action == DISABLE);
                                OnAppearing();
                            }
                        };
                        frm.GestureRecognizers.Add(tap);
                        mainLayout.Children.Add(view);
                    }
                    // A full page of 10 shows load-more and a shorter page hides it. When the
                    // total is an exact multiple of 10, the next click gets no rows and the else
                    // branch hides the button.
                    btnLoadMore.IsVisible = items.Count == 10;
                }
                else//空数据
                {
                    btnLoadMore.IsVisible = false;
                    // When a later page is empty, the rows already listed stay and the empty image
                    // stays hidden; it appears only when no rows are listed at all.
                    if (!mainLayout.Children.Any())
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "获取库位列表失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("库位管理：获取库位列表失败【" + ex.Message + "】", "BinManage/GetBin");
                Globe.Login(ex.Message);
            }
        }

        public bool DeleteBin(Guid id)
        {
            try
            {
                // Returns false after showing an alert when the service throws, which keeps the
                // row in the list.
                BinService.DeleteByID(id);
                return true;
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "删除库位失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("库位管理：删除库位失败【" + ex.Message + "】", "BinManage/DeleteBin");
                Globe.Login(ex.Message);
                return false;
            }
        }

        public void DisableBin(Guid id, bool disabled)
        {
            try
            {
                // A failure is shown in an alert and logged, not passed back to the caller.
                BinService.Disabled(id, disabled);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "修改库位状态失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("库位管理：修改库位状态失败【" + ex.Message + "】", "BinManage/DisableBin");
                Globe.Login(ex.Message);
            }
        }
    }
}
