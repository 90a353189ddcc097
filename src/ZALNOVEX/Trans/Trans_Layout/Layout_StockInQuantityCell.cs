/*
 * Builds a white quantity row: an asterisk, the title, the caller's view, and a right-hand group
 * holding a 1-wide divider and the caller's button frame. The group fills the remaining width.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_StockInQuantityCell: ContentView
    {
        public Layout_StockInQuantityCell(string txt,View viw,bool arrow, Frame btn)
        {
            BackgroundColor = Color.White;
            // This sets the width on the caller's view object itself, fixing it at 5 × Globe.Rem.
            viw.WidthRequest = 5 * Globe.Rem;
            var require = new Label
            {
                Text="*",
                TextColor = Color.Red,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            // The white-on-white asterisk keeps the title in the same position when arrow is
            // false; when arrow is true, the red marker shows instead.
            var NotRequire = new Label
            {
                Text = "*",
                TextColor = Color.White,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
                
            };
            Label Label = new Label
            {
                Text = txt,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center

            };
            

            // The title sits directly in the row with no fixed-width column, so the view's
            // position follows the title's length. The button group's background changes only when
            // txt exactly equals one specific price title; any other text gives white.
            var labelLayout1 = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                WidthRequest = Globe.ScreenWidth,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    arrow?require:NotRequire,
                    Label,
                    viw,
                    new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        BackgroundColor= txt=="预售价格:"?StyleKit.BackgroundColor:Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new BoxView { WidthRequest = 1, Color = StyleKit.TableViewBackgroundColor },
                            btn

                        }
                    }
                                        
                    
                }
            };
            Content = labelLayout1;
        }
    }
}
