/*
 * Builds a horizontal card for one goods-warning record, with a 100x100 thumbnail on the left and
 * a column on the right holding the goods name and gray caption/value rows for tags, code and
 * barcode. All the work happens in the constructor, and the view keeps no state once Content is
 * set.
 */
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Format.Format_GoodsWarnningSetting
{
    public class GoodsWarnningSetting_GoodsInfo : ContentView
    {
        public GoodsWarnningSetting_GoodsInfo(CYRAFEN.Service.GoodsWarningService.Goods_Warnning data)
        {

            var iswe = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100
            };
            // A blank thumbnail falls back to the built-in NoImage. Otherwise SourceFormat is
            // tried first; a null result means the text itself is handed to Source as a file or
            // URI through the implicit string-to-ImageSource conversion.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var source = CYRAFEN.ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (source == null)
                {
                    iswe.Source = data.Thumbnail;
                }
                else
                {
                    // FromStream takes a factory, so each time the image loads it gets a fresh
                    // MemoryStream over the same byte array.
                    iswe.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(source));
                }
            }
            else
            {
                iswe.Source = CYRAFEN.Normal.StyleKit.Images.NoImage;
            }

            // The label starts with no text and gets tags appended below; with a null or empty Tag
            // it stays blank.
            var dataTag = new Label { FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray };
            if (data.Tag != null)
            {
                foreach (var item in data.Tag)
                {
                    // Each tag is followed by a space, so tags "A" and "B" give "A B " with a
                    // trailing space.
                    dataTag.Text += item + " ";
                }
            }
            // The right column is two thirds of the screen wide; for a 360 screen that is 240,
            // next to the 100-wide image.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                    {iswe,new StackLayout{WidthRequest=Globe.ScreenWidth/3*2,Children={
                      new Label{Text=data.GoodsName,FontSize=0.3*Globe.Rem, LineBreakMode=LineBreakMode.TailTruncation},
                      new StackLayout{Orientation=StackOrientation.Horizontal,Children={new Label{Text="商品标签:",FontSize=0.3*Globe.Rem,TextColor=Color.Gray},
                          dataTag}},
                      new StackLayout{Orientation=StackOrientation.Horizontal,Children={new Label{Text="商品编码:",FontSize=0.3*Globe.Rem,TextColor=Color.Gray},new Label{Text=data.Code, FontSize=0.3*Globe.Rem,TextColor=Color.Gray}}},
                      new StackLayout{Orientation=StackOrientation.Horizontal,Children={new Label{Text="商品条码:",FontSize=0.3*Globe.Rem,TextColor=Color.Gray},new Label{Text=data.Barcode, FontSize=0.3*Globe.Rem,TextColor=Color.Gray}}}
                    }}}

            };

        }
    }
}
