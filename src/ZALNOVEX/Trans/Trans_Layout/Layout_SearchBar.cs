/*
 * Wraps a caller's input control in a search row: a 20×20 search icon, a 1-wide divider and the
 * control, set on white inside a light gray wrapper.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_SearchBar : ContentView
    {
        public Layout_SearchBar(View control)
        {
            BackgroundColor = Color.White;
            // This changes the caller's control directly; the -10 top margin raises it within the
            // 32-high row.
            control.Margin = new Thickness(0, -10, 0, 0);
            control.WidthRequest = Globe.ScreenWidth - 20;
            var search = new Image
            {
                Source = "SearchBar.png",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
            var stack = new StackLayout {
                Padding = new Thickness(10,0,0,0),
                WidthRequest=Globe.ScreenWidth,
                BackgroundColor =Color.White,
                HeightRequest = 32,
                Orientation= StackOrientation.Horizontal,
                Children ={
                    search,
                    new BoxView {WidthRequest=1,Color =StyleKit.TableViewBackgroundColor },
                    control
                }
            };

            // This overrides the white set above; the wrapper's 2-unit gray padding around the
            // white row shows as a thin border.
            BackgroundColor = Color.LightGray;
            var wrapper = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding=2,
                Children=
                {
                    stack
                }
            };
            Content = wrapper;
        }
    }
}
