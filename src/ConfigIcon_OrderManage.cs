/*
 * Shows a single 10 by 10 cog icon, centred on the card-footer background colour. The constructor
 * takes no input, so every instance looks the same.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class ConfigIcon_OrderManage: ContentView
    {
        public ConfigIcon_OrderManage()
        {
            BackgroundColor =  StyleKit.CardFooterBackgroundColor;

            Image img = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10,
                Source = StyleKit.Icons.Cog,
            };

            Content = img;
        }
    }
}
