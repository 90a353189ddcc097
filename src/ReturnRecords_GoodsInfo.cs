/*
 * Builds the display row for one return record: a 100×100 thumbnail, a column with the name, tags,
 * batch, quantity and record date, and a trailing "more" icon. The thumbnail string goes through
 * ImageSourceFormat.SourceFormat first. A non-null byte array is shown through a stream, a null
 * result means the string itself is used as the source, and a blank string falls back to the style
 * kit's placeholder. The whole tree is built in the constructor and assigned to Content once at
 * the end.
 */
using Xamarin.Forms;

using ZALNOVEX.Service;
using ZALNOVEX.Views;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class ReturnRecords_GoodsInfo : ContentView
    {
        public ReturnRecords_GoodsInfo(ReturnRecordsService_ReturnRecords data)
        {
            var img = new Image { HeightRequest = 100, WidthRequest= 100 };
            // Null, empty and whitespace-only thumbnails all take the placeholder branch below.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var bytes = ImageSourceFormat.SourceFormat(data.Thumbnail);
                // A null result means no bytes were produced, so the text is assigned to
                // Image.Source as a plain string, which Xamarin.Forms turns into a file or URI
                // image source.
                if (bytes == null)
                {
                    img.Source = data.Thumbnail;
                }
                else
                {
                    // The lambda opens a new MemoryStream over the captured array each time the
                    // source is loaded, so a reload never reads an already consumed stream.
                    img.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
                }
            }
            else
            {
                img.Source = StyleKit.Images.NoImage;
            }
            var lbl = new Label
            {
                FontSize = Globe.Rem * 0.3,
                TextColor = Color.Gray
            };
            // Each tag is appended with a trailing space, so tags "A" and "B" give "A B ". With no
            // tags the label text stays null and shows nothing, and a null Tag collection would
            // throw here.
            foreach (var item in data.Tag)
            {
                lbl.Text += item + " ";
            }
            // The middle column takes two thirds of the screen width, e.g. 240 on a 360-wide
            // screen. The quantity is cast to decimal, formatted through
            // Globe.QuantityAccuracyFormat and followed by the unit, and the date prints as
            // yyyy-MM-dd.
            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                        img,
                        
                        new StackLayout
                        {
                            WidthRequest = (Globe.ScreenWidth/3) * 2,
                            Children =
                            {
                                new Label{ Text = data.Name,FontSize =Globe.Rem * 0.3,LineBreakMode = LineBreakMode.TailTruncation },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label{ Text = "商品标签:", FontSize = Globe.Rem * 0.3,TextColor = Color.Gray },
                                        lbl
                                    }
                                },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label{ Text = "商品批次:", FontSize = Globe.Rem * 0.3,TextColor = Color.Gray },
                                        new Label{ Text = data.SequenceNO.ToString(), FontSize = Globe.Rem * 0.3,TextColor =Color.Gray }
                                    }
                                },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label{ Text ="入库数量:", FontSize = Globe.Rem * 0.3,TextColor = Color.Gray },
                                        new Label{ Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit, FontSize = Globe.Rem * 0.3,TextColor =Color.Gray }
                                    }
                                },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label{ Text = "记录时间:", FontSize = Globe.Rem * 0.3,TextColor = Color.Gray },
                                        new Label{ Text = data.CreateTime.ToString("yyyy-MM-dd"),FontSize = Globe.Rem * 0.3 ,TextColor = StyleKit.TimeColor },
                                    }
                                },
                            }
                        },
                        new Image {  Source = StyleKit.Icons.More }
                    }
            };

            Content = content;
        }
    }
}
