/*
 * Builds one reusable label–value row, with a caption in a fixed 100-wide cell on the left and the
 * value pushed to the right edge. Both parts are plain strings, so a caller can stack several rows
 * to form an order information block.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using static CYRAFEN.Service.StockOutService;

namespace CYRAFEN.Trans.Trans_Format.Format_OrderPayInfo
{
    public class OrderPayInfo_OrderInfo : ContentView
    {
        /// <summary>
        /// Title and text are shown exactly as passed; nothing is formatted or checked here.
        /// </summary>
        public OrderPayInfo_OrderInfo(string Title, string text)
        {
            // The outer StackLayout holds a single row, which leaves room for more children
            // without changing the row itself.
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        // The white row is 40 high with 20 units of left padding. The empty Label
                        // with CenterAndExpand takes up the spare width and pushes the value cell
                        // to the right.
                        BackgroundColor=Color.White,
                        WidthRequest=Globe.ScreenWidth,
                        Padding=new Thickness(20,4,0,4),
                        HeightRequest=40,
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new StackLayout
                            {
                                // The fixed caption width keeps the values' starting positions
                                // steady across stacked rows whose titles differ in length.
                                WidthRequest=100,
                                Orientation=StackOrientation.Horizontal,
                                VerticalOptions=LayoutOptions.Center,
                                Children=
                                {
                                    new Label
                                    {
                                        Text=Title,
                                        FontSize=.4*Globe.Rem,
                                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:""

                                    }
                                }
                            },
                            new Label
                                {
                                    HorizontalOptions=LayoutOptions.CenterAndExpand
                                },
                            new StackLayout
                            {
                                Margin=new Thickness(0,0,10,0),
                                VerticalOptions=LayoutOptions.Center,
                                Children=
                                {
                                    new Label
                                    {
                                        // The value is right-aligned inside a stack with a 10-unit
                                        // right margin, so it stops short of the screen edge. The
                                        // font choice on iOS matches the caption.
                                        Text=text,
                                        FontSize=.4*Globe.Rem,
                                        HorizontalOptions=LayoutOptions.End,
                                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:""

                                    }
                                }
                            }
                        }
                    },
                }
            };
        }
    }
}
