/*
 * Builds the header strip of a return list. The order icon and the list number sit in the left two
 * thirds, and the creation date sits right-aligned in dark gold in the right third, using the
 * Avenir Book font on iOS.
 */
using Xamarin.Forms;

using ZALNOVEX.Views;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class StackInT_Title : ContentView
    {
        public StackInT_Title(ReturnSIService_ReturnList data)
        {
            // The date below uses the format yyy-MM-dd. yyy pads the year to at least three
            // digits, so four-digit years print in full, the same as with yyyy.
            var content = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(5, 5, 5, 5),
                Children = {
                    new StackLayout
                    {
                        // This inner stack is given a fixed two-thirds width, so the date column
                        // keeps its third even when the number is long.
                        Orientation = StackOrientation.Horizontal,
                        WidthRequest = (Globe.ScreenWidth/3) * 2,
                        Children =
                        {
                            new Image { Source = StyleKit.Icons.OrderNo },
                            new Label { Text = data.NO ,FontSize =0.38 * Globe.Rem, VerticalOptions = LayoutOptions.Center, FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""},
                        }
                    },
                    new ContentView{
                        WidthRequest = (Globe.ScreenWidth/3),
                        VerticalOptions=LayoutOptions.Center,
                        Padding = new Thickness(0,0,5,0),
                        Content = new StackLayout{
                            Children={
                                new Label {   Text =data.CreateTime.ToString("yyy-MM-dd"), FontSize = 0.38* Globe.Rem, TextColor= Color.FromHex("B8860B"),VerticalOptions = LayoutOptions.Center, FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",HorizontalOptions=LayoutOptions.End}
                            }}
                    }
                    ,
                }

            };

            this.Content = content;
        }
    }
}
