/*
 * Draws a small icon followed by bold caption text in one horizontal row on the card-footer
 * background, for whatever image file and caption are passed in.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_IconLabel : ContentView
    {
        public CustomerManage_IconLabel(FileImageSource file, string Name)
        {
            BackgroundColor = Normal.StyleKit.CardFooterBackgroundColor;
            var Configlabel = new Label
            {
                Text = Name,
                FontSize = 0.28 * Normal.Globe.Rem,
                FontAttributes = FontAttributes.Bold,
                TextColor = Normal.StyleKit.LightTextColor,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Content = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    new Image{
                        // The icon's height and width equal the 0.28 Rem font size, so the icon
                        // stays as tall as the text whatever Rem is.
                        Source = file,
                        HeightRequest = 0.28 * Normal.Globe.Rem,
                        WidthRequest = 0.28 * Normal.Globe.Rem
                    },
                     Configlabel
                }
            };
        }
    }
}
