using Xamarin.Forms;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_StockInQuantityCell: ContentView
    {
        public Layout_StockInQuantityCell(string Title,View control,bool required, Frame frm)
        {
            BackgroundColor = Color.White;
            control.WidthRequest = 5 * Globe.Rem;
            var require = new Label
            {
                Text="*",
                TextColor = Color.Red,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == "iOS" ? "Avenir-Light" : "",
                VerticalOptions = LayoutOptions.Center
            };
            var NotRequire = new Label
            {
                Text = "*",
                TextColor = Color.White,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == "iOS" ? "Avenir-Light" : "",
                VerticalOptions = LayoutOptions.Center
                
            };
            Label Label = new Label
            {
                Text = Title,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == "iOS" ? "Avenir-Light" : "",
                VerticalOptions = LayoutOptions.Center

            };
            

            var labelLayout1 = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                WidthRequest = Globe.ScreenWidth,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    required?require:NotRequire,
                    Label,
                    control,
                    new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        BackgroundColor= Title=="预售价格:"?StyleKit.BackgroundColor:Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new BoxView { WidthRequest = 1, Color = StyleKit.TableViewBackgroundColor },
                            frm

                        }
                    }
                                        
                    
                }
            };
            Content = labelLayout1;
        }
    }
}
