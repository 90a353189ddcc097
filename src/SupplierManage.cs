/*
 * Shows a searchable, paged list of suppliers with delete and view actions on each row, and a way
 * to add a supplier. The constructor builds a header that depends on the platform: a custom grid
 * bar on iOS, or a page title and toolbar item on Android. Below the header sit the activity
 * indicator, the empty-state image, and a scroll view holding mainLayout and the load-more button.
 * Each full reload (OnAppearing, a search press, clearing the search text) clears mainLayout,
 * resets count to 0 and calls GetSupplier. LoadMoreSupplier instead increments count and appends
 * rows. GetSupplier reads searchbar.Text on every call, so later batches use whatever text is in
 * the box at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using ZALNOVEX.Trans.Trans_Layout;

namespace CYRAFEN
{
    public class SupplierManage : ContentPage
    {
        StackLayout mainLayout;
        Button btnLoadMore;
        ActivityIndicator _activityIndicator;
        public SearchBar searchbar;
        /// <summary>
        /// Counter passed to SupplierService.Search: 0 after any reload, plus one for each Load
        /// More press.
        /// </summary>
        int count;
        /// <summary>
        /// DELETE and VIEW serve both as action sheet button labels and as the values the result is
        /// compared against, so each label must match its comparison.
        /// </summary>
        string DELETE = "删除";
        string VIEW = "查看";
        string EDIT = "编辑";

        public SupplierManage ()
        {
            BackgroundColor = StyleKit.BackgroundColor;

            searchbar = new SearchBar
            {
                Placeholder = "供应商名称／编号",
                HeightRequest = 42
            };


            searchbar.SearchButtonPressed += SearchSupplier;
            searchbar.TextChanged += TextChangedSearch;

           
            Image image = new Image()
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.End
            };
            Layout_BackBarButton layout_BackBarButton = new Layout_BackBarButton();
            // Wraps the add icon so the tap recognizer attached further down has an area to catch
            // taps; this is the add button used on iOS.
            StackLayout stackLayout = new StackLayout()
            {
                Children = { image }
            };
            // Empty-state image; GetSupplier shows it only when a search returns nothing and
            // mainLayout holds no rows.
            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreSupplier;
            _activityIndicator = new Layout_ActivityIndicator();

            mainLayout = new StackLayout
            {
                WidthRequest = Globe.ScreenWidth,
                Margin = 5,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            ScrollView scrollView = new ScrollView()
            {
                HeightRequest = Globe.ScreenHeight,
                Padding = 0,
                Margin = 0,
                Content = new StackLayout
                {
                    Children = { mainLayout, btnLoadMore
                    }
                },
            };
            var bar = new Grid
            {
                RowSpacing = 0, ColumnSpacing = 0,Padding =0,
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                },
                ColumnDefinitions = {
                    new ColumnDefinition {Width=GridLength.Auto }
                }
            };
            // Row 0 holds the navigation bar with the back button, title and add icon; row 1 holds
            // the search bar. The grid is put on the page only for iOS.
            bar.Children.Add(new Layout_ComplexNavigationBar(layout_BackBarButton, "供应商管理", stackLayout), 0, 0);
            bar.Children.Add(searchbar, 0, 1);

            
            StackLayout _stackLayout = new StackLayout { Padding = 0, Margin = 0 };
            // Only iOS and Android get a header; on any other platform neither the bar nor the
            // search box is added, though the list still loads.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                _stackLayout.Children.Add(bar);
            }

            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "供应商管理";                    
                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                // On Android the styled search bar goes inside this wrapper, and the wrapper is
                // what gets added to the page.
                var android_searchbar = new Layout_SearchBarForAndroid(searchbar);

                var toolbarItem = new ToolbarItem();
                toolbarItem.Icon = StyleKit.Icons.NavigationBar_Add;
                ToolbarItems.Add(toolbarItem);
                toolbarItem.Clicked += async (sender, e) =>
                {
                    await Navigation.PushAsync(new SupplierAdd(new SupplierService_Supplier(), "新增"));
                };
                _stackLayout.Children.Add(android_searchbar);
            }

            // Stacking order: header, then indicator, then empty image, then the scrolling list
            // with Load More at its bottom.
            _stackLayout.Children.Add(_activityIndicator);
            _stackLayout.Children.Add(this.img);
            _stackLayout.Children.Add(scrollView);

            TapGestureRecognizer layout_BackBarButton_tapped2 = new TapGestureRecognizer();

            TapGestureRecognizer layout_BackBarButton_add2 = new TapGestureRecognizer();

            layout_BackBarButton_tapped2.Tapped += async (sender, e) =>
            {
                await Navigation.PopAsync(); //返回
            };
            layout_BackBarButton_add2.Tapped += async (sender, e) =>
            {
                await Navigation.PushAsync(new SupplierAdd(new SupplierService_Supplier(), "新增"));
            };
            // The back button pops this page and the add icon pushes SupplierAdd with a new, empty
            // supplier.
            layout_BackBarButton.GestureRecognizers.Add(layout_BackBarButton_tapped2);
            stackLayout.GestureRecognizers.Add(layout_BackBarButton_add2);
            var _layoutMain = new StackLayout();
            _layoutMain.Children.Add(_stackLayout);

            this.Content = _layoutMain;
        }

        /// <summary>
        /// Reloads from the first batch each time the page appears, including on return from
        /// SupplierAdd, so rows are rebuilt from the service rather than kept.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            count = 0;
            mainLayout.Children.Clear();

            GetSupplier(count);

            _activityIndicator.IsVisible = false;
        }

        /// <summary>
        /// Appends the next batch without clearing: count goes from 0 to 1 and Search is called
        /// with (text, 10, 1).
        /// </summary>
        public void LoadMoreSupplier(object sender, EventArgs e)
        {
            count += 1;
            GetSupplier(count);
        }

        /// <summary>
        /// The first TextChanged event is ignored. After that, only a change that leaves the box
        /// blank reloads the unfiltered list; non-blank text waits for SearchSupplier.
        /// </summary>
        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            index++;
            if (index == 1)
            { return; }

            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                mainLayout.Children.Clear();

                _activityIndicator.IsVisible = true;
                count = 0;
                GetSupplier(0);
                _activityIndicator.IsVisible = false;
            }
        }
        private void SearchSupplier(object sender, EventArgs e)
        {
            mainLayout.Children.Clear();

            // GetSupplier runs synchronously, so the indicator is shown and hidden around that
            // single call.
            _activityIndicator.IsVisible = true;
            count = 0;
            GetSupplier(0);
            _activityIndicator.IsVisible = false;
        }

        /// <summary>
        /// Fetches one batch via SupplierService.Search and appends a tappable row per supplier.
        /// For example, a first call that returns 10 items shows Load More; the next call with
        /// Count 1 returning 4 items appends them and hides Load More. Any exception is shown in an
        /// alert, logged and passed to Globe.Login, and rows already added stay.
        /// </summary>
        public void GetSupplier(int Count)
        {
            try
            {
                var text = searchbar.Text;
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Blank or whitespace text becomes an empty string before searching.
                    text = "";
                }
                List<SupplierService_Supplier> SupplierList = SupplierService.Search(text, 10, Count);
                if (SupplierList != null && SupplierList.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in SupplierList)
                    {                         
                            // Each row gets its own Frame; the tap handler captures this row's
                            // frm, view and item.
                            var frm = new Frame
                            {
                                Padding = new Thickness(0),
                                HasShadow = false,
                            };
                            var view = new View_SupplierManage(item, frm);
                            var tap = new TapGestureRecognizer();
                            tap.Tapped += async (sender, e) =>
                            {
                                // Brief press feedback: a shadow and a small margin shift for 100
                                // ms, restored before the action sheet opens. layout is a static
                                // member of View_SupplierManage, not part of this row's view.
                                View_SupplierManage.layout.Margin = new Thickness(0.4, 0, 0, 0);
                                frm.HasShadow = true;
                                await Task.Delay(100);

                                frm.HasShadow = false;
                                View_SupplierManage.layout.Margin = 0;
                                string action = "";
                                // On iOS DELETE is passed as the destruction button. On Android
                                // there is no destruction button and both labels are ordinary
                                // buttons. In both cases the returned text is compared with DELETE
                                // and VIEW, and cancelling matches neither.
                                if (Device.RuntimePlatform == Device.iOS)
                                { action = await DisplayActionSheet(null, "取消", DELETE, VIEW); }

                                else if (Device.RuntimePlatform == Device.Android)
                                { action = await DisplayActionSheet(null, "取消", null, DELETE, VIEW); }

                                if (action == DELETE)
                                {
                                    bool answer = await DisplayAlert("提示", "确定删除该供应商？", "确定", "取消");
                                    if (answer == true)
                                    {
                                        // The row is removed only if DeleteCustomer reports
                                        // success; otherwise it stays, and DeleteCustomer has
                                        // already shown the error.
                                        if (DeleteCustomer(item.ID))
                                            mainLayout.Children.Remove(view);
                                    }
                                }
                                else if (action == VIEW)
                                {
                                    await Navigation.PushAsync(new SupplierAdd(item, "编辑"));
                                }
                            };
                            frm.GestureRecognizers.Add(tap);
                            mainLayout.Children.Add(view);                       
                    }
                    // A full batch of 10 keeps Load More visible; fewer means this batch ends the
                    // results.
                    if (SupplierList.Count == 10)
                    {
                        this.btnLoadMore.IsVisible = true;
                    }
                    else if (SupplierList.Count < 10)
                    {
                        this.btnLoadMore.IsVisible = false;
                    }
                }
                else
                {
                    this.btnLoadMore.IsVisible = false;
                    // An empty later batch keeps the existing rows with the image hidden; the
                    // image appears only when nothing is displayed at all.
                    if (mainLayout.Children == null || mainLayout.Children.Count == 0)
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "获取客户列表失败" + ex.Message, "确定");
                Globe.LogDebugError("供应商管理：获取供应商列表失败【" + ex.Message + "】", "SupplierManage/GetSupplier");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// Returns true when SupplierService.Delete finishes without throwing; on an exception it
        /// alerts, logs, calls Globe.Login and returns false.
        /// </summary>
        public bool DeleteCustomer(Guid CustomerID)
        {
            try
            {
                SupplierService.Delete(CustomerID);
                return true;
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "删除供应商失败" + ex.Message, "确定");
                Globe.LogDebugError("供应商管理：删除供应商失败【" + ex.Message + "】", "SupplierManage/DeleteCustomer");
                Globe.Login(ex.Message);
                return false;
            }
        }

       
        public Image img;
        /// <summary>
        /// Number of TextChanged events seen, used by TextChangedSearch to skip the first one.
        /// </summary>
        public int index=0;
    }
}
