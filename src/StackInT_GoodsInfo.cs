/*
 * Builds the row for one line of a return list: a tappable thumbnail, the name, code, barcode,
 * returned and damaged quantities, the sale price with the quantity, and two buttons for return
 * (退货) and damage (货损). The small thumbnail is resolved the same way as in the return-record row.
 * A separate screen-sized image, with its own source rule, is shown in a popup when the thumbnail
 * is tapped. Each button flashes briefly and then pushes StockInT_TH or StockInT_HS with the same
 * detail object. Both buttons are hidden once returned plus damaged equals the line quantity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

using ZALNOVEX.Service;
using ZALNOVEX.Views;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class StackInT_GoodsInfo : ContentView
    {
        /// <summary>
        /// These are public so code holding this view can reach the two action buttons after
        /// construction.
        /// </summary>
        public Button btnStockOutT;
        public Button btnStockOutH;

        public StackInT_GoodsInfo(ReturnSIService_ReturnList.ReturnList_Detail data, StockInT parent)
        {
            var img = new Image { HeightRequest = 100, WidthRequest = 100 };

            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var bytes = ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (bytes == null)
                {
                    img.Source = data.Thumbnail;
                }
                else
                {
                    img.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
                }
            }
            else
            {
                img.Source = StyleKit.Images.NoImage;
            }

            // The popup image chooses its source on its own. A blank thumbnail gives the file name
            // NoImage.png, any string containing "http" is used as a URL, and anything else goes
            // through SourceFormat into a stream. The image is sized to the full screen height and
            // width.
            var image = new Image
            {
                Source = string.IsNullOrWhiteSpace(data.Thumbnail) ? "NoImage.png" : (data.Thumbnail.Contains("http") ? data.Thumbnail : ImageSource.FromStream(() => new System.IO.MemoryStream(ImageSourceFormat.SourceFormat(data.Thumbnail)))),
                HeightRequest = Globe.ScreenHeight,
                WidthRequest = Globe.ScreenWidth

            };
            var tapImage = new TapGestureRecognizer();
            // Each tap pushes a new ImageView popup that wraps the same screen-sized Image
            // instance.
            tapImage.Tapped += async (sender, e) =>
            {
                await Navigation.PushPopupAsync(new ImageView(image));
            };
            img.GestureRecognizers.Add(tapImage);
            btnStockOutT = new Button
            {
                Text = "退 货",
                FontSize = Globe.Rem * 0.3,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                BorderColor = Color.Gray,
                BorderWidth = 1,
                CornerRadius = 10
            };
            btnStockOutH = new Button
            {
                Text = "货 损",
                FontSize = Globe.Rem * 0.3,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                BorderColor = Color.Gray,
                BorderWidth = 1,
                CornerRadius = 10
            };
            // Only exact equality hides the buttons. For example, Quantity 10 with ReturnQty 6 and
            // DamageQty 4 hides both, while 6 and 3 leaves both visible.
            if (data.ReturnQty + data.DamageQty == data.Quantity)
            {
                btnStockOutH.IsVisible = false;
                btnStockOutT.IsVisible = false;
            }


            // The row has three columns: the thumbnail, a details column at two thirds of the
            // screen width, and a right-aligned price column at one third that also holds both
            // buttons.
            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("FAFAFA"),
                WidthRequest = Globe.ScreenWidth,
                Padding = new Thickness(5, 5, 5, 5),
                Children = {
                    img,//图片
                    new StackLayout
                    {
                        WidthRequest = (Globe.ScreenWidth/3) * 2,
                        Children =
                        {
                            new Label{ Text = data.Name, FontSize = 0.3 * Globe.Rem, LineBreakMode = LineBreakMode.TailTruncation },
                            new Label{ Text = "商品编码:" + data.Code, FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                            new Label{ Text = "商品条码:" + data.Barcode, FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                            new Label{ Text = "已退数量:" + Globe.QuantityAccuracyFormat((decimal)data.ReturnQty) + data.Unit, FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                            new Label{ Text = "货损数量:" + Globe.QuantityAccuracyFormat((decimal)data.DamageQty)+ data.Unit, FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                        }
                    },
                    new StackLayout{
                        WidthRequest = Globe.ScreenWidth/3,
                        Padding = new Thickness(0,0,5,0),
                        Children=
                        {
                            new Label { Text = Globe.MoneyUnit+Globe.MoneyAccuracyFormat((decimal)data.SalePrice), FontSize = 0.3 * Globe.Rem ,HorizontalOptions=LayoutOptions.End},
                            new Label { Text = "X"+ Globe.QuantityAccuracyFormat((decimal)data.Quantity) , FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray ,HorizontalOptions=LayoutOptions.End},
                            btnStockOutT,
                            btnStockOutH
                        }
                    }
                }
            };

            // Button sizes are set per platform after creation. Platforms other than iOS and
            // Android keep the defaults, and Android also shrinks the button font to 0.26 rem.
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.btnStockOutH.HeightRequest = 25;
                this.btnStockOutH.WidthRequest = 30;
                this.btnStockOutT.HeightRequest = 25;
                this.btnStockOutT.WidthRequest = 30;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.btnStockOutH.HeightRequest = 32;
                this.btnStockOutH.WidthRequest = 15;
                this.btnStockOutH.FontSize = Globe.Rem * 0.26;
                this.btnStockOutT.HeightRequest = 32;
                this.btnStockOutT.WidthRequest = 15;
                this.btnStockOutT.FontSize = Globe.Rem * 0.26;
            }

            // The background switches to the style colour for 100 ms as press feedback and is
            // restored before the return page is pushed.
            btnStockOutT.Clicked += async (sender, e) =>
            {
                btnStockOutT.BackgroundColor = StyleKit.BackgroundColor;
                await Task.Delay(100);
                btnStockOutT.BackgroundColor = Color.White;
                await Navigation.PushAsync(new StockInT_TH(data));
            };

            // This uses the same press feedback as the return button, then pushes the damage page.
            btnStockOutH.Clicked += async (sender, e) =>
            {
                btnStockOutH.BackgroundColor = StyleKit.BackgroundColor;
                await Task.Delay(100);
                btnStockOutH.BackgroundColor = Color.White;
                await Navigation.PushAsync(new StockInT_HS(data));
            };


            Content = contentStack;
        }
    }
}
