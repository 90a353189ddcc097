/*
 * Builds a goods detail page where the goods fields are read-only and each batch's expiry date and
 * warning quantity can be edited. Each batch change is saved to GoodsWarningService as soon as its
 * field loses focus. The goods fields and photo thumbnails go in one grid and the batch cells in a
 * second grid, both inside one scroll view. ChangeWarningQtyAndExpired does the saving and keeps
 * ErrorMessage, which a successful call clears and a failed call appends to. The confirm button
 * saves nothing; it only reads ErrorMessage to report failure, or reports success and leaves the
 * page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using ZALNOVEX.Trans.Trans_Layout;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using CYRAFEN.Trans.Trans_Format.Format_OrderManage;
using static CYRAFEN.Service.GoodsWarningService;
using Newtonsoft.Json;

namespace ZALNOVEX.Views.Inventory
{
    public class GoodsWarnningSettingDetails : ContentPage
    {
        public Button btnCommit;
        /// <summary>
        /// Holds formatted messages from failed batch saves; null or blank means no failure since
        /// the last successful save, and the confirm button checks it.
        /// </summary>
        public string ErrorMessage;
        public GoodsWarnningSettingDetails(Goods_Warnning data)
        {
            BackgroundColor = StyleKit.TableViewBackgroundColor;

            #region 返回键
            var backBarButton = new Layout_BackBarButton();
          
            #endregion

            #region 商品基础信息
            var GoodsName = new Layout_StyleNoneEntry() { Text = data.GoodsName };
            var cGoodsName = new Layout_CustomizeCell("商品名称:", GoodsName) { IsEnabled = false, BackgroundColor = StyleKit.BackgroundColor } ;
            var stTag = new StackLayout() { Orientation = StackOrientation.Horizontal ,HeightRequest = 46};
            // Counts tags so the first tag frame gets a left margin of 20, while each later one
            // sits 5 units after the previous tag.
            int i = 0;
            foreach (var item in data.Tag)
            {
                i++;
                var labTag = new Label() { Text = item, TextColor = Color.White, FontSize = 0.4 * Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "" };
                var frTag = new Frame() { Content = labTag, Margin = 0, Padding = new Thickness(2, 2, 2, 2), VerticalOptions = LayoutOptions.Center, HasShadow = false, BackgroundColor = Color.FromHex("00BFFF") };
                if (i == 1)
                {
                    frTag.Margin = new Thickness(20, 10, 0, 10);
                }
                else
                {
                    frTag.Margin = new Thickness(5, 10, 0, 10);

                }
                stTag.Children.Add(frTag);
            }
            var cTag = new Layout_CustomizeCell("商品标签:", stTag) { IsEnabled = false, BackgroundColor = StyleKit.BackgroundColor };
            var Code = new Layout_StyleNoneEntry() { Text = data.Code };
            var cCode = new Layout_CustomizeCell("商品编码:", Code) { IsEnabled = false, BackgroundColor = StyleKit.BackgroundColor };
            var gBarcode = new Layout_StyleNoneEntry() { Text = data.Barcode };
            var cBarcode = new Layout_CustomizeCell("商品条码:", gBarcode) {IsEnabled=false , BackgroundColor = StyleKit.BackgroundColor };
            var stPhoto = new StackLayout() { Padding = new Thickness(20, 5, 0, 5), BackgroundColor = StyleKit.BackgroundColor, Orientation = StackOrientation.Horizontal };
            try
            {
                // A null result adds no photos; any exception in this block is caught below and
                // only logged, so the page still opens without photos.
                string[] urls = GoodsInfoService.GetAttachedFile(data.GoodsID);
                if (urls != null)
                {
                    var list = urls.ToList();
                    foreach (var url in list)
                    { 
                         
                        // When SourceFormat returns no bytes, both images load straight from the
                        // URL instead.
                        byte[] bit = ImageSourceFormat.SourceFormat(url);
                        // Two images per URL: a screen-sized one used only by the popup, and a
                        // thumbnail about a third of the screen width shown in the photo row.
                        Image imgview = new Image() { WidthRequest = Globe.ScreenWidth, HeightRequest = Globe.ScreenHeight };
                        Image imgView = new Image() { HeightRequest = Globe.ScreenWidth / 3.4, WidthRequest = Globe.ScreenWidth / 3.4 };
                         
                        if (bit == null)
                        {
                            imgview.Source = url;
                            imgView.Source = url;
                        }
                        else
                        {
                            // The factory opens a new MemoryStream over the same bytes on each
                            // call, so each image gets its own readable stream.
                            imgview.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bit));
                            imgView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bit));
                        }




                        stPhoto.Children.Add(imgView);

                        TapGestureRecognizer photoTap = new TapGestureRecognizer();
                        photoTap.Tapped += async (object sender, EventArgs e) =>
                        {
                            // Tapping a thumbnail opens its screen-sized counterpart in a popup
                            // page.
                            await Navigation.PushPopupAsync(new ImageView(imgview), true);

                        };
                        imgView.GestureRecognizers.Add(photoTap);
                    }
                }
            }
            catch (Exception)
            {
                Globe.LogDebugError("订单详情获取商品图片失败", "OrderManage_Detials/GetAttachedFile");
            }
            #endregion

            #region 批次信息和告警设置
            var hfBatchInfo = new Grid() { Padding = 0, Margin = new Thickness(0, 0, 0, 0), ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }, RowSpacing = 1 };
            // Starts at -1 so the first increment gives 0, which keeps data.Batch[index] and item
            // on the same batch.
            int index = -1;
          
            foreach (var item in data.Batch)
            {
                index++;
                var BatchName = new Layout_StyleNoneEntry() { Text = data.Batch[index].BatchName + "   批次号:" + item.SequenceNO };
                var cBatchName = new Layout_CustomizeCell("批次名称:", BatchName) { IsEnabled = false, BackgroundColor = StyleKit.BackgroundColor };

                // A null expiry is shown as one year before today; a non-null value is parsed with
                // Convert.ToDateTime.
                var Expired = new Layout_StyleNoneDatePicker(""){ Date =( data.Batch[index].Expired!=null? Convert.ToDateTime(data.Batch[index].Expired) : DateTime.Today.AddYears(-1)) ,Format= "yyyy-MM-dd" };
                var cExpired = new Layout_CustomizeCell("过期时间:", Expired) ;

                var quantity = new Layout_StyleNoneEntry() { Text = "0" ,Keyboard=Keyboard.Numeric};
                // This replaces the initial "0" with the stored warning quantity, or with empty
                // text when none is stored; it runs before TextChanged is subscribed, so the
                // handler does not fire for it.
                quantity.Text = data.Batch[index].WarningQty != null ? Globe.QuantityAccuracyFormat((decimal)data.Batch[index].WarningQty) : "";
                // On each edit, blank text becomes "0" and text with more than one decimal point
                // reverts to the previous value. A whole number that Globe.IsDecimal accepts is
                // rewritten through decimal, so "007" becomes "7". Setting Text here raises
                // TextChanged again, and the second pass finds nothing more to change.
                quantity.TextChanged += (sender, e) =>
                {
                    //数量有效性校验
                    if (string.IsNullOrWhiteSpace(quantity.Text))
                    {
                        quantity.Text = "0";
                    }
                    if (e.NewTextValue.Split('.').ToList().Count > 2)
                    {
                        quantity.Text = e.OldTextValue;

                    }
                    if (Globe.IsDecimal(quantity.Text))
                    {
                        decimal num = Convert.ToDecimal(quantity.Text);
                        if (!quantity.Text.Contains("."))
                        {
                            quantity.Text = num.ToString();
                        }
                    }

                };
                var cQuantity = new Layout_CustomizeCell("告警数量:", quantity);


                hfBatchInfo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                hfBatchInfo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Each batch takes three rows in a row: batch 0 uses rows 0–2, batch 1 uses rows
                // 3–5 and batch 2 uses rows 6–8. The index == 0 branch gives the same numbers as
                // 3*index.
                hfBatchInfo.Children.Add(cBatchName, 0, index == 0 ? index :(3*index));
                hfBatchInfo.Children.Add(cExpired, 0, index == 0 ? index + 1 : (3*index+1));
                hfBatchInfo.Children.Add(cQuantity, 0, index == 0 ? index + 2 : (3*index+2));

                // Saves the date together with the current quantity text whenever the picker loses
                // focus, even if the date is unchanged; DateTime.MinValue is not saved.
                Expired.Unfocused += (sender, e) =>
                {
                    if (Expired.Date == DateTime.MinValue) { return; }
                    ChangeWarningQtyAndExpired(item.BatchId,Expired.Date , Globe.QuantityFormat(quantity.Text));
                };
                quantity.Unfocused += (sender, e) =>
                {
                    if (string.IsNullOrWhiteSpace(quantity.Text)) { return; }
                    // Saves only when the text differs from the stored quantity formatted the same
                    // way it was on load, or when nothing was stored and text is present. Blank
                    // text is never saved, so clearing the field keeps the old value on the
                    // server.
                    if ((item.WarningQty != null && quantity.Text != Globe.QuantityAccuracyFormat((decimal)item.WarningQty))||(item.WarningQty==null &&!string.IsNullOrWhiteSpace (quantity.Text))) {
                        ChangeWarningQtyAndExpired(item.BatchId,Expired.Date,Globe.QuantityFormat(quantity.Text));
                    }                 
                    
                }; 
            }

            var BatchInfo = new Grid() { Padding = 0, Margin = 0, RowSpacing = 1,RowDefinitions = {
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                         new RowDefinition() { Height = GridLength.Auto },
                         new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                         new RowDefinition() { Height = GridLength.Auto },
                         new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto }
                        },ColumnDefinitions={new ColumnDefinition{Width = Globe.ScreenWidth } }};
            // Rows 0–4 hold the photos, name, tags, code and barcode, in that order.
            BatchInfo.Children.Add(stPhoto, 0, 0);
            BatchInfo.Children.Add(cGoodsName, 0, 1);
            BatchInfo.Children.Add(cTag, 0, 2);
            BatchInfo.Children.Add(cCode, 0, 3);
            BatchInfo.Children.Add(cBarcode, 0, 4);
            #endregion
            var sl3 = new ScrollView() { Padding = 0, Margin =0 }; 
            var content = new StackLayout()
            {
                Children =
                {
                    BatchInfo,
                    hfBatchInfo
                }
            };
            sl3.Content = content;

            btnCommit = new Layout_BottomButton("确 认");

            btnCommit.Clicked += (sender, e) =>
            {
                // Any later successful save clears ErrorMessage, so only failures after the last
                // success are reported here.
                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    DisplayAlert("出错啦", ErrorMessage, "确定");
                    return;
                }
                // The success message is shown without waiting for it, and the page is popped at
                // the same time.
                DisplayAlert("提示", "设置成功", "确定");
                Navigation.PopAsync();
            };

            StackLayout sl2 = new StackLayout();
            #region ios
            // On iOS the system navigation bar is hidden and a custom bar carrying the back button
            // and title is placed above the scroll view.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                // Only when the screen height equals 812 does the button get side and bottom
                // margins and rounded corners.
                if (Globe.ScreenHeight == 812)
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth - 10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }

                NavigationPage.SetHasNavigationBar(this, false);
                var hBar = new Grid()
                {
                    Padding = 0,
                    Margin = 0,
                    RowSpacing = 1,
                    BackgroundColor = StyleKit.TableViewBackgroundColor,
                    RowDefinitions = {
                        new RowDefinition() { Height = GridLength.Auto },
                        new RowDefinition() { Height = GridLength.Auto }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = Globe.ScreenWidth }
                    }
                };
                hBar.Children.Add(new Layout_ComplexNavigationBar(backBarButton, "预警设置", new StackLayout()), 0, 0);


               
                
                sl2.Children.Add(hBar);
                sl2.Children.Add(sl3);
                // This expanding view takes up the spare height, so the confirm button stays at
                // the bottom.
                sl2.Children.Add(new ContentView() { VerticalOptions = LayoutOptions.CenterAndExpand });
                sl2.Children.Add(btnCommit);
                Content = sl2;
            }
            #endregion
            #region Android
            else if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the system title bar is kept, and both layouts are sized to the full
                // screen height before the button is added under the scroll view.
                Title = "预警设置";
 
                sl3.HeightRequest = Globe.ScreenHeight;
                sl2.HeightRequest = Globe.ScreenHeight;
                sl2.Children.Add(sl3);
                sl2.Children.Add(btnCommit);
                Content = sl2;
            }
            #endregion

            var TapGestureRecognizer_backBarButton = new TapGestureRecognizer();

            TapGestureRecognizer_backBarButton.Tapped += (object sender, EventArgs e) =>
            {
                // Pops the page first and then sets its back-button title.
                Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this, "返回");

            };

            backBarButton.GestureRecognizers.Add(TapGestureRecognizer_backBarButton);
        }

        /// <summary>
        /// Saves one batch's expiry date and warning quantity through the service. Exceptions are
        /// caught, so callers in the focus handlers never see them.
        /// </summary>
        public void ChangeWarningQtyAndExpired(Guid BatchID, DateTime BatchTime,int Quantity)
        {
            try
            {
                GoodsWarningService.ChangeWarningQtyAndExpired(BatchID,BatchTime,Quantity);
                // A success clears every earlier failure message, not just the message for this
                // batch.
                this.ErrorMessage = "";
            }
            catch (Exception e)
            {
                // Failures are appended, so several failed saves are all shown in one alert.
                this.ErrorMessage += Globe.MessageFormat(e.Message);
                Globe.LogDebugError("预警设置：修改失败【" + e.Message + "】", "GoodsWarnningSettingDetails/ChangeWarningQtyAndExpired");
                // The raw exception message is passed on to Globe.Login after logging.
                Globe.Login(e.Message);
            }
        }

    }
}
