/*
 * Provides reusable form pieces: a labelled row for any input view, a labelled row for a Switch, a
 * hidden "load more" button, a hidden empty-state image, and borderless entry and picker controls
 * sized for those rows. Both row views start with a required-marker slot, then the label, then the
 * control. This keeps labels lined up whether or not a row is required. The button and image start
 * hidden, and callers decide when to show them.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Api.Controls;
using System.Net.Http;
using CYRAFEN.Api;

namespace CYRAFEN.Trans.Trans_Layout
{
    public class Layout_CustomizeCell : ContentView
    {
        /// <summary>
        /// viw is added unchanged after the label, so its own size options decide how it shares the
        /// row width. arrow only chooses between the red asterisk and the hidden one.
        /// </summary>
        public Layout_CustomizeCell(string lab, View viw, bool arrow = false)
        {
            this.BackgroundColor = Color.White;
            Label required_0 = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            // A white asterisk on this view's white background is invisible but takes the same
            // width as the red one, which keeps labels aligned across required and optional rows.
            Label required_1 = new Label
            {
                Text = "*",
                TextColor = Color.White,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            Label label = new Label
            {
                Text = lab,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            StackLayout content = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                WidthRequest = Globe.ScreenWidth
            };
            if (arrow)
            {
                content.Children.Add(required_0);
            }
            else
            {
                content.Children.Add(required_1);
            }
            content.Children.Add(label);
            content.Children.Add(viw);
            Content = content;
        }
    }
    public class Layout_CustomizeSwitchCell : ContentView
    {
        /// <summary>
        /// The caller's Switch is changed to centre vertically. required chooses between the red
        /// asterisk and a blank placeholder.
        /// </summary>
        public Layout_CustomizeSwitchCell(string Title, Switch control, bool required = false)
        {
            this.BackgroundColor = Color.White;
            control.VerticalOptions = LayoutOptions.Center;
            Label required_0 = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            Label required_1 = new Label
            {
                Text = " ",
                TextColor = Color.White,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            Label label = new Label
            {
                Text = Title,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(4, 0, 0, 0)
            };
            // A height of 46 matches Layout_StyleNoneEntry and Layout_StyleNonePicker, so switch
            // rows and input rows come out the same height.
            StackLayout content = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                HeightRequest = 46,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = Globe.ScreenWidth
            };
            //是否必填项
            if (required)
            {
                content.Children.Add(required_0);
            }
            else
            {
                content.Children.Add(required_1);
            }
            content.Children.Add(label);
            // This area is 260 units wide: an empty Label, then a CenterAndExpand empty Label that
            // takes the spare width and pushes the switch to the right end. A
            // Layout_StyleNoneEntry spans the same width, since 20 margin + 240 width = 260.
            content.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 260,
                Children = {
                    new Label(),
                    new Label{
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    },
                    new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            control
                        }
                    }
                }
            });
            Content = content;
        }
    }
    public class Layout_LoadMoreButton : Button
    {
        public Layout_LoadMoreButton()
        {
            Text = "加载更多...";
            FontSize = 0.4 * Globe.Rem;
            // The button starts hidden and is left for the caller to show.
            IsVisible = false;
            BackgroundColor = Color.Transparent;
            TextColor = StyleKit.ButtonBackgroudColor;
            FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "";
        }
    }
    public class Layout_NothingImage : Image
    {
        public Layout_NothingImage()
        {
            Source = StyleKit.Images.Nothing;
            // The image starts hidden. The 100-unit top margin drops it well below the top of its
            // container once it is shown.
            IsVisible = false;
            Margin = new Thickness(0, 100, 0, 0);
        }
    }
    public class Layout_StyleNoneEntry : StyleNoneEntry
    {
        public Layout_StyleNoneEntry()
        {
            // A 20 left margin plus a width of 240 fills 260 units after the row label.
            Margin = new Thickness(20, 0, 0, 0);
            HeightRequest = 46;
            WidthRequest = 240;
            FontSize = 0.4 * Globe.Rem;
            FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "";
        }
    }
    public class Layout_StyleNonePicker : StyleNonePicker
    {
        public Layout_StyleNonePicker(string title)
        {
            // Title is the prompt a Xamarin Picker shows before a choice is made. The picker spans
            // 200 + 20 = 220 units, narrower than the entry's 260.
            Title = title;
            HeightRequest = 46;
            WidthRequest = 200;
            Margin = new Thickness(20, 0, 0, 0);
        }
    }
}
