/*
 * Edits a batch's cost price and supplier: the price is typed in place, and tapping the supplier
 * cell pushes SelectSupplier. The supplier shown comes from the public static supplier field,
 * which is reread every time the page appears. Because pushing another page makes this one
 * disappear and reappear, OnDisappearing stores the typed price in static priceselect and
 * OnAppearing puts it back. SaveCustomer checks that the price is a decimal, sends the price and
 * supplierID for the batch ID through BatchManageService, and pops the page.
 */
using System;
using System.Linq;
using ZALNOVEX.Trans.Trans_Layout;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;

namespace CYRAFEN.Views.SupplierAndCost
{
    public class UpdateSupplierAndCost : ContentPage
    {
        public Layout_StyleNoneEntry price, supplierselect;
        public StackLayout btnLayout;
        public BatchManageService_Batch _data;
        /// <summary>
        /// These static fields are shared by all instances and are public, so other classes can set
        /// them; the constructor seeds them from the batch passed in.
        /// </summary>
        public static string supplier = "";
        public static Guid supplierID;
        public static string priceselect = "";
        public int index; 
       
        public UpdateSupplierAndCost(BatchManageService_Batch data)
        {
            // Cleared first so that a price left by an earlier instance is not restored when this
            // page first appears.
            priceselect = "";

            // SupplierID is nullable, and .Value requires it to be set, so a batch without a
            // supplier makes construction throw InvalidOperationException.
            supplierID = data.SupplierID.Value;
            supplier = data.SupplierName;
            _data = data;
            BackgroundColor = StyleKit.TableViewBackgroundColor;

            var singleClick = new Layout_BackBarButton();

            price = new Layout_StyleNoneEntry
            {
                Keyboard = Keyboard.Numeric,
                Text = Globe.MoneyAccuracyFormat((decimal)data.CostPrice)
            };

            var priceCell = new Layout_CustomizeCell("成本价:", price, false);
            // Setting price.Text inside the handler raises it again with the new value. Blank
            // input becomes "0". Text with more than one dot reverts, so "1.2.3" splits into three
            // parts and goes back to "1.2". A decimal with no dot is rewritten through
            // Convert.ToDecimal, so "007" becomes "7"; the repeat call then sees "7" and changes
            // nothing.
            price.TextChanged += (sender, e) =>
            {
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    price.Text = "0";
                    return;
                }
                if (e.NewTextValue.Split('.').ToList().Count > 2)
                {
                    price.Text = e.OldTextValue;
                }
                if (Globe.IsDecimal(price.Text))
                {
                    var priceInt = Convert.ToDecimal(price.Text);
                    if (!price.Text.Contains("."))
                    {
                        price.Text = priceInt.ToString();
                    }
                }
            };

            // Disabled so the supplier can't be typed in; it is changed only through the
            // SelectSupplier page opened by tapping the cell.
            supplierselect = new Layout_StyleNoneEntry
            {
                IsEnabled = false,
            };

            var supplierCell = new Layout_CustomizeCell("供应商:", supplierselect, false);

            var content = new Grid()
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
            };

            content.Children.Add(priceCell, 0, 0);
            content.Children.Add(supplierCell, 0, 1);

            var SaveCustomerBtn = new Layout_BottomButton("确 认");
            SaveCustomerBtn.Clicked += SaveCustomer;

            var tap = new TapGestureRecognizer();
            var tap2 = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            tap2.Tapped += (sender, e) =>
            {
                Navigation.PushAsync(new SelectSupplier());
            };
            singleClick.GestureRecognizers.Add(tap);
            supplierCell.GestureRecognizers.Add(tap2);

            // On iOS the system bar is hidden and a custom bar titled "编辑" sits above a scrollable
            // form. The same 812-height adjustment to the button applies here.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Globe.ScreenHeight == 812)
                {
                    SaveCustomerBtn.WidthRequest = Globe.ScreenWidth - 10;
                    SaveCustomerBtn.Margin = new Thickness(5, 0, 5, 20);
                    SaveCustomerBtn.CornerRadius = 22;
                }
                NavigationPage.SetHasNavigationBar(this, false);
                var barContent = new Grid()
                {
                    Padding = 0,
#pragma warning disable CS0618
                    BackgroundColor = StyleKit.TableViewBackgroundColor,
#pragma warning restore CS0618
                    Margin = 0,
                    RowSpacing = 1,
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto}
                    },
                    ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
                };
                barContent.Children.Add(new Layout_ComplexNavigationBar(singleClick, "编辑", new StackLayout()), 0, 0);
                barContent.Children.Add(new ScrollView()
                {
                    Content = content
                }, 0, 1);

                var finalStack = new StackLayout();
                finalStack.Children.Add(barContent);
                // The expanding spacer pushes the save button to the bottom.
                finalStack.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                finalStack.Children.Add(SaveCustomerBtn);
                Content = finalStack;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android keeps the system bar, so the title is set on the page instead.
                Title = "编辑";
                var finalStack = new StackLayout();
                finalStack.Children.Add(new ScrollView()
                {
                    Content = content,
                    HeightRequest = Globe.ScreenHeight,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                finalStack.Children.Add(SaveCustomerBtn);
                Content = finalStack;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A price saved when the page last disappeared takes priority over the current text.
            if (!string.IsNullOrWhiteSpace(priceselect))
            {

                price.Text = priceselect;

            }
            // Counts how many times this page has appeared, starting from 0.
            index++;

            supplierselect.Text = supplier;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Only a non-blank price is kept, so an earlier saved value survives a blank field.
            if (!string.IsNullOrWhiteSpace(price.Text))
            {
                priceselect = price.Text;
            }
        }

        /// <summary>
        /// 处理信息方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SaveCustomer(object sender, EventArgs e)
        {

            // Only the decimal check guards the save; the text is then converted by
            // Globe.MoneyFormat.
            if (!Globe.IsDecimal(price.Text))
            {
                DisplayAlert("提示", "请输入正确格式的价格", "确定");
                return;
            }
            try
            {

                // The cost price is changed before the supplier, both by batch ID. An exception
                // from either call skips the success alert and the pop, and goes to the catch.
                BatchManageService.ChangeCostPrice(_data.ID, Globe.MoneyFormat(price.Text));
                BatchManageService.ChangeSupplier(_data.ID,supplierID);
                DisplayAlert("提示", "保存信息成功", "确定");
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // The user sees the formatted message, the log gets the raw message with a
                // location tag, and the raw message is passed to Globe.Login.
                DisplayAlert("出错啦", "保存信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("供应商和成本管理：保存信息失败【" + ex.Message + "】", "UpdateSupplierAndCost/SaveCustomer");
                Globe.Login(ex.Message);
            }

        }
    }
}
