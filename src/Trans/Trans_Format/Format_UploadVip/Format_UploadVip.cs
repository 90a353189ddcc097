/*
 * Builds two display blocks for a membership page: a user header with a round avatar, the user's
 * name and a fixed orange tagline, and a price row built from a period text, a price label and an
 * image. Both views are assembled entirely in their constructors, and each wraps its row in an
 * outer StackLayout that becomes its Content. Neither view keeps fields or handles events. The
 * price row places the caller's own Label and Image objects, so the caller can keep changing them
 * after construction.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Api.Controls;
using CYRAFEN.Data;
using System.IO;

namespace CYRAFEN.Trans.Trans_Format.Format_UploadVip
{
    public class UploadVip_UserInfo : ContentView
    {
        /// <summary>
        /// Only data.Icon and data.Name are read. When Icon is null, empty or whitespace, the
        /// avatar falls back to the bundled "Logo.png".
        /// </summary>
        public UploadVip_UserInfo(AccountUser data)
        {
            // A 70x70 circle with a 3-unit white border. AspectFill crops a non-square picture
            // rather than letterboxing it.
            ImageCircle icon = new ImageCircle
            {
                BorderColor = Color.White,
                BorderThickness = 3,
                WidthRequest = 70,
                HeightRequest = 70,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center
            };
            if (!string.IsNullOrWhiteSpace(data.Icon))
            {
                // The helper turns the Icon string into raw bytes. The lambda below wraps those
                // same bytes in a new MemoryStream each time the image source asks for a stream,
                // so a reload never reads a stream that has already been consumed.
                var bytes = CYRAFEN.ImageSourceFormat.SourceFormat(data.Icon);
                icon.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            else
            {
                // Assigning a string to Source creates a file image source through Xamarin.Forms'
                // implicit conversion.
                icon.Source = "Logo.png";
            }
            Label UserName = new Label
            {
                Text = data.Name,
                TextColor = Color.Black,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            Label title = new Label
            {
                Text = "忆库宝会员尊享更多特权",
                TextColor = Color.Orange,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
            };
            // The avatar sits on the left, with the name above the tagline on the right. The
            // 10-unit top margin separates this block from whatever sits above it.
            StackLayout UserInfo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(20, 4, 0, 4),
                Children = {
                    icon,
                    new StackLayout{
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            UserName,
                            title
                        }
                    }
                }
            };
            StackLayout content = new StackLayout
            {
                Children = {
                    UserInfo
                }
            };
            this.Content = content;
        }
    }
    public class UploadVip_VipInfo : ContentView
    {
        /// <summary>
        /// date is put in front of the fixed text. For example, a date of "X" gives "X会员 仅需",
        /// followed by the price label and then "元".
        /// </summary>
        public UploadVip_VipInfo(string date, Label price, Image img)
        {
            // This changes the caller's Image, so any margin the caller set before this call is
            // replaced.
            img.Margin = new Thickness(0, 4, 0, 0);
            // The row is a fixed 40 high. An empty Label with CenterAndExpand takes the leftover
            // width between the 200-wide text group and the 100-wide image column, which pushes
            // the image to the right.
            StackLayout content = new StackLayout
            {
                BackgroundColor = Color.White,
                WidthRequest = Globe.ScreenWidth,
                Padding = new Thickness(20, 4, 0, 4),
                HeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new StackLayout{
                        // The text group is fixed at 200 units wide, so a long date or price gets
                        // no extra room.
                        WidthRequest = 200,
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            new Label{
                                Text = date + "会员 仅需",
                                FontSize = 0.4*Globe.Rem,
                                VerticalOptions = LayoutOptions.Center,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            },
                            price,
                            new Label{
                                Text = "元",
                                FontSize = 0.4*Globe.Rem,
                                VerticalOptions = LayoutOptions.Center,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        }
                    },
                    new Label{
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    },
                    new StackLayout{
                        WidthRequest = 100,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            img
                        }
                    }
                }
            };
            StackLayout Layout = new StackLayout
            {
                Children = {
                    content
                }
            };
            Content = Layout;
        }
    }
}
