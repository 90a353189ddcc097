/*
 * Builds a card for one goods batch under a warning. The card shows a tappable thumbnail beside
 * the item name, tags, batch number, quantity with unit in red, and expiry date, all over a
 * stretched shadow image. The thumbnail source is chosen in one of three ways: decoded bytes from
 * ImageSourceFormat.SourceFormat, the raw Thumbnail string when decoding returns null, or a
 * placeholder when the string is blank. Tapping the thumbnail pushes a popup holding a second,
 * screen-sized Image that shares the thumbnail's source. Everything is built in the constructor
 * and assigned to Content at the end.
 */
using ZALNOVEX;
using CYRAFEN.Normal;
using ZALNOVEX.Views;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using System.IO;

namespace CYRAFEN
{
    public class View_GoodsWarningPass : ContentView
    {
        /// <summary>
        /// data.Tag is enumerated without a null check, so it must be non-null; TotalCount is cast
        /// to decimal, so it must hold a value.
        /// </summary>
        public View_GoodsWarningPass(Service.GoodsWarningRecordsService_BatchWaring data)
        {
            Image imgThumbnail = new Image
            {
                HeightRequest = 80,
                WidthRequest = 80
            };
            if (!String.IsNullOrWhiteSpace(data.Thumbnail))
            {
                // A non-null array means the string carried image bytes; null means it did not,
                // and the string is then assigned directly, converting implicitly to a URI or file
                // source.
                byte[] imgSource = ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (imgSource == null)
                {
                    imgThumbnail.Source = data.Thumbnail;
                }
                else {
                    // The factory opens a new MemoryStream over the same bytes on every call, so
                    // both this thumbnail and the popup image below can load it independently.
                    imgThumbnail.Source = ImageSource.FromStream(() => new MemoryStream(imgSource));
                }
            }
            else
            {
                imgThumbnail.Source = Normal.StyleKit.Images.NoImage;
            }
            // A separate Image is needed because a view can have only one parent. It copies the
            // source already chosen, so it must come after the branches above, and it requests the
            // full screen size for the popup.
            Image img = new Xamarin.Forms.Image
            {
                Source = imgThumbnail.Source,
                HeightRequest = Globe.ScreenHeight,
                WidthRequest = Globe.ScreenWidth
            };
            TapGestureRecognizer tap_img = new TapGestureRecognizer();
            // Each tap builds a new popup page around the same img instance; the true argument
            // animates the popup.
            tap_img.Tapped += async (sender, e) =>
            {
                await Navigation.PushPopupAsync(new ZALNOVEX.Views.ImageView(img), true);
            };
            // Only the thumbnail carries the gesture, so taps elsewhere on the card do nothing.
            imgThumbnail.GestureRecognizers.Add(tap_img);
            Label tagText1 = new Label
            {
                FontSize = 0.3 * Globe.Rem,
                TextColor = Color.Gray
            };
            foreach (string tag in data.Tag)
            {
                // Text starts null and null plus a tag yields the tag, so tags A and B give "A B "
                // with a trailing space; an empty Tag list leaves the label empty.
                tagText1.Text = tagText1.Text + tag + " ";
            }
            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    imgThumbnail,
                    new StackLayout
                    {
                        WidthRequest = Globe.ScreenWidth / 3 * 2,
                        Children =
                        {
                            new Label
                            {
                                Text = data.Name,
                                FontSize = 0.3 * Globe.Rem,
                                LineBreakMode = LineBreakMode.WordWrap
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        Text = "商品标签:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    tagText1
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                            // The value label next to this one prefixes SequenceNO
                                            // with an empty string, which turns any value into
                                            // text and a null into an empty label.
                                            Text = "批次编号:",
                                            FontSize = 0.3 * Globe.Rem,
                                            TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                            Text = ""+data.SequenceNO,
                                            FontSize = 0.3 * Globe.Rem,
                                            TextColor = Color.Gray
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The value beside it is the count cast to decimal and
                                        // formatted by Globe.QuantityAccuracyFormat, with the unit
                                        // appended and no space between them; it is drawn in red.
                                        Text = "商品数量:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = Globe.QuantityAccuracyFormat((decimal)data.TotalCount)+data.Unit,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Red
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The value beside it passes data.Expired through
                                        // Convert.ToDateTime and keeps only the date as
                                        // yyyy-MM-dd. A null Expired becomes DateTime.MinValue and
                                        // shows as 0001-01-01, while a string that does not parse
                                        // throws.
                                        Text = "过期时间:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = Convert.ToDateTime(data.Expired).ToString("yyyy-MM-dd"),
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = StyleKit.TimeColor
                                    }
                                }
                            }
                        }
                    }
                }
            };
            RelativeLayout relativeLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 125,
                Padding = new Thickness(0)
            };
            //阴影
            Image shadow = new Image()
            {
                Source = Normal.StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill
            };
            // Added first, so it is drawn beneath the card content, and stretched to the layout's
            // full size.
            relativeLayout.Children.Add(shadow,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height; })
               );
            // Content is inset 10 from the top and left, with width minus 18 and height minus 22,
            // giving gaps of 8 on the right and 12 at the bottom; with a height of 125 the content
            // area is 103 tall.
            relativeLayout.Children.Add(stackLayout,
                    Constraint.Constant(10),
                    Constraint.Constant(10),
                    Constraint.RelativeToParent(parent => { return parent.Width - 18; }),
                    Constraint.RelativeToParent(parent => { return parent.Height - (22); })
                );
            Content = relativeLayout;
        }
    }
}
