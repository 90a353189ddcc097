/*
 * Builds one tappable row for a stock-out detail, with a thumbnail on the left, a middle column
 * showing the name, warehouse, bin, returned quantity and damaged quantity, and a right column
 * showing the sale price and quantity. The thumbnail comes from one of three sources, chosen by
 * what Thumbnail holds. Tapping anywhere on the row pushes an order-detail page built from the
 * same detail object, through the view's own Navigation.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using static CYRAFEN.Service.StockOutService;

namespace CYRAFEN.Trans.Trans_Format.Format_OrderManage
{
    public class OrderManage_GoodsInfo : ContentView
    {
        public OrderManage_GoodsInfo(StockOutService_StockOutDetailView data)
        {
            #region 图片
            var goodsImage = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100
            };
            // Null, empty and whitespace-only thumbnails all fall through to the placeholder
            // image.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var goodsByte = ImageSourceFormat.SourceFormat(data.Thumbnail);
                // A null result means SourceFormat did not turn the string into bytes, so the
                // string is assigned as is and Xamarin.Forms' implicit string conversion treats it
                // as a URI or file path.
                if (goodsByte == null)
                {
                    goodsImage.Source = data.Thumbnail;
                }
                else
                {
                    // The factory opens a fresh MemoryStream over the captured byte array on every
                    // call, so the image can be loaded again without reading a closed stream.
                    goodsImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(goodsByte));
                }
            }
            else
            {
                goodsImage.Source = StyleKit.Images.NoImage;
            }
            #endregion
            // Width is shared between the fixed 100-wide image, a column of two-thirds of the
            // screen width and a column of one-third of the screen width.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions=LayoutOptions.Start,
                BackgroundColor=Color.FromHex("FAFAFA"),
                WidthRequest=Globe.ScreenWidth,
                Padding=new Thickness(5,5,5,5),
                Children =
                {
                     //商品图片
                      goodsImage,
                      new StackLayout{
                         WidthRequest=Globe.ScreenWidth/3*2,
                         Children=
                         {
                             new Label
                             {
                                 // Tail truncation keeps a long name on one line that ends in an
                                 // ellipsis, so the labels below it stay in place.
                                 Text=data.GoodsName,
                                 FontSize=.3*Globe.Rem,
                                 LineBreakMode=LineBreakMode.TailTruncation
                             },
                             new Label
                             {
                                 Text="仓库:"+data.Warehouse,
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Gray
                             },
                             new Label
                             {
                                 Text="库位:"+data.Bin,
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Gray
                             },
                             new Label
                             {
                                 Text="已退数量:"+Globe.QuantityAccuracyFormat(data.ReturnQty)+data.Unit,
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Gray
                             },
                             new Label
                             {
                                 Text="货损数量:"+Globe.QuantityAccuracyFormat(data.DamageQty)+data.Unit,
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Gray
                             }
                         }
                      },
                      new StackLayout{
                         WidthRequest=Globe.ScreenWidth/3,
                         Padding=new Thickness(0,0,5,0),
                         Children=
                         {
                             new Label
                             {
                                 // Price and quantity are both passed through the Globe formatters
                                 // and pinned to the end of the narrow column, so they line up on
                                 // the right.
                                 Text=Globe.MoneyUnit+Globe.MoneyAccuracyFormat(data.SalePrice),
                                 FontSize=.3*Globe.Rem,
                                 HorizontalOptions=LayoutOptions.End
                             },
                             new Label
                             {
                                 Text="X"+Globe.QuantityAccuracyFormat(data.Quantity),
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Gray,
                                  HorizontalOptions=LayoutOptions.End
                             }
                         }
                      }
                 }
            };
            // The recognizer goes on the inner layout (Content), not on the ContentView, so taps
            // on any child of the row reach it.
            var tap = new TapGestureRecognizer();
            // The lambda captures this row's data, so each row opens its own detail page.
            // PushAsync is not awaited.
            tap.Tapped += (sender, e) => { Navigation.PushAsync(new ZALNOVEX.Views.Order.OrderDetials(data)); };
            Content.GestureRecognizers.Add(tap);
        }
    }
}
