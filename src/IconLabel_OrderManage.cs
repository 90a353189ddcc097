/*
 * Shows a small bold text tag on the card-footer background, with an icon slot before the text.
 * The text is a fixed literal and the image source is empty, so every instance renders
 * identically.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class IconLabel_OrderManage : ContentView
    {
        public IconLabel_OrderManage()
        {

            BackgroundColor = StyleKit.CardFooterBackgroundColor;
             


            Label txt = new Label
            {
                Text = "我啦",
                FontSize = 9,
                FontAttributes = FontAttributes.Bold,
                TextColor = StyleKit.LightTextColor

            };

            // The empty-source image still requests 10 by 10. This keeps a constant gap before the
            // text, and the 5-unit padding surrounds both.
            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions =LayoutOptions.Center,

                Children =
                {
                    new Image { Source="", HeightRequest=10 , WidthRequest=10}
                    ,txt
                }
            };

            Content = layout;
           

        }
    }
}
