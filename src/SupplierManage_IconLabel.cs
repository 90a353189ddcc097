/*
 * A small strip showing the given file image next to a bold label with the given name, on the card
 * footer background. The icon and the text are both sized at 0.28 Globe.Rem, and the strip is
 * horizontal, padded by five units, left-aligned and vertically centred.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;



namespace CYRAFEN
{
    public class SupplierManage_IconLabel : ContentView
    {
        /// <summary>
        /// Callers supply both the icon and the text. Nothing here reads other data or handles
        /// input, so the view is display only.
        /// </summary>
        public SupplierManage_IconLabel(FileImageSource file,string Name)
        {
            this.BackgroundColor = StyleKit.CardFooterBackgroundColor;

            this.Content = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new Image{Source = file , HeightRequest = 0.28*Globe.Rem, WidthRequest = 0.28*Globe.Rem,},
                    new Label{ Text = Name ,FontSize = 0.28*Globe.Rem,FontAttributes = FontAttributes.Bold, TextColor = StyleKit.LightTextColor}
                }

            };

        }
    }
}
