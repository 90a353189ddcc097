/*
 * A frame used as a header-style bar: a right-arrow icon followed by the given title in white, on
 * the bar background colour. The icon and text sizes scale with Globe.Rem, and the inner stack
 * requests the full screen width.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;





namespace CYRAFEN
{
    public class StockOut_TabSwitch : Frame
    {
        public StockOut_TabSwitch(string Title)
        {
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = Globe.ScreenWidth,
                Children =
                {
                    new Image{Source = StyleKit.Icons.ArrowRight , HeightRequest = 0.6 * Globe.Rem, WidthRequest = 0.6 * Globe.Rem },
                    new Label{Text = Title , FontSize =  0.4 * Globe.Rem , TextColor = Color.White,VerticalOptions = LayoutOptions.Center},
                }
            };

            BackgroundColor = StyleKit.BarBackgroundColor;
            HasShadow = false;
            // The right padding and bottom margin are zero, so the next element sits directly
            // below the bar with no gap.
            Padding = new Thickness(5,5,0,5);
            Margin = new Thickness(10,10,10,0);
            OutlineColor = Color.Gray;



        }
    }
}
