/*
 * Builds a right-aligned summary bar for a stock-out list entry, showing the freight, the number
 * of detail lines and a money total summed over data.Details. The totals are worked out in the
 * constructor before any label is created.
 */
using Xamarin.Forms;
using static CYRAFEN.Service.StockOutService;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_OrderManage
{
    public class OrderManage_OtherInfo : ContentView
    {
        public OrderManage_OtherInfo(StockOutService_StockOutListView data)
        {
            BackgroundColor = Color.White;
            int TotalQuantity = 0;
            double TotalPrice = 0;
            int TotalKind = 0;
            // An empty Details collection leaves all three totals at zero, so the bar shows 0
            // items and a zero total.
            foreach (var item in data.Details)
            {
                // TotalKind counts detail entries, not units, so two lines of 5 each give "共计 2
                // 件商品".
                TotalKind = TotalKind + 1;
                TotalQuantity = TotalQuantity + item.Quantity;
                // Quantity and price are scaled integers, and each is divided by its accuracy
                // before multiplying. With both accuracies at 100, Quantity 250 and SalePrice 1999
                // add 2.5 × 19.99 = 49.975.
                TotalPrice = TotalPrice + (item.Quantity / (double)Globe.QuantityAccuracy * ((double)item.SalePrice / (double)Globe.MoneyAccuracy));
            }
            // The total label multiplies the sum by 100 before MoneyAccuracyFormat, so 49.975 is
            // passed as 4997.5. The single-space label acts as a spacer, and the transparent
            // 5-wide BoxView keeps the text off the right edge.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions=LayoutOptions.End,
                BackgroundColor=Color.White,
                HeightRequest=40,
                Children=
                {
                    new Label
                    {
                        // Freight goes to the formatter unchanged. On iOS the Globe font is used,
                        // and on other platforms the empty family leaves the default font.
                        Text="运费:"+Globe.MoneyAccuracyFormat(data.Freight)+Globe.MoneyName,
                        FontSize=.3*Globe.Rem,
                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:"",
                        VerticalOptions=LayoutOptions.Center
                    },
                    new Label
                    {
                        Text="共计 "+TotalKind+" 件商品",
                        FontSize=.3*Globe.Rem,
                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:"",
                        VerticalOptions=LayoutOptions.Center
                    },
                     new Label
                    {
                        Text=" ",
                        FontSize=.3*Globe.Rem,
                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:"",
                        VerticalOptions=LayoutOptions.Center
                    },
                    new Label
                    {
                        Text="合计:"+Globe.MoneyAccuracyFormat((decimal)TotalPrice*100)+Globe.MoneyName,
                        FontSize=.3*Globe.Rem,
                        FontFamily=Device.RuntimePlatform==Device.iOS?Globe.FontFamily_IOS:"",
                        VerticalOptions=LayoutOptions.Center
                    },new BoxView
                    {
                        WidthRequest=5,
                        BackgroundColor=Color.Transparent
                    }
                }
            };
        }
    }
}
