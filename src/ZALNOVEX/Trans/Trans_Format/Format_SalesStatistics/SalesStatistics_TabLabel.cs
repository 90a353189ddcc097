/*
 * Defines a gray tab caption on a white background, one Rem high with 0.3 Rem text, using the iOS
 * font family on iOS and the default font elsewhere.
 */
using CYRAFEN.Normal;
using CYRAFEN;
using Xamarin.Forms;

namespace ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics
{
    public class SalesStatistics_TabLabel : Label
    {
        public SalesStatistics_TabLabel(string text)
        {
            this.Text = text;
            this.TextColor = Color.Gray;
            this.HeightRequest = Globe.Rem;
            this.FontSize = 0.3 * Globe.Rem;
            this.BackgroundColor = Xamarin.Forms.Color.White;
            this.FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "";
        }
    }
}
