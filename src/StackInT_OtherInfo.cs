/*
 * Builds the summary footer for a return list. It walks the details once to count the lines and
 * total their price, then shows the line count and the total right-aligned.
 */
using Xamarin.Forms;

using CYRAFEN.Normal;
using ZALNOVEX.Service;

using CYRAFEN.Service;

namespace CYRAFEN
{
    public class StackInT_OtherInfo : ContentView
    {
        public StackInT_OtherInfo(ReturnSIService_ReturnList data)
        {
            this.BackgroundColor = Color.White;
           
            var quantity = 0;
            var totalPrice = 0d;
            // goodsCount counts detail lines, not units. With no details, both the count and the
            // total stay zero.
            var goodsCount = 0;
            foreach (var item in data.Details)
            {
                goodsCount++;
                quantity += item.Quantity;  //商品数量
                // Quantity is cast to double before dividing by Globe.QuantityAccuracy, so the
                // division is not done in integers. For example, with an accuracy of 1000, a
                // quantity of 2500 at price 3.2 adds 2.5 × 3.2 = 8.
                totalPrice += (double)item.Quantity / Globe.QuantityAccuracy * item.SalePrice;
            }
            // The -4 left margin pulls the amount against the "合计" currency label, and the amount
            // uses a larger 0.4 rem font than the captions.
            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Children = {
                    
                    new Label{ Text = "共计" + goodsCount + "件商品" ,FontSize=0.3 * Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions = LayoutOptions.Center},
                     new Label{ Text = " " ,FontSize=0.3 * Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions = LayoutOptions.Center},
                     new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label{Text="合计:"+Globe.MoneyUnit, FontSize =0.3 * Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions = LayoutOptions.Center},
                                    new Label{Margin=new Thickness(-4,0,0,0),Text= Globe.MoneyAccuracyFormat((decimal)totalPrice), FontSize =0.4 * Globe.Rem,  FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions = LayoutOptions.Center}
                                }
                            },
                    new BoxView{WidthRequest=5,BackgroundColor=Color.Transparent}
                }
            };
            Content = content;
        }
    }
}
