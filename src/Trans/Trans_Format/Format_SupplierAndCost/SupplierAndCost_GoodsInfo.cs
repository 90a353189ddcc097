/*
 * Builds a display row for one goods batch record. A thumbnail sits on the left; a middle column
 * lists the name, tags, code, barcode, batch name and record date as caption–value pairs; a right
 * column shows the cost price and supplier name. The image is chosen the same three ways as in the
 * order rows: a placeholder, bytes from SourceFormat, or the raw string. The tag text is assembled
 * before the layout is built, and the finished label is then placed into it. There is no tap
 * handling, so the row is display-only.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using static CYRAFEN.Service.StockOutService;

namespace CYRAFEN.Trans.Trans_Format.Format_SupplierAndCost
{
    public class SupplierAndCost_GoodsInfo : ContentView
    {
        /// <summary>
        /// Every value comes from the batch object passed in, and nothing is kept on the instance
        /// after construction.
        /// </summary>
        public SupplierAndCost_GoodsInfo(BatchManageService_Batch data)
        {
            #region 图片
            // The fixed 100×100 size keeps rows the same height whichever image source is picked
            // below.
            var goodsImage = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100
            };
            // Null, empty or whitespace thumbnails go straight to the StyleKit placeholder.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                // SourceFormat is asked to turn the thumbnail string into bytes; its result
                // decides between the two branches below.
                var goodsByte = ImageSourceFormat.SourceFormat(data.Thumbnail);
                // A null result means no bytes were produced, so the string is handed to
                // Xamarin.Forms' implicit conversion, which reads it as a URI or file path.
                if (goodsByte == null)
                {
                    // The raw string becomes the source, so whether it loads depends on it being a
                    // reachable URI or an existing file.
                    goodsImage.Source = data.Thumbnail;
                }
                else
                {
                    // A new MemoryStream is made on each call of the factory, so the image can be
                    // reloaded from the captured bytes.
                    goodsImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(goodsByte));
                }
            }
            else
            {
                // The placeholder keeps the 100×100 slot filled, so rows without a thumbnail line
                // up with the others.
                goodsImage.Source = StyleKit.Images.NoImage;
            }
            #endregion

            #region 标签
            // The tag label is created ahead of the layout so the loop can fill its Text before it
            // is added as a child.
            var goodstags = new Label
            {
                FontSize = .3 * Globe.Rem,
                TextColor = Color.Gray
            };
            // With a null tag collection, or an empty one, Text stays unset and only the caption
            // "商品标签:" shows.
            if (data.Tag != null)
            {
                // Tags are added in the collection's own order.
                foreach (var tag in data.Tag)
                {
                    // Text starts as null, and C# concatenation treats null as empty. Tags "a" and
                    // "b" give "a b ", with a trailing space.
                    goodstags.Text += tag + " ";
                }
            }
            #endregion

            // The outer row sets no width, padding or background, so its size comes from its
            // children and the container it is placed in.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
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
                                 // Tail truncation keeps a long goods name on a single line.
                                 Text=data.GoodsName,
                                 FontSize=.3*Globe.Rem,
                                 LineBreakMode=LineBreakMode.TailTruncation
                             },
                             new StackLayout
                             {
                                 Orientation=StackOrientation.Horizontal,
                                 Children=
                                 {
                                       new Label
                                       {
                                           // Each field is a horizontal pair of a grey caption and
                                           // a grey value, so the captions line up down the
                                           // column.
                                           Text="商品标签:",
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       },
                                       goodstags
                                 }
                             },
                             new StackLayout
                             {
                                 Orientation=StackOrientation.Horizontal,
                                 Children=
                                 {
                                       new Label
                                       {
                                           // Code is shown as it is; a null value gives an empty
                                           // label next to its caption.
                                           Text="商品编码:",
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       },
                                       new Label
                                       {
                                           Text=data.Code,
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       }
                                 }
                             },
                             new StackLayout
                             {
                                 Orientation=StackOrientation.Horizontal,
                                 Children=
                                 {
                                       new Label
                                       {
                                           // Barcode is shown unformatted, in the same
                                           // caption–value layout.
                                           Text="商品条码:",
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       },
                                       new Label
                                       {
                                           Text=data.Barcode,
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       }
                                 }
                             },
                             new StackLayout
                             {
                                 Orientation=StackOrientation.Horizontal,
                                 Children=
                                 {
                                       new Label
                                       {
                                           // The batch name is shown as given and is what sets
                                           // this record apart from other batches of the same
                                           // goods.
                                           Text="商品批次:",
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       },
                                       new Label
                                       {
                                           Text=data.BatchName,
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       }
                                 }
                             },
                             new StackLayout
                             {
                                 Orientation=StackOrientation.Horizontal,
                                 Children=
                                 {
                                       new Label
                                       {
                                           // This date uses the four-digit "yyyy-MM-dd" pattern
                                           // and is coloured with StyleKit.TimeColor instead of
                                           // grey.
                                           Text="记录时间:",
                                           FontSize=.3*Globe.Rem,
                                           TextColor=Color.Gray
                                       },
                                       new Label
                                       {
                                           Text=data.CreateTime.ToString("yyyy-MM-dd"),
                                           FontSize=.3*Globe.Rem,
                                           TextColor=StyleKit.TimeColor
                                       }
                                 }
                             },
                         }
                      },
                      new StackLayout{
                       Children=
                       {
                           new Label
                             {
                                 // The price carries a literal "￥" prefix rather than a Globe
                                 // money unit. Both right-hand labels are 80 wide and centred, so
                                 // the price and supplier stack in a narrow column.
                                 Text="￥"+Globe.MoneyAccuracyFormat(data.CostPrice),
                                 FontSize=.3*Globe.Rem,
                                 TextColor=Color.Green,
                                 WidthRequest=80,
                                 HorizontalOptions=LayoutOptions.Center
                             },
                             new Label
                             {
                                 Text=data.SupplierName,
                                 FontSize=.3*Globe.Rem,
                                 TextColor=StyleKit.BarBackgroundColor,
                                 WidthRequest=80,
                                 HorizontalOptions=LayoutOptions.Center
                             }
                       }
                      }
                      }
                     };

        }
    }
}
