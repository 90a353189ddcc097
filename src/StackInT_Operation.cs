/*
 * Lays out two buttons created elsewhere in a white, right-aligned horizontal row with 5 units of
 * vertical padding. A 5-wide transparent spacer after them keeps the buttons off the right edge.
 */
using Xamarin.Forms;

using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class StackInT_Operation : ContentView
    {
        public StackInT_Operation(Button btnT, Button btnH)
        {
            this.BackgroundColor = Color.White;
            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 5, 0, 5),
                Children =
                {
                        btnT,
                        btnH,
                        new BoxView{WidthRequest=5,BackgroundColor=Color.Transparent}
                }
            };
            Content = content;
        }

    }
}
