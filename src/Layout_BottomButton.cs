/*
 * Styles a square-cornered button that is as wide as the screen and 46 units tall, with white text
 * on the bar background colour and a caption taken from the constructor argument.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 底部按钮
    /// </summary>
    public class Layout_BottomButton : Button
    {
        public Layout_BottomButton(string text)
        {
            Text = text;
            TextColor = Color.White;
            BackgroundColor = Normal.StyleKit.BarBackgroundColor;
            CornerRadius = 0;
            WidthRequest = Normal.Globe.ScreenWidth;
            HeightRequest = 46;
            FontSize = .4 * Normal.Globe.Rem;
            Margin = 0;
        }

    }
}
