/*
 * Shows a customer list that loads ten at a time from CustomerService.Search, filtered by the
 * search bar text, and lets the user delete a customer or open it in CustomerAdd. The constructor
 * builds the layout once. OnAppearing, the search button, clearing the search text and the
 * load-more button all call GetCustomer with a page number kept in the shared count field.
 * GetCustomer appends rows to mainLayout and decides whether the load-more button and the empty
 * image are visible. Each row's tap handler opens an action sheet that leads to DeleteCustomer or
 * to CustomerAdd. Service errors raise an alert, are logged and are passed to Globe.Login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using CYRAFEN.Trans;
using ZALNOVEX.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Layout;
using Rg.Plugins.Popup.Extensions;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;

namespace CYRAFEN
{
    public class CustomerManage : ContentPage

    {
        Xamarin.Forms.Button btnLoadMore;
        ActivityIndicator _activityIndicator;
        public SearchBar searchbar;
        /// <summary>
        /// Action-sheet labels; the tap handler compares the string DisplayActionSheet returns
        /// against these same fields, so the shown text and the checks stay in step.
        /// </summary>
        string DELETE = "删除";
        string VIEW = "查看";
        string EDIT = "编辑";
        /// <summary>
        /// Page number of the last loaded page, passed to Search as its third argument; reset to 0
        /// for a fresh list and incremented by load-more.
        /// </summary>
        int count;
        Xamarin.Forms.StackLayout mainLayout;
        public Xamarin.Forms.Image img;
        /// <summary>
        /// Counts TextChanged events so that TextChangedSearch can skip the first one.
        /// </summary>
        public int index = 0;

        public CustomerManage()
        {

            #region init
            BackgroundColor = StyleKit.BackgroundColor;

            searchbar = new SearchBar()
            {
                Placeholder = "客户名称／编号",
                HeightRequest = 42,
            };


            searchbar.SearchButtonPressed += SearchCustomer;
            searchbar.TextChanged += TextChangedSearch;



            Image ConfirmButton = new Image
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 18,
                WidthRequest = 18

            };

            var BackBarButton = new Layout_BackBarButton();
            var CreateButtonLayout = new StackLayout
            {
                Children = { ConfirmButton }
            };
            img= new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreCustomer;

            _activityIndicator = new Layout_ActivityIndicator();

            // Holds one View_CustomerManage row per loaded customer; it is cleared before each
            // fresh load and appended to by load-more.
            mainLayout = new StackLayout
            {
                WidthRequest = Normal.Globe.ScreenWidth,
                Margin = 5,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            //sv 定义界面框架
            var sv = new ScrollView
            {
                Padding = 0,
                Margin = 0,
                HeightRequest = Normal.Globe.ScreenHeight,
                Content = new StackLayout
                {
                    Children = { mainLayout, btnLoadMore }
                }
            };


            #endregion

         

            // Two auto-height rows: the custom navigation bar on top and the search bar below;
            // only the iOS branch adds this grid to the page.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                }
            };


            grid.Children.Add(new Layout_ComplexNavigationBar(BackBarButton, "客户管理", CreateButtonLayout), 0, 0);
            grid.Children.Add(searchbar, 0, 1);

            //定义根目录

            var RootStackLayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,

            };
            #region  ios

            // iOS hides the native navigation bar and uses the grid with its custom back and add
            // buttons; Android uses the native title, a toolbar add item and a wrapped search bar
            // instead.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                RootStackLayout.Children.Add(grid);
            }
            #endregion

            #region  android
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "客户管理";
                searchbar.BackgroundColor = Xamarin.Forms.Color.White;
                searchbar.PlaceholderColor = Xamarin.Forms.Color.Gray;
                searchbar.FontSize = 0.4 * Normal.Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var SearchBarLayout = new Layout_SearchBarForAndroid(searchbar);

                var ToolBarItem_AndroidAdd = new ToolbarItem
                {
                    Icon = StyleKit.Icons.NavigationBar_Add
                };
                this.ToolbarItems.Add(ToolBarItem_AndroidAdd);
                ToolBarItem_AndroidAdd.Clicked += (sender, e) => {
                    // Opens CustomerAdd with a new empty customer object, the same action as the
                    // iOS add button.
                    Navigation.PushAsync(new CustomerAdd(new CustomerService_Customer(), "新增"));
                };

                RootStackLayout.Children.Add(SearchBarLayout);

            }
            #endregion

            // Under the header come the activity indicator, then the empty-list image, then the
            // scrolling list with its load-more button.
            RootStackLayout.Children.Add(_activityIndicator);
            RootStackLayout.Children.Add(img);
            RootStackLayout.Children.Add(sv);

            var tgrBack = new TapGestureRecognizer();
            var tgrAdd = new TapGestureRecognizer();

            tgrBack.Tapped += (sender, e) => {
                Navigation.PopAsync();
            };



            tgrAdd.Tapped += (sender, e) => {

                Navigation.PushAsync(new CustomerAdd(new CustomerService_Customer(), "新增"));
            };


            // These taps only matter on iOS, because the grid holding these buttons is never added
            // on Android.
            BackBarButton.GestureRecognizers.Add(tgrBack);
            CreateButtonLayout.GestureRecognizers.Add(tgrAdd);

            var MainLayout = new StackLayout();
            MainLayout.Children.Add(RootStackLayout);
            Content = MainLayout;

        
        }

        #region 方法

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads from the first page each time the page is shown, so the list is rebuilt
            // after returning from CustomerAdd.
            count = 0;
            mainLayout.Children.Clear();
            GetCustomer(count);
            _activityIndicator.IsVisible = false;
        }



        void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            // The first TextChanged event is ignored. After that, only a blank text reloads the
            // full list; typed text waits for the search button. For example, typing "a" (index 1)
            // is skipped, and deleting it (index 2, blank) reloads page 0.
            index += 1;
            if (index == 1)
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(searchbar.Text))
            {
                mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetCustomer(0);
                _activityIndicator.IsVisible = false;
            }
        }
        public void SearchCustomer(object sender, EventArgs e)
        {
            // A new search clears the shown rows and starts again from page 0.
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetCustomer(0);
            _activityIndicator.IsVisible = false;
        }

        //点击加载更多
        public void LoadMoreCustomer(object sender, EventArgs e)
        {
            // Appends the next page to the existing rows without clearing them.
            count = count + 1;

            GetCustomer(count);
        }

        //获取客户列表
        public void GetCustomer(int Count)
        {
            try
            {
                var text = searchbar.Text;
                if (String.IsNullOrWhiteSpace(text))
                {
                    // Whitespace-only text is turned into an empty string before it is sent to
                    // Search.
                    text = "";
                }

                // The page size of 10 here must match the Count == 10 check below that decides
                // whether more pages may exist.
                var CustomerList = Service.CustomerService.Search(text, 10, Count);



                if (CustomerList != null && CustomerList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in CustomerList)
                    {
                        var frm = new Frame { Padding = new Thickness(0), HasShadow = false };
                        var view = new View_CustomerManage(item, frm);
                        var tgr = new TapGestureRecognizer();
                        tgr.Tapped += async (sender, e) =>
                        {
                            // Briefly shifts the shared layout of View_CustomerManage and shows
                            // the frame's shadow for 100 ms as tap feedback before the action
                            // sheet opens.
                            View_CustomerManage.layout.Margin = new Thickness(0.4, 0, 0, 0);
                            frm.HasShadow = true;
                            await Task.Delay(100);
                            frm.HasShadow = false;
                            View_CustomerManage.layout.Margin = new Thickness(0);
                            var action = "";
                            // iOS shows delete as the sheet's destructive button; Android lists
                            // delete and view as ordinary buttons. Cancel returns a string that
                            // matches neither label, so nothing happens.
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                var actions = new string[] { VIEW };
                                action = await DisplayActionSheet(null, "取消", DELETE, actions);
                            }
                            else if (Device.RuntimePlatform == Device.Android)
                            {
                                var actions = new string[] { DELETE, VIEW };
                                action = await DisplayActionSheet(null, "取消", null, actions);

                            }

                            if (action == DELETE)
                            { 

                                var ok = await this.DisplayAlert("提示", "确定删除该客户？", "确定", "取消");
                                if (ok)
                                { 

                                    // The row is removed only when DeleteCustomer reports success.
                                    // The list is not reloaded, so count and the paging stay as
                                    // they were.
                                    if (DeleteCustomer(item.ID))
                                        mainLayout.Children.Remove(view);
                                }
                               
                            }

                            else if (action == VIEW)
                            {
                                // Opens the existing customer in CustomerAdd in edit mode.
                                await this.Navigation.PushAsync(new CustomerAdd(item, "编辑"));

                            }




                        };
                        frm.GestureRecognizers.Add(tgr);
                        mainLayout.Children.Add(view);
                    }

                    // A full page means more may follow. For example, with 23 matches, the loads
                    // return 10, 10 and 3 rows, and the third load hides the button. A page of
                    // more than 10 leaves the button as it was.
                    if (CustomerList.Count == 10)//加载更多按钮是否显示
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (CustomerList.Count < 10)//加载更多按钮是否显示
                    {
                        btnLoadMore.IsVisible = false;
                    }

                }
                else
                {
                 

                    // An empty page hides load-more, but the empty image shows only when no rows
                    // are already listed, so an empty later page keeps the earlier rows.
                    btnLoadMore.IsVisible = false;
                    
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {

                        img.IsVisible = true;
                    }


                }
            }
            catch (Exception e)
            {
                // The alert is not awaited; the error is then logged and passed to Globe.Login.
                DisplayAlert("出错啦", "获取客户列表失败" + Globe.MessageFormat(e.Message), "确定");
                Globe.LogDebugError("库户管理：获取客户列表失败【" + e.Message + "】", "CustomerManage/GetCustomer");
                Globe.Login(e.Message);
                return;
            }
        }

        //删除客户信息
        public bool DeleteCustomer(Guid CustomerID)
        {
            try
            {
                // Returns true unless Delete throws; on an exception the error is shown, logged
                // and passed to Globe.Login, and false is returned.
                Service.CustomerService.Delete(CustomerID);
                return true;

            }
            catch (Exception e)
            {
                DisplayAlert("出错啦", "删除客户失败" + Globe.MessageFormat(e.Message), "确定");
                Globe.LogDebugError("客户管理：删除客户失败【" + e.Message + "】", "CustomerManage/DeleteCustomer");
                Globe.Login(e.Message);
                return false;
            }

        }

        #endregion
    }


}
