/*
 * Defines a rounded, outlined tab button about a third of the screen wide, one Rem high, with
 * white text on a white background until a caller recolours it.
 */
using CYRAFEN.Normal;
using CYRAFEN;
using Xamarin.Forms;

namespace ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics
{
    public class SalesStatistics_TabButton : Button
    {
        public SalesStatistics_TabButton(string text)
        {
            this.Text = text;
            this.CornerRadius = 5;
            this.HeightRequest = Globe.Rem;
            // Dividing by 3.5 rather than 3 leaves spare width when three buttons sit in a row: a
            // 360-wide screen gives each about 102.9.
            this.WidthRequest = Globe.ScreenWidth / 3.5;
            this.TextColor = Color.White;
            this.FontSize = 0.3 * Globe.Rem;
            this.BackgroundColor = Color.White;
            this.BorderWidth = 1;
            this.BorderColor = StyleKit.ButtonBackgroudColor;
            this.FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "";
        }
    }
}
