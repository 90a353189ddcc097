/*
 * Builds a card for one goods item with no stock: an 80 by 80 thumbnail beside the item name and
 * its tags, laid over a stretched shadow image. The thumbnail comes from the Thumbnail string.
 * When ImageSourceFormat.SourceFormat returns bytes, those bytes are used. When it returns null,
 * the string itself is used. When the string is blank, a placeholder is shown. Everything is built
 * in the constructor, and the finished tree is assigned to Content at the end.
 */
using ZALNOVEX;
using CYRAFEN.Normal;
using Rg.Plugins.Popup.Extensions;
using System;
using System.IO;
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 无库存商品
    /// </summary>
    public class View_GoodsWarningNone : ContentView
    {
        /// <summary>
        /// data.Tag is enumerated without a null check, so it must be non-null; Name may be empty
        /// and Thumbnail may be blank.
        /// </summary>
        public View_GoodsWarningNone(Service.GoodsWarningRecordsService_GetEmptyStockGoods data)
        {
            Image imgThumbnail = new Image
            {
                HeightRequest = 80,
                WidthRequest = 80
            };
            if (!String.IsNullOrWhiteSpace(data.Thumbnail))
            {
                // A non-null array means the string carried image bytes; null means it did not,
                // and the string is then used as it stands.
                byte[] imgSource = ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (imgSource == null)
                {
                    // The string converts implicitly to an ImageSource: a URI when it is absolute,
                    // a file path otherwise.
                    imgThumbnail.Source = data.Thumbnail;
                }
                else {
                    // The factory opens a new MemoryStream over the same bytes on every call, so
                    // the image can be reloaded without reading an already consumed stream.
                    imgThumbnail.Source = ImageSource.FromStream(() => new MemoryStream(imgSource));
                }
            }
            else
            {
                imgThumbnail.Source = Normal.StyleKit.Images.NoImage;
            }
            Label tagText1 = new Label
            {
                FontSize = 0.3 * Globe.Rem,
                TextColor = Color.Gray
            };
            foreach (string tag in data.Tag)
            {
                // Text starts null, and null plus a tag yields the tag, so tags A and B give "A B
                // " with a trailing space; an empty Tag list leaves the label with no text.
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
            // full width and height.
            relativeLayout.Children.Add(shadow,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height; })
               );
            // Insets the content 10 from the top and left, with width minus 18 and height minus
            // 22. That leaves gaps of 8 on the right and 12 at the bottom. At the requested height
            // of 125, the content gets 103.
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
