/*
 * Fills its space with a single BoxView in the left-bar colour, giving a coloured strip whose size
 * comes entirely from the parent layout.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class Status_OrderManage : ContentView
    {
        public Status_OrderManage()
        {
            BoxView bx = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = StyleKit.LeftBarColor,

            };

            Content = bx;
           

        }
    }
}
