/*
 * Draws the footer row of an order in the sales statistics. It shows freight, cost total and
 * profit total, each as a caption, a red two-decimal number and the currency name. The row is
 * white, 40 high and pushed to the right edge. Every label picks Globe.FontFamily_IOS only when
 * running on iOS.
 */
using System;

using Xamarin.Forms;
using CYRAFEN.Normal;

namespace ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics
{
    public class SalesStatistics_OtherInfo : ContentView
    {
        /// <summary>
        /// The background is set on both the ContentView and the inner StackLayout, so the whole
        /// 40-high strip is white.
        /// </summary>
        public SalesStatistics_OtherInfo(ZALNOVEX.Service.Stastics.StasticsService.OrderList data)
        {
            BackgroundColor = Color.White;
            // HorizontalOptions End pushes the three groups to the right. The leading single-space
            // label and the trailing 5-wide transparent BoxView act as spacers around them.
            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions=LayoutOptions.End,
                HeightRequest=40,
                Children =
                {
                    new Label{ Text=" ", FontSize=0.3*Globe.Rem ,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions=LayoutOptions.Center},
                    new StackLayout {
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new Label{
                                // Each amount is rounded to two places and then shown with
                                // ToString, so trailing zeros are not padded. For example, 12.5
                                // shows as "12.5", not "12.50", and the decimal separator follows
                                // the current culture.
                                Text="运费:",
                                FontSize=0.3*Globe.Rem,
                                FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                                VerticalOptions=LayoutOptions.Center
                            },
                            new Label{Text=Math.Round(data.Freight,2,MidpointRounding.AwayFromZero).ToString(), TextColor=Color.Red,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center},
                            new Label{Text=Globe.MoneyName,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center}
                        }
                    },
                    new StackLayout
                    {
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new Label{
                                // The cost total uses the same caption, red value and currency
                                // layout as freight. Its value comes from TotleCostPrice, rounded
                                // away from zero at the midpoint.
                                Text="成本合计:",
                                FontSize=0.3*Globe.Rem,
                                FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                                VerticalOptions=LayoutOptions.Center
                            },
                            new Label{Text=Math.Round(data.TotleCostPrice,2,MidpointRounding.AwayFromZero).ToString(), TextColor=Color.Red,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center},
                            new Label{Text= Globe.MoneyName,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center},
                        }
                    },
                    new StackLayout
                    {
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new Label{
                                // The leading space in this caption adds a gap after the cost
                                // group, because the outer row sets no Spacing of its own.
                                Text=" 利润合计:",
                                FontSize=0.3*Globe.Rem,
                                FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                                VerticalOptions=LayoutOptions.Center
                            },
                            new Label{Text=Math.Round(data.TotleProfit,2,MidpointRounding.AwayFromZero).ToString(), TextColor=Color.Red,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center},
                            new Label{Text=Globe.MoneyName,FontSize=0.3*Globe.Rem,FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center},
                        }
                    },
                    new BoxView{ WidthRequest = 5,BackgroundColor=Color.Transparent}
                }
            };
        }
    }
}
