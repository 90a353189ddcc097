/*
 * Builds a form page for entering or editing a customer: each input sits in one row of an
 * eleven-row grid, and the save button copies the inputs onto a customer entity and passes it to
 * CustomerService.Save. Region and tag choices are held in the shared Normal.Globe.Region and
 * Normal.Globe.customerTagList. The constructor resets both, the pushed CustomerRegion and
 * CustomerTag pages are opened from here, and OnAppearing reads both each time the page shows.
 * OnAppearing also fills the fields from the passed data on the first appearance only, redraws the
 * tag row and reloads the entity by ID, so SaveCustomer depends on GetEntity having loaded entity
 * first.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;

namespace CYRAFEN
{
    public class CustomerAdd : ContentPage
    {
        /// <summary>
        /// Customer record loaded by GetEntity on every appearance; SaveCustomer overwrites its
        /// fields and saves it, so it must be loaded before the save button is used.
        /// </summary>
        public CYRAFEN.Data.Customer entity;

        //编辑成员
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry company;
        /// <summary>
        /// The only field SaveCustomer requires to be non-blank; its cell is the one built with the
        /// extra true argument.
        /// </summary>
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry customer;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry phone;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry tel;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry email;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry region;
        /// <summary>
        /// Shows the region; SaveCustomer writes its text to entity.Region. It is filled from the
        /// record on first appearance, or from Normal.Globe.Region when that is not blank.
        /// </summary>
        public Label regionLab;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry address;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry taxID;
        public CYRAFEN.Trans.Trans_Layout.Layout_StyleNoneEntry zipCode;
        /// <summary>
        /// Its state becomes entity.Disabled; the cell holding it is disabled in the constructor,
        /// so here it only reflects the loaded value.
        /// </summary>
        public Switch switchs;
        /// <summary>
        /// Placeholder shown in the tag row while no tags are selected; GetGoodsByNameAndTags swaps
        /// it out for tag chips and puts it back when the list is empty.
        /// </summary>
        public Label lbtag;
        /// <summary>
        /// Horizontal row holding either lbtag or one framed label per selected tag.
        /// </summary>
        public StackLayout btnLayout;
        /// <summary>
        /// Customer passed in by the caller; its values seed the fields on first appearance and its
        /// ID is used to reload entity.
        /// </summary>
        public CYRAFEN.Service.CustomerService_Customer _data;

        /// <summary>
        /// Counts OnAppearing calls so fields are copied from _data only on the first one; later
        /// appearances keep what the user has typed.
        /// </summary>
        public int index = 0;
        public CustomerAdd(CYRAFEN.Service.CustomerService_Customer data, string Title)
        {
            // Both shared selections are reset so values left by an earlier form do not show up
            // here; OnAppearing reads these same globals.
            Normal.Globe.Region = "";
            Normal.Globe.customerTagList = new List<string>();
            _data = data;
            BackgroundColor = CYRAFEN.Normal.StyleKit.TableViewBackgroundColor;

            CYRAFEN.Layout_BackBarButton back = new Layout_BackBarButton();

            lbtag = new Label
            {
                Text = "点击添加",
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = 0.4 * Normal.Globe.Rem,
                FontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.iOS ? Normal.Globe.FontFamily_IOS : "",
                Margin = new Thickness(20, 5, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            btnLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 46,
                Children = { lbtag }
            };

            //新增客户TableView
            company = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell companyCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("公司名称:",
               company);

            customer = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell customerCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("客户名称:",
                customer, true);

            phone = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            phone.Keyboard = Keyboard.Numeric;
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell phoneCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("手机号码:",
                phone);

            tel = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell telCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("固定电话:",
                tel);

            email = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell emailCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("电子邮件:",
                email);

            regionLab = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 0.4 * Normal.Globe.Rem,
                FontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.iOS ? Normal.Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            region = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            region.IsEnabled = false;
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell regionCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("所在区域:",
                  new StackLayout { HeightRequest = 46, Orientation = StackOrientation.Horizontal, Children = { regionLab } });

            address = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell addressCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("所在地址:",
              address);

            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell tagCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell("所属标签:",
                btnLayout);

            switchs = new Switch();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeSwitchCell disableCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeSwitchCell("是否禁用:",
                switchs);
            // The disable row is made non-interactive and greyed, so the disabled state can be
            // seen but not changed on this page.
            disableCel.IsEnabled = false;
            disableCel.BackgroundColor = Color.FromHex("f5f5f5");

            taxID = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell taxIDCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell(" 税     号  :",
              taxID);

            zipCode = new Trans.Trans_Layout.Layout_StyleNoneEntry();
            CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell zipCodeCel = new CYRAFEN.Trans.Trans_Layout.Layout_CustomizeCell(" 邮     编  :",
             zipCode);

            // 创建11行1列单元布局
            Grid allBaseCelLayout = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
            };
            // Eleven auto-height rows in one screen-wide column; rows 0 to 10 each take one cell,
            // in the order added below.
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            allBaseCelLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = Normal.Globe.ScreenWidth });

            allBaseCelLayout.Children.Add(companyCel, 0, 0);
            allBaseCelLayout.Children.Add(customerCel, 0, 1);
            allBaseCelLayout.Children.Add(phoneCel, 0, 2);
            allBaseCelLayout.Children.Add(telCel, 0, 3);
            allBaseCelLayout.Children.Add(emailCel, 0, 4);
            allBaseCelLayout.Children.Add(regionCel, 0, 5);
            allBaseCelLayout.Children.Add(addressCel, 0, 6);
            allBaseCelLayout.Children.Add(tagCel, 0, 7);
            allBaseCelLayout.Children.Add(taxIDCel, 0, 8);
            allBaseCelLayout.Children.Add(zipCodeCel, 0, 9);
            allBaseCelLayout.Children.Add(disableCel, 0, 10);

            // 添加客户按钮
            CYRAFEN.Layout_BottomButton btnSave = new CYRAFEN.Layout_BottomButton("确 认");
            // SaveCustomer runs on each click and returns early without saving when the customer
            // name is blank.
            btnSave.Clicked += SaveCustomer;

            //开始绑定单元
            TapGestureRecognizer backBtnTap = new TapGestureRecognizer();
            TapGestureRecognizer chooseRegionTap = new TapGestureRecognizer();
            TapGestureRecognizer chooseTagTap = new TapGestureRecognizer();
            backBtnTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            // The region page is pushed without awaiting; regionLab is refreshed from
            // Normal.Globe.Region when this page's OnAppearing fires on return.
            chooseRegionTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PushAsync(new CustomerRegion());
            };
            // Whatever remains in Normal.Globe.customerTagList after the tag page closes is drawn
            // as chips on the next OnAppearing and turned into IDs on save.
            chooseTagTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PushAsync(new CustomerTag(true));
            };
            back.GestureRecognizers.Add(backBtnTap);
            regionCel.GestureRecognizers.Add(chooseRegionTap);
            tagCel.GestureRecognizers.Add(chooseTagTap);

            // iOS hides the system navigation bar and draws its own bar with the back button and
            // Title; Android keeps the system bar and only sets base.Title.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only when ScreenHeight is exactly 812 is the save button narrowed by 10, given
                // side and bottom margins, and rounded.
                if (Normal.Globe.ScreenHeight == 812)
                {
                    btnSave.WidthRequest = Normal.Globe.ScreenWidth - 10;
                    btnSave.Margin = new Thickness(5, 0, 5, 20);
                    btnSave.CornerRadius = 22;
                }

                NavigationPage.SetHasNavigationBar(this, false);

                #region 主界面
                Grid layout = new Grid
                {
                    Padding = 0,
                    Margin = 0,
                    RowSpacing = 1,
                    BackgroundColor = CYRAFEN.Normal.StyleKit.TableViewBackgroundColor
                };
                layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                layout.ColumnDefinitions.Add(new ColumnDefinition() { Width = Normal.Globe.ScreenWidth });

                layout.Children.Add(new CYRAFEN.Layout_ComplexNavigationBar(back, Title, new StackLayout()), 0, 0);
                layout.Children.Add(new ScrollView { Content = allBaseCelLayout }, 0, 1);

                StackLayout insert_mainLayout = new StackLayout();
                insert_mainLayout.Children.Add(layout);
                // The centre-and-expand spacer takes the free height, pushing btnSave to the
                // bottom below the grid of bar and scrolling form.
                insert_mainLayout.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                insert_mainLayout.Children.Add(btnSave);
                #endregion
                Content = insert_mainLayout;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Title here is the constructor parameter, so the Android system bar shows the
                // caller's text.
                base.Title = Title;

                #region 主界面
                StackLayout mainLayout = new StackLayout();
                // The scroll view requests the full screen height and expands, which places
                // btnSave after it at the bottom.
                mainLayout.Children.Add(new ScrollView
                {
                    HeightRequest = Normal.Globe.ScreenHeight,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = allBaseCelLayout
                });
                mainLayout.Children.Add(btnSave);
                #endregion
                Content = mainLayout;
            }
        }

        /// <summary>
        /// Runs on first show and again whenever a pushed page is popped back to this one. The
        /// order matters: the region from the global first, then, on the first pass only, the
        /// record's values, which overwrite regionLab and append the record's tag names, then the
        /// tag row is redrawn and the entity reloaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            index++;
            if (!string.IsNullOrWhiteSpace(Normal.Globe.Region))
            {
                // Drops the last character of the stored region before showing it; a
                // seven-character value shows its first six. Blank or whitespace values are
                // skipped, so the label keeps its text.
                regionLab.Text = Normal.Globe.Region.Substring(0, Normal.Globe.Region.Length - 1);

            }
            // On the first appearance with data, the record's values replace the fields, including
            // the regionLab text set just above.
            if (_data != null && index == 1)
            {
                company.Text = _data.CompanyName;
                customer.Text = _data.Name;
                phone.Text = _data.Phone;
                tel.Text = _data.Tel;
                email.Text = _data.Email;
                regionLab.Text = _data.Region;
                address.Text = _data.Address;
                switchs.IsToggled = _data.Disabled;
                taxID.Text = _data.TaxID;
                zipCode.Text = _data.Postcode;

                // The record's tag names are appended to the shared list the constructor emptied,
                // so the chip row and GetTagID start from the existing tags.
                if (_data.Tag != null && _data.Tag.Count != 0)
                {
                    foreach (var item in _data.Tag)
                    {
                        Normal.Globe.customerTagList.Add(item.TagName);
                    }
                }
            }
            // Both run on every appearance, so entity is fetched again each time the page returns.
            GetGoodsByNameAndTags();
            GetEntity();
        }

        #region 方法
        public void GetEntity()
        {
            // Loads the full customer record for _data.ID into entity. On an exception it shows an
            // alert, logs the message and passes it to Normal.Globe.Login, and entity keeps its
            // previous value.
            try
            {
                entity = CYRAFEN.Service.CustomerService.GetByID(_data.ID);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", CYRAFEN.Normal.Globe.MessageFormat(ex.Message), "确定");
                Normal.Globe.LogDebugError("客户新增：获取客户实体失败【" + ex.Message + "】", "CustomerAdd／GetEntity");
                Normal.Globe.Login(ex.Message);//登录判断
            }
        }

        //获取标签ID
        public Guid[] GetTagID()
        {
            // Fetches tags with GetAll(10) and keeps the IDs of those whose TagName is in
            // Normal.Globe.customerTagList. Matching is by exact name, so a listed name missing
            // from that result gives no ID. On an exception it alerts, logs and returns null.
            try
            {
                return CYRAFEN.Service.TagService.GetAll(10)
                    .Where(t => Normal.Globe.customerTagList.Contains(t.TagName))
                    .Select(t => t.ID)
                    .ToList()
                    .ToArray();
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "查询客户标签出错" + CYRAFEN.Normal.Globe.MessageFormat(ex.Message), "确定");
                Normal.Globe.LogDebugError("客户新增：获取客户标签失败【" + ex.Message + "】", "CustomerAdd/GetTagID");
                Normal.Globe.Login(ex.Message);
                return null;
            }
        }

        //保存用户
        public void SaveCustomer(object sender, EventArgs e)
        {
            // Validation runs before entity is touched: a blank or whitespace-only customer name
            // shows a prompt and nothing is saved.
            if (string.IsNullOrWhiteSpace(customer.Text))
            {
                DisplayAlert("提示", "请填写客户名称", "确定");
                return;
            }

            try
            {
                // Every form value is copied onto the loaded entity; entity.Tag receives
                // GetTagID's array, which is null if the tag lookup threw.
                entity.Name = customer.Text;
                entity.CompanyName = company.Text;
                entity.Phone = phone.Text;
                entity.Tel = tel.Text;
                entity.Email = email.Text;
                entity.Region = regionLab.Text;
                entity.Address = address.Text;
                entity.Tag = GetTagID();
                entity.Disabled = switchs.IsToggled;
                entity.TaxID = taxID.Text;
                entity.Postcode = zipCode.Text;

                // The page pops only after Save returns. On an exception it stays open with the
                // user's input, after an alert, a log entry and the Login check.
                CYRAFEN.Service.CustomerService.Save(entity);
                DisplayAlert("提示", "保存客户信息成功", "确定");
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "保存客户出错" + CYRAFEN.Normal.Globe.MessageFormat(ex.Message), "确定");
                Normal.Globe.LogDebugError("客户新增：保存客户失败【" + ex.Message + "】", "CustomerAdd/SaveCustomer");
                Normal.Globe.Login(ex.Message);//登录判断
            }
        }

        //添加标签
        public void GetGoodsByNameAndTags()
        {
            // With at least one selected tag, the row is cleared and rebuilt as one white-on-blue
            // framed label per tag, in list order.
            if (Normal.Globe.customerTagList != null && Normal.Globe.customerTagList.Count != 0)
            {
                btnLayout.Children.Clear();
                var index = 0;
                foreach (var item in Normal.Globe.customerTagList)
                {
                    index++;
                    var tagLab = new Label
                    {
                        Text = item,
                        TextColor = Xamarin.Forms.Color.White,
                        FontSize = 0.4 * Normal.Globe.Rem,
                        FontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.iOS ? Normal.Globe.FontFamily_IOS : "",
                    };
                    var frame = new Frame
                    {
                        Content = tagLab,
                        BackgroundColor = Color.FromHex("00BFFF"),
                        Margin = 0,
                        Padding = new Thickness(2, 2, 2, 2),
                        VerticalOptions = LayoutOptions.Center,
                        HasShadow = false
                    };
                    // The first chip gets a left margin of 20, matching lbtag's, and later chips
                    // get 5; three tags give left margins 20, 5, 5.
                    if (index == 1)
                    {
                        frame.Margin = new Thickness(20, 10, 0, 10);
                    }
                    else
                    {
                        frame.Margin = new Thickness(5, 10, 0, 10);
                    }
                    btnLayout.Children.Add(frame);
                }
            }
            else
            {
                // With no tags, the row is reset to lbtag alone, replacing any chips drawn
                // earlier.
                if (btnLayout.Children != null && btnLayout.Children.Count != 0)
                {
                    btnLayout.Children.Clear();
                    btnLayout.Children.Add(lbtag);
                }
            }
        }


        #endregion
    }
}
