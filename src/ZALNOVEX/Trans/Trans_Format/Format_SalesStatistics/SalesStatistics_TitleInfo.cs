/*
 * Builds the header row of one order in the sales statistics. On the left, in two thirds of the
 * width, it shows an order icon, the order number and the customer name. On the right third it
 * shows the creation date, right-aligned. The 10-unit top margin separates each order header from
 * the card above it.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics
{
    public class SalesStatistics_TitleInfo : ContentView
    {
        public SalesStatistics_TitleInfo(ZALNOVEX.Service.Stastics.StasticsService.OrderList data)
        {
            Content = new StackLayout
            {
                Margin=new Thickness(0,10,0,0),
                BackgroundColor = Color.White,
                Padding = new Thickness(5, 5, 5, 5),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        // The left group is two thirds of the screen wide, so 240 on a 360 screen.
                        // Its labels use StyleKit's Avenir font on iOS, and the customer name is
                        // tinted with the button background color.
                        Orientation=StackOrientation.Horizontal,
                        WidthRequest=Globe.ScreenWidth/3*2,
                        Children=
                        {
                            new Image{Source=CYRAFEN.Normal.StyleKit.Icons.OrderNo},
                            new Label{
                                Text=data.NO,
                                FontSize=0.38*Globe.Rem,
                                VerticalOptions=LayoutOptions.Center,
                                FontFamily=Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""
                            },
                            new Label{Text = data.CustomerName,TextColor = CYRAFEN.Normal.StyleKit.ButtonBackgroudColor,FontSize=0.3*Globe.Rem,VerticalOptions=LayoutOptions.Center,
                                FontFamily=Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""}
                        }
                    },
                    new ContentView{
                        WidthRequest=Globe.ScreenWidth/3,
                        VerticalOptions=LayoutOptions.Center,
                        Padding=new Thickness(0,0,5,0),
                        Content=new StackLayout
                        {
                            Children=
                            {
                                new Label{
                                    // The custom "yyy" pattern prints the year with at least three
                                    // digits, so a four-digit year appears in full, followed by a
                                    // two-digit month and day. The date is drawn in a dark gold
                                    // color and sits at the right edge of its third of the row.
                                    Text=data.CreateTime.ToString("yyy-MM-dd"),
                                    FontSize=0.38*Globe.Rem,
                                    TextColor=Color.FromHex("B8860B"),
                                    VerticalOptions=LayoutOptions.Center,
                                    FontFamily=Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
                                    HorizontalOptions=LayoutOptions.End
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
