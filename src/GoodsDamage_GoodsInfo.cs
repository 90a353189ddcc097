/*
 * Builds one row describing a goods-damage record from the service object passed in. The row holds
 * a thumbnail, a text column and a trailing "more" icon. The thumbnail is chosen from the record's
 * Thumbnail text, its converted bytes or a no-image fallback. The text column shows the name, the
 * tags joined into one label, the quantity with unit, the batch and the record date, all at 0.3
 * Rem and mostly grey. Everything is read once in the constructor, so later changes to data are
 * not reflected.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class GoodsDamage_GoodsInfo : ContentView
    {
      
        /// <summary>
        /// data must not be null, and its Tag must be enumerable, because both are dereferenced
        /// without checks.
        /// </summary>
        public GoodsDamage_GoodsInfo(CYRAFEN.Service.GoodsDamageRecordsService_GoodsDamageRecords data)
        {
            Image image = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100,
            };

            // A null, empty or whitespace-only Thumbnail falls through to StyleKit.Images.NoImage.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var images = ImageSourceFormat.SourceFormat(data.Thumbnail);
                // A null result from SourceFormat means the text is assigned directly, through
                // Xamarin.Forms' implicit string-to-ImageSource conversion. A non-null result is
                // treated as raw image bytes.
                if (images == null)
                {
                    image.Source = data.Thumbnail;
                }
                else
                {
                    // The factory lambda builds a new MemoryStream each time the source is loaded,
                    // so a reload never reads an already consumed stream.
                    image.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(images));
                }
                   
            }
            else
            {
                image.Source = StyleKit.Images.NoImage;
            }

            //标签
            var tags = new Label
            {
                FontSize = 0.3 * Globe.Rem,
                TextColor = Color.Gray,
            };
            // Each tag is appended followed by a space, so tags a and b give "a b " with a
            // trailing space. An empty Tag leaves the label text null, so it shows nothing.
            foreach (var item in data.Tag)
            {
                tags.Text = tags.Text + item + " ";
            }

            // The middle column requests two thirds of Globe.ScreenWidth. On a 360-wide screen
            // that is 240, leaving about 20 for the more icon beside the 100-wide thumbnail, minus
            // stack spacing.
            var maincontent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    image,
                    new StackLayout
                    {
                        WidthRequest = Globe.ScreenWidth/3*2,
                        Children =
                        {
                            new Label
                            {
                                // TailTruncation keeps long names on one line and cuts them with
                                // an ellipsis instead of wrapping the row taller.
                                Text = data.Name,
                                FontSize = 0.3 *Globe.Rem,
                                LineBreakMode = LineBreakMode.TailTruncation,

                            },

                            new StackLayout
                            {
                           Orientation = StackOrientation.Horizontal,
                           Children =
                           {
                               new Label
                               {
                               // The caption and the tags label share a horizontal stack, so the
                               // tags follow the caption on the same line.
                               Text = "商品标签:",
                               FontSize = 0.3 * Globe.Rem,
                               TextColor = Color.Gray,
                               },

                               tags,
                              
                           }
                            },

                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The value beside this caption is the text from
                                        // Globe.QuantityAccuracyFormat for the quantity cast to
                                        // decimal, with data.Unit appended with no separator.
                                        Text = "入库数量:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity) + data.Unit,
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray,
                                    },
                                 
                                }
                            },

                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // BatchName + "" turns a null batch name into an empty
                                        // string, so the label shows blank text.
                                        Text = "商品批次:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = data.BatchName+"",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },

                                }
                            },
                            
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        new Label
                                        {
                                            // The value beside this caption is CreateTime
                                            // formatted as yyyy-MM-dd, so only the day shows and
                                            // the time of day is dropped.
                                            Text = "记录时间:",
                                            FontSize = 0.3 * Globe.Rem,
                                            TextColor = Color.Gray,
                                        },

                                        new Label
                                        {
                                            Text = data.CreateTime.ToString("yyyy-MM-dd"),
                                            FontSize = 0.3 * Globe.Rem,
                                            TextColor = StyleKit.TimeColor,
                                        },
                                    }
                                },
                        },
                    },

                    new Image
                    {
                        Source = StyleKit.Icons.More
                    },
                }
                
            };
            // The whole horizontal row becomes this view's single child.
            Content = maincontent;
        }
    }
}
