/*
 * Lets the user enter a damage quantity and a remark for one ReturnList_Detail and submits them
 * through ReturnSIService.DamageGoods. The quantity entry normalises its own text as the user
 * types. OnReturnCommint validates that text, builds a ReturnSIService_DamageModel from the
 * detail's IDs, and on success adds the quantity to the detail's Quantity and pops the page. iOS
 * gets a custom navigation bar and a bottom-pinned confirm button; Android gets a system title and
 * a button under a scroll view.
 */
using CYRAFEN.Trans.Trans_Layout;
using System;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class StockInT_HS : ContentPage
    {
        Layout_StyleNoneEntry quantity, remark;
        Button btnCommit;
        /// <summary>
        /// The detail passed in supplies the IDs for the submission and receives the added quantity
        /// after success.
        /// </summary>
        ReturnSIService_ReturnList.ReturnList_Detail data;
        public StockInT_HS(ReturnSIService_ReturnList.ReturnList_Detail model)
        {
            
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            Layout_BackBarButton backButton = new Layout_BackBarButton();
            data = model;

            quantity = new Layout_StyleNoneEntry();
            quantity.Text = "0";
            quantity.Keyboard = Keyboard.Numeric;
            Layout_CustomizeCell raw = new Layout_CustomizeCell("数量:", quantity, true);
            // Assigning quantity.Text inside this handler raises TextChanged again, so each
            // rewrite must reach a text that the next pass leaves unchanged.
            quantity.TextChanged += (sender, e) =>
            {
                if(string.IsNullOrWhiteSpace(quantity.Text) )
                {
                    // A cleared box becomes "0"; the nested pass sees "0" and changes nothing
                    // more.
                    quantity.Text = "0";
                }
                // More than one dot is rejected by reverting to the previous text. For example,
                // "1.2.3" splits into three parts, so the earlier "1.2" is restored.
                if (e.NewTextValue.Split('.').ToList().Count >2)
                {
                    quantity.Text = e.OldTextValue;
                }
                if (Globe.IsDecimal(quantity.Text))
                {
                    decimal quantity_0 = Convert.ToDecimal(quantity.Text);
                    // Whole numbers are rewritten through decimal, so "05" becomes "5" and leading
                    // zeros disappear. Text with a dot is left alone so that "1." survives while a
                    // fraction is being typed.
                    if (!quantity.Text.Contains("."))
                    {
                        quantity.Text = quantity_0.ToString();
                    }
                }
            };

            remark = new Layout_StyleNoneEntry();
            Layout_CustomizeCell MD = new Layout_CustomizeCell("备注:", remark, false);
           
            var _mainLayout = new Grid()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 1,
                RowDefinitions = {
                    new RowDefinition {
                        Height = GridLength.Auto },
                    new RowDefinition {
                        Height = GridLength.Auto },
                    new RowDefinition {
                        Height = GridLength.Auto },
                    new RowDefinition {
                        Height = GridLength.Auto},
                    new RowDefinition {
                        Height =  GridLength.Auto},
                    new RowDefinition {
                        Height =  GridLength.Auto},
                    new RowDefinition {
                        Height =  GridLength.Auto},
                    new RowDefinition {
                        Height =  GridLength.Auto},
                },
                ColumnDefinitions =
                 {
                    new ColumnDefinition { Width = Globe.ScreenWidth }
                  }
            };
            {
                _mainLayout.Children.Add(raw, 0, 0);
                _mainLayout.Children.Add(MD, 0, 1);
                
            }
            btnCommit = new Layout_BottomButton("确 认");
            btnCommit.Clicked += OnReturnCommint;
            TapGestureRecognizer backClick = new TapGestureRecognizer();
            backClick.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            backButton.GestureRecognizers.Add(backClick);
            if (Device.RuntimePlatform == Device.iOS)
            {
                // When Globe.ScreenHeight equals 812, the confirm button is narrowed by 10 and
                // given side and bottom margins and rounded corners.
                if (Globe.ScreenHeight == 812)
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth - 10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }
                NavigationPage.SetHasNavigationBar(this, false);
                Grid grid = new Grid()
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    RowSpacing = 1,
                    BackgroundColor = StyleKit.TableViewBackgroundColor,
                    RowDefinitions = 
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },                   
                },
                    ColumnDefinitions =
                 {
                    new ColumnDefinition { Width = Globe.ScreenWidth }
                  }
                };
                grid.Children.Add(new Layout_ComplexNavigationBar(backButton, "货损入库", new StackLayout()), 0, 0);
                grid.Children.Add(new ScrollView() { Content = _mainLayout }, 0, 1);
                StackLayout layout = new StackLayout();
                layout.Children.Add(grid);
                // The expanding spacer pushes the confirm button to the bottom of the screen.
                layout.Children.Add(new ContentView(){VerticalOptions = LayoutOptions.CenterAndExpand});
                layout.Children.Add(btnCommit);
                this.Content = layout;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "货损入库";
                StackLayout _layoutAndroid = new StackLayout();
                // The scroll view requests the full screen height and the button follows it in the
                // same stack.
                _layoutAndroid.Children.Add(new ScrollView { HeightRequest = Globe.ScreenHeight,VerticalOptions = LayoutOptions.CenterAndExpand, Content = _mainLayout } );
                _layoutAndroid.Children.Add(btnCommit);
                this.Content = _layoutAndroid;

            }
        }
        void OnReturnCommint(object sender,EventArgs e)
        {
            // Checks run in this order: blank, zero, format, then range. Each failure shows a
            // prompt and returns without submitting.
            if(string.IsNullOrWhiteSpace(quantity.Text))
            {
                DisplayAlert("提示", "请填写货损数量", "确定");
                return;
            }
            // The zero check runs only on text that passes Globe.IsDecimal; other text falls
            // through to the format message below.
            if (Globe.IsDecimal(quantity.Text) && Globe.QuantityFormat(quantity.Text) == 0)
            {
                DisplayAlert("提示", "货损数量不可为0", "确定");
                return;
            }
            if(!Globe.IsDecimal(quantity.Text))
            {
                DisplayAlert("提示", "数量格式不正确", "确定");
                return;
            }
            // Convert.ToDecimal runs only after the format check has passed. A value that,
            // multiplied by Globe.QuantityAccuracy, exceeds int.MaxValue is refused.
            if (Convert.ToDecimal(quantity.Text) * (decimal)Globe.QuantityAccuracy > int.MaxValue)
            {
                DisplayAlert("提示", "数量超过最大限额", "确定");
                return;
            }
            ReturnSIService_DamageModel CommitModel = new ReturnSIService_DamageModel();
            try
            {
                CommitModel.BatchID = data.BatchID;
                CommitModel.GoodsID = data.ID;
                CommitModel.StockOutDetailID = data.StockOutDetailID;
                // The submitted quantity goes through the same Globe.QuantityFormat call as the
                // zero check.
                CommitModel.Quantity = Globe.QuantityFormat(quantity.Text);
                CommitModel.Remarks = remark.Text;
                ReturnSIService.DamageGoods(CommitModel);
                DisplayAlert("提示", "货损入库成功", "确定");
                // The detail is updated only after DamageGoods returns, so a failure leaves
                // data.Quantity unchanged and the page open.
                data.Quantity = data.Quantity + Globe.QuantityFormat(quantity.Text);
                Navigation.PopAsync();
            }
            catch(Exception ex)
            {
                DisplayAlert("提示", "货损入库失败" + Globe.MessageFormat(ex.Message), "确定");
                // The logged quantity is the model's Quantity divided by Globe.QuantityAccuracy.
                Globe.LogDebugError("货损入库失败：" +"【" + ex.Message + "】【GoodsID：" + CommitModel.GoodsID + "】【Quantity：" + CommitModel.Quantity/Globe.QuantityAccuracy + "】", "StockInT_HS/OnReturnCommint");
                Globe.Login(ex.Message);
            }
        }
    }
}
