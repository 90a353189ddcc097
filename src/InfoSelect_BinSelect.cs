/*
 * Frames a caption as a white, vertically centred label on the bar background colour, with the
 * caption text passed in.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class InfoSelect_BinSelect:  Frame
    {
        public InfoSelect_BinSelect(string Title)
        {
            StackLayout maincontent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Children =
                {
                    new Label
                    {
                        Text = Title,
                        FontSize = 0.4 * Globe.Rem,
                        TextColor = Color.White,
                        VerticalOptions = LayoutOptions.Center
                    }
                }
            };

            // Margin 10 left and right insets the frame from its parent's edges, padding 5 keeps
            // the title off the border, and OutlineColor draws the grey outline with no shadow.
            BackgroundColor = StyleKit.BarBackgroundColor;
            Content = maincontent;
            HasShadow = false;
            Padding = new Thickness(5, 5, 5, 5);
            Margin = new Thickness(10, 0, 10, 0);
            OutlineColor = Color.Gray;

        }
    }
}
