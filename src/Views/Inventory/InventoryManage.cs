/*
 * Shows a paged, searchable inventory list with barcode and QR scanning. The constructor builds a
 * one-column grid whose rows hold an iOS-only custom navigation bar, the search bar, a busy
 * indicator, and either the scrolling result list or an empty-state image. Android uses the system
 * bar and a toolbar item instead. Every load path (appearing, search button, blank search text,
 * pull-down, load more, scan) ends in GetInventoryList, which reads the search text, the ISQRCODE
 * mode flag and a page number. Callers that start a fresh query clear orderLayout and reset count
 * first, because GetInventoryList only appends.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Collections.Generic;
using CYRAFEN.Normal;
using CYRAFEN.Trans.Trans_Views;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Service;
using ZALNOVEX.Trans.Trans_Layout;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;

namespace CYRAFEN.Views.Inventory
{
    public class InventoryManage:ContentPage
    {
        #region 变量
        private StackLayout orderLayout;
        /// <summary>
        /// Zero-based page number last requested; OnLoadMore increments it and every fresh load
        /// resets it to 0.
        /// </summary>
        public int count;
        public SearchBar searchbar;
        private Button btnLoadMore;
        public Image img;
        /// <summary>
        /// Counts search bar text changes so TextChangedSearch can skip the first one; the scanner
        /// handlers declare their own local index that hides this field.
        /// </summary>
        public int index;
        /// <summary>
        /// When true, GetInventoryList treats the search text as a Guid and does a single-item
        /// lookup instead of a paged text search; any text change clears it, so scan handlers must
        /// set it after the text.
        /// </summary>
        public bool ISQRCODE;
        private ActivityIndicator _activityIndicator;
        /// <summary>
        /// Pull-to-refresh latch, set when a refresh fires and cleared only when the scroll returns
        /// to the top, so one pull triggers one reload.
        /// </summary>
        public bool hasscolled;
        public Grid gid;
        public ScrollView cellwap;
        #endregion

        public InventoryManage()
        {
            BackgroundColor = Normal.StyleKit.BackgroundColor;
            searchbar = new SearchBar{Placeholder="名称／编号／条码",HeightRequest=42};
           
            searchbar.TextChanged += TextChangedSearch;
            searchbar.SearchButtonPressed += SearchInventory;
            var button = new Image
            {
                Source = Normal.StyleKit.Icons.QRCode,
                HorizontalOptions = LayoutOptions.End
            };
            var btnLeftIcon = new Layout_BackBarButton();
            var btnRightIcon = new StackLayout
            {
                Children = { button }
            };
            img = new Layout_NothingImage();
            btnLoadMore = new Layout_LoadMoreButton();
            btnLoadMore.Clicked += OnLoadMore;
            _activityIndicator = new Layout_ActivityIndicator();

            orderLayout = new StackLayout{ WidthRequest=Globe.ScreenWidth,VerticalOptions=LayoutOptions.StartAndExpand};
            // Row 3 content: results followed by the load-more button, so the button always sits
            // below the last loaded item.
            cellwap = new ScrollView
            {
                Padding= 0,
                Margin=0,
                HeightRequest= Globe.ScreenHeight,
                Content= new StackLayout
                {
                    Children =
                    {
                        orderLayout,
                        btnLoadMore
                    }
                }
            };
            cellwap.Scrolled+=  (object sender, ScrolledEventArgs e) => 
            {
                // A pull more than 80 units above the top (negative ScrollY) restarts from page 0;
                // without the latch, every Scrolled event of the same pull would reload again.
                if (hasscolled==false&&cellwap.ScrollY<-80)
                {
                    _activityIndicator.IsVisible= true;
                    //从数据跟新数据
                    orderLayout.Children.Clear();
                    count = 0;
                    GetInventoryList(0,10);
                    _activityIndicator.IsVisible= false;
                    hasscolled=true;
                }
                if (cellwap.ScrollY==0)
                {
                    hasscolled=false;
                }
            };
            // Row 0 holds the iOS custom bar, row 1 the search bar, row 2 the indicator, row 3 the
            // list or the empty image; all rows size to their content.
            gid=new Grid
            {
                RowSpacing=0,
                ColumnSpacing = 0,
                Padding=0,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height=GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height=GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height=GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height=GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height=GridLength.Auto
                    }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width=GridLength.Auto
                    }
                }
            };

            #region 根据平台绘制不同的navigationbar
            //如果是Android设备
            if(Device.RuntimePlatform == Device.Android)
            {
                Title = "商品库存";

                searchbar.BackgroundColor = Color.White;
                searchbar.PlaceholderColor = Color.Gray;
                searchbar.FontSize = 0.4 * Globe.Rem;
                searchbar.Margin = new Thickness(0, 10, 0, 8);
                var searchcell = new Layout_SearchBarForAndroid (searchbar);

                NavigationPage.SetBackButtonTitle(this, "返回");
                var toolbarItem = new ToolbarItem();
                toolbarItem.Icon = Normal.StyleKit.Icons.QRCode;
                ToolbarItems.Add(toolbarItem);
                gid.Children.Add(searchcell, 0, 1);
                toolbarItem.Clicked+= async  (sender,e) =>
                {
                    // Clearing the text raises TextChanged, which resets ISQRCODE and, once the
                    // first change has passed, reloads the full list.
                    searchbar.Text="";
                    // Scan-local counter: the scanner can report a code more than once before
                    // scanning stops, and only the first report is handled.
                    int index = 0;
                    var ScannerPage = new ZXingScannerPage();
                    ScannerPage.Title = "二维码／条码";
                    ScannerPage.OnScanResult += (result) => {
                        ScannerPage.IsScanning=false;
                        Device.BeginInvokeOnMainThread (()=>{
                            index++;
                            if(index==1)
                            {
                                // Results are not loaded here; when this page appears again after
                                // the pop, OnAppearing reloads page 0 with the text and flag set
                                // below.
                                Navigation.PopAsync();
                                // Keeps the text before the first comma. Example: "A" gives "A",
                                // equal to the whole text, so it is a plain text search; "A,B"
                                // gives "A", which differs, so "A" is used as a Guid lookup.
                                var result_temp=result.Text.Split(new char[]{ ','})[0];
                                if(result_temp == result.Text)
                                {
                                    ISQRCODE=false;
                                    searchbar.Text=result.Text;
                                }
                                else 
                                {
                                    // The text is set before the flag because setting it raises
                                    // TextChanged, which clears ISQRCODE; the reverse order would
                                    // leave the flag false.
                                    searchbar.Text = result_temp;
                                    ISQRCODE=true;
                                }
                                _activityIndicator.IsVisible= true;
                            }      
                        });
                    };
                    await Navigation.PushAsync(ScannerPage);
                };
            }
            //如果是IOS设备
            else if(Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                gid.Children.Add(new Layout_ComplexNavigationBar(btnLeftIcon,"商品库存",btnRightIcon), 0, 0);
                // The system navigation bar is hidden, so back and scan are handled by the tap
                // gestures attached to the custom bar's icons below.
                NavigationPage.SetHasNavigationBar(this, false);
                gid.Children.Add(searchbar, 0, 1);
            }
            #endregion
            gid.Children.Add(_activityIndicator, 0, 2);

            var gestureleft = new TapGestureRecognizer();//解耦不同控件的GestureRecognizer
            var gestureright = new TapGestureRecognizer();
            gestureleft.Tapped += (sender, e) => {
                Navigation.PopAsync();//返回上页面
            };
            // Same scan flow as the Android toolbar item, reached through the iOS bar's right
            // icon, with the same text-then-flag order.
            gestureright.Tapped+= async (sender,e) =>
            {
                searchbar.Text="";
                int index = 0;
                var ScannerPage = new ZXingScannerPage();
                ScannerPage.Title = "二维码／条码";
                ScannerPage.OnScanResult += (result) =>{
                    ScannerPage.IsScanning=false;
                    Device.BeginInvokeOnMainThread (()=>{
                        index++;
                        if(index==1)
                        {
                            Navigation.PopAsync();
                            var result_temp=result.Text.Split(new char[]{ ','})[0];
                            if(result_temp == result.Text)
                            {
                                ISQRCODE=false;
                                searchbar.Text=result.Text;
                            }
                            else
                            {
                                searchbar.Text = result_temp;
                                ISQRCODE=true;
                            }
                            _activityIndicator.IsVisible= true;
                        }                
                    });
                                                
                };
                await Navigation.PushAsync(ScannerPage);
            };

            // Both icons are placed only in the iOS bar, so these gestures take effect only there.
            btnLeftIcon.GestureRecognizers.Add(gestureleft);
            btnRightIcon.GestureRecognizers.Add(gestureright);

            Content = gid;
        }
            
        #region 函数
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Every appearance, including the return from the scanner, restarts from page 0 with
            // the current text and mode.
            count=0;
            orderLayout.Children.Clear();
            GetInventoryList(count,10);
            _activityIndicator.IsVisible= false;
        }
        private void TextChangedSearch(object sender,TextChangedEventArgs e)
        {
            ISQRCODE = false;
            // The first text change is skipped. Later changes reload the full list only when the
            // text becomes blank; non-blank text waits for the search button.
            index++;
            if(index==1)
            {
                return;
            }
            if(string.IsNullOrWhiteSpace(searchbar.Text))
            {
                
                ISQRCODE = false;
                _activityIndicator.IsVisible= true;
                cellwap.IsVisible= false;
                orderLayout.Children.Clear();
                count = 0;
                GetInventoryList(0,10);
                _activityIndicator.IsVisible= false;
                cellwap.IsVisible= true;
            }
        }
        public void SearchInventory(Object sender, EventArgs e)
        {
            // A new search replaces results, so the list is cleared and paging restarts at page 0.
            orderLayout.Children.Clear();
            _activityIndicator.IsVisible= true;
            count = 0;
            GetInventoryList(0,10);
            _activityIndicator.IsVisible= false;
        }
        public void OnLoadMore(Object sender, EventArgs e)
        {
            // Appends the next page without clearing; after a fresh load of page 0, the first
            // press requests page 1, the next page 2.
            count++;
            GetInventoryList(count,10);
        }
        /// <summary>
        /// Count is the page number and Size the page length. Results are appended to orderLayout,
        /// and row 3 is switched between the list and the empty image depending on whether anything
        /// is shown.
        /// </summary>
        public void GetInventoryList (int Count,int Size)
        {
            try
            {
                if(ISQRCODE==false)
                {
                    if(string.IsNullOrWhiteSpace(searchbar.Text))
                    {
                        // Blank or whitespace text becomes an empty string, so the text search
                        // receives "" and returns the unfiltered list.
                        searchbar.Text="";
                    }
                    var list = InventoryService.Search(searchbar.Text,Count,Size);
                    if((list!=null)&&(list.Count!=0))
                    {
                        gid.Children.Remove(img);
                        foreach(var item in list)
                        {
                            orderLayout.Children.Add(new View_InventoryManage(item));
                        }
                        // A full page of 10 means more may follow, so load more is shown; a
                        // shorter page ends paging. The check uses the literal 10, not Size, and a
                        // larger page leaves the button unchanged.
                        if(list.Count==10)
                        {
                            btnLoadMore.IsVisible= true;
                        }
                        else if(list.Count<10)
                        {
                            btnLoadMore.IsVisible= false;
                        }
                        // The list is added to row 3 only if absent, since earlier loads may
                        // already have placed it there or swapped it for the image.
                        if (!gid.Children.Contains(cellwap))
                            gid.Children.Add(cellwap, 0, 3);
                    }
                    else 
                    {
                        btnLoadMore.IsVisible= false;
                        // The empty image replaces the list only when nothing is displayed; an
                        // empty later page keeps the earlier results on screen.
                        if(orderLayout.Children==null||orderLayout.Children.Count==0)
                        {
                            img.IsVisible= true;
                            gid.Children.Remove(cellwap);
                            if (!gid.Children.Contains(img))
                                gid.Children.Add(img, 0, 3);
                        }
                    }
                }
                else
                {
                    if(string.IsNullOrWhiteSpace(searchbar.Text))
                    {
                        return;
                    }
                    // The text must parse as a Guid, or the constructor throws and the catch below
                    // reports it; the lookup yields a single item rather than a list.
                    var list = InventoryService.QRCodeInventorySearch(new Guid(searchbar.Text));
                    if(list!=null)                   {
                        gid.Children.Remove(img);
                        if (!gid.Children.Contains(cellwap))
                            gid.Children.Add(cellwap, 0, 3);
                        orderLayout.Children.Add(new View_InventoryManage(list));
                        // A single scanned item has no further pages, so load more is hidden.
                        btnLoadMore.IsVisible= false;
                    }
                    else 
                    {
                        btnLoadMore.IsVisible= false;
                        if(orderLayout.Children==null||orderLayout.Children.Count==0)
                        {
                            img.IsVisible= true;
                            gid.Children.Remove(cellwap);
                            if (!gid.Children.Contains(img))
                                gid.Children.Add(img, 0, 3);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad Guid or a service error, shows an alert, logs the
                // message with this method's location, and passes the message to Globe.Login.
                DisplayAlert("出错啦","查询库存失败"+Globe.MessageFormat(ex.Message),"确定");
                Globe.LogDebugError("库存管理：查询库存失败【"+ex.Message+"】","InventoryManage/GetInventoryList");
                Globe.Login(ex.Message);
            }
        }
        #endregion
    }
}
