/*
 * Builds a scrollable detail panel for one stock-out detail record, entirely inside the
 * constructor, with no later updates. The record's fields fill a titled column of label/value
 * rows. The goods id drives a fetch of attached images, which become a row of thumbnails. Each
 * thumbnail opens a popup showing a screen-sized copy of the same picture. The final scroll view
 * puts the image section above the details section. If the image fetch throws, the error is logged
 * and passed to Globe.Login, and any thumbnails added before the failure stay in place.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZALNOVEX.Views;
using CYRAFEN;
using ZXing.Net.Mobile.Forms;
using System.IO;
using Rg.Plugins.Popup.Services;
using static CYRAFEN.Service.StockOutService;
using Rg.Plugins.Popup.Extensions;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Format.Format_OrderManage
{
    /// <summary>
    /// A read-only view of a single stock-out detail line; it holds no fields, so all state lives
    /// in the controls built by the constructor.
    /// </summary>
    public class OrderManage_Detials : ContentView
    {
        /// <summary>
        /// data must be non-null, and so must data.Tag, since the tag list is enumerated directly;
        /// every other field is read once when its label is built.
        /// </summary>
        public OrderManage_Detials(StockOutService_StockOutDetailView data)
        {
            this.BackgroundColor= Color.White;
            // Padding is applied on the left and bottom only, leaving the header bar flush against
            // the top.
            this.Padding = new Thickness(10,0,0,10);

            // The header is a thin colored strip, 6 units wide, followed by the bold section
            // title.
            StackLayout title = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0,10,0,0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children ={
                    new BoxView ()
                    {
                        WidthRequest=6,
                        BackgroundColor = StyleKit.BarBackgroundColor
                    },
                      new Label()
                    {
                        Text = "商品详情",
                        FontSize =0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions=LayoutOptions.Center
                    }
                    }
            };

            // This label is never added to the layout; it only accumulates the joined tag text,
            // which the tag row below copies.
            Label Tag = new Label()
            {
                FontSize = 0.3 * Globe.Rem,
                TextColor = Color.Gray,
            };
            foreach (var i in data.Tag)
            {
                // Each tag is followed by a space, so tags "A" and "B" give "A B " with a trailing
                // space; an empty tag list leaves Text unset.
                Tag.Text += i + " ";
            }


            #region 商品详情

            // Each child is a horizontal pair of a fixed caption and a value label; on iOS the
            // value labels use Globe.FontFamily_IOS, elsewhere an empty font family.
            StackLayout goodsDetials = new StackLayout()
            {
                Margin = new Thickness(12, 5, 0, 0),
                Children =
                {
                    new StackLayout(){
                        // The quantity row formats through Globe.QuantityAccuracyFormat and
                        // appends the unit; the price row uses Globe.MoneyAccuracyFormat and
                        // appends Globe.MoneyName, both after casting the raw value to decimal.
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                              new ProcurementRecords_Label("商品名称："),
                              new Label()
                              {
                                  Text = data.GoodsName,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                              }
                        }
                    },
                    new StackLayout(){
                       Orientation=StackOrientation.Horizontal,
                       Children={
                           new ProcurementRecords_Label("商品标签："),
                              new Label()
                              {
                                  Text = Tag.Text,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                              }
                       }
                    },
                     new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                              new ProcurementRecords_Label("商品数量："),
                              new Label()
                              {
                                  Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                              }
                        }
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                              new ProcurementRecords_Label("销售价格："),
                              new Label()
                              {
                                  Text = Globe.MoneyAccuracyFormat((decimal)data.SalePrice)+Globe.MoneyName,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                              }
                        }
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("商品编码："),
                               new Label()
                               {
                                  Text = data.Code,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                               },
                        }
                    },
                     new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("商品条码："),
                               new Label()
                               {
                                  Text =data.Barcode,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                               },
                        }
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("商品条码："),
                               new Label()
                               {
                                  Text =data.Barcode,
                                  FontSize =0.4*Globe.Rem,
                                  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                               },
                        }
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("批次编号："),
                            new Label(){
                                Text =$"{data.SequenceNO}",
                                FontSize =0.4*Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        },
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("所属仓库："),
                            new Label(){
                                Text =data.Warehouse,
                                FontSize =0.4*Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        },
                    },
                     new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("所属库位："),
                            new Label(){
                                Text =data.Bin,
                                FontSize =0.4*Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        },
                    },
                    new StackLayout(){
                        Orientation=StackOrientation.Horizontal,
                        Children ={
                            new ProcurementRecords_Label("备注："),
                            new Label(){
                                Text =data.Remarks,
                                FontSize =0.4*Globe.Rem,
                                LineBreakMode=LineBreakMode.WordWrap,
                                 FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        },
                    },
                }
            };
            #endregion

            // v_2 pairs the header with the detail rows and ends up below the image section in the
            // scroll view.
            var v_2 = new StackLayout() { Children = { title, goodsDetials } };

            #region 图片组件
            // row is created outside the try block, so it is still placed in the layout, empty or
            // partly filled, when the fetch fails.
            StackLayout row = new StackLayout() { Orientation = StackOrientation.Horizontal };
            try
            {
                // A null result is treated as having no images; each entry is a string handed to
                // ImageSourceFormat.SourceFormat.
                string[] images = GoodsInfoService.GetAttachedFile(data.GoodsId);//获取附件信息
                if (images != null)
                {
                    foreach (var i in images.ToList())
                    {
                        // When SourceFormat yields bytes, the image is built from them; when it
                        // yields null, the string itself becomes the source through ImageSource's
                        // implicit conversion from string.
                        var bytes = ImageSourceFormat.SourceFormat(i);
                        // Two Image controls per entry: a screen-sized one kept for the popup and
                        // a 100×100 thumbnail that is the only one added to row.
                        Image imgview = new Image() { WidthRequest = Globe.ScreenWidth, HeightRequest = Globe.ScreenHeight };
                        Image img = new Image() { HeightRequest = 100, WidthRequest = 100 };
                        if (bytes == null)
                        {
                            imgview.Source = i;
                            img.Source = i;
                        }
                        else
                        {
                           // FromStream takes a factory, so each load opens a fresh MemoryStream
                           // over the same byte array; sharing one stream would leave the second
                           // reader at its end.
                           imgview.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
                           img.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
                        }
                        row.Children.Add(img);
                        TapGestureRecognizer tap = new TapGestureRecognizer();
                        // The local function captures the imgview declared in this iteration, so
                        // each thumbnail opens its own picture, not the last one in the loop.
                        async void imageTapped(object sender, EventArgs e)
                        {
                            // Navigation is the view's inherited navigation property;
                            // PushPopupAsync comes from the Rg.Plugins.Popup extensions and shows
                            // ImageView wrapping the screen-sized image.
                            await Navigation.PushPopupAsync(new ImageView(imgview));
                        };
                        tap.Tapped += imageTapped;
                        img.GestureRecognizers.Add(tap);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged with a location tag, and then the same message
                // is passed to Globe.Login.
                Globe.LogDebugError("订单详情获取商品图片失败" + ex.Message, "OrderManage_Detials/GetAttachedFile");
                Globe.Login(ex.Message);
            }
            // The image section header mirrors the detail header, but its colored strip is 10
            // units wide instead of 6.
            var pic = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 10, 0, 0) };
            pic.BackgroundColor = StyleKit.BackgroundColor;
            pic.Children.Add(new BoxView() { WidthRequest = 10, BackgroundColor = StyleKit.BarBackgroundColor });
            pic.Children.Add(new Label()
            {
                Text = "商品图片",
                FontSize = 0.4 * Globe.Rem,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            });
            #endregion

            // v_1 indents the thumbnail row; v_4 then stacks the image header above it.
            var v_1 = new StackLayout() { Margin = new Thickness(14, 5, 0, 0), Children = { row } };
            var v_4 =new StackLayout() { Children = { pic ,v_1 } };
            // The scroll view's height request equals the screen height, so content taller than
            // the screen scrolls; images come first, then the details.
            var scrollView = new ScrollView() { HeightRequest = Globe.ScreenHeight };
            scrollView.Content = new StackLayout { Children = { v_4 ,v_2 } };
            // Setting Content once attaches the whole tree; nothing is rebuilt if data changes
            // later.
            this.Content = scrollView;
        }
       
    }
}
