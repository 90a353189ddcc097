/*
 * Gray, 50 by 50 activity indicator, centered both ways and already spinning when created.
 */
using Xamarin.Forms;

namespace CYRAFEN.Trans.Trans_Layout
{
    public class Layout_ActivityIndicator:ActivityIndicator
    {
        public Layout_ActivityIndicator()
        {
            Color = Color.Gray;
            WidthRequest = 50;
            HeightRequest = 50;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            IsRunning = true;
        }
    }
}
