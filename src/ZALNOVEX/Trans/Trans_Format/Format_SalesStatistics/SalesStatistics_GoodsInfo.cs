/*
 * Renders one goods line of a sales-statistics order: a tappable thumbnail, a middle column with
 * name, quantity and unit prices and quantities, and a right column with batch number and totals.
 * Tapping the thumbnail opens a full-screen popup of the same picture. Every figure is rounded to
 * two places before display, and money values get Globe.MoneyName appended.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using CYRAFEN.Normal;
using Rg.Plugins.Popup.Extensions;
using ZALNOVEX.Views;

namespace ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics
{
    public class SalesStatistics_GoodsInfo : ContentView
    {
        public SalesStatistics_GoodsInfo(ZALNOVEX.Service.Stastics.StasticsService.Goods data)
        {
            var image = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100
            };
            // The small thumbnail follows this order: blank text gives NoImage; otherwise a
            // non-null SourceFormat result is wrapped in a stream, and a null result means the raw
            // text is used as the source.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                var source = CYRAFEN.ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (source == null)
                {
                    image.Source = data.Thumbnail;
                }
                else
                {
                    image.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(source));
                }
            }
            else
            {
                image.Source = CYRAFEN.Normal.StyleKit.Images.NoImage;
            }
            // The popup image is built once per view and chooses its source differently. Blank
            // text gives the file name "NoImage.png", text containing "http" is used as a URI, and
            // anything else is read through SourceFormat bytes. It is sized to the full screen.
            var showimage = new Image
            {
                Source = string.IsNullOrWhiteSpace(data.Thumbnail) ? "NoImage.png" : data.Thumbnail.Contains("http") ? data.Thumbnail : ImageSource.FromStream(() => new System.IO.MemoryStream(CYRAFEN.ImageSourceFormat.SourceFormat(data.Thumbnail))),
                HeightRequest = Globe.ScreenHeight,
                WidthRequest = Globe.ScreenWidth
            };
            var clickTap = new TapGestureRecognizer();
            // Each tap pushes a new animated ImageView popup, and every popup reuses the same
            // showimage instance.
            clickTap.Tapped += async (sender, e) =>
            {
                await Navigation.PushPopupAsync(new ImageView(showimage) { }, true);
            };
            // Only the thumbnail carries the recognizer; the text columns do not react to taps.
            image.GestureRecognizers.Add(clickTap);

            // On a 360-wide screen the middle column asks for 360/3*2-20 = 220 and the right
            // column for 360/3+20 = 140, beside the 100-wide image and 5 of padding on each side.
            Content = new StackLayout
            {
                Orientation=StackOrientation.Horizontal,
                HorizontalOptions=LayoutOptions.Start,
                BackgroundColor=Color.FromHex("FAFAFA"),
                WidthRequest=Globe.ScreenWidth,
                Padding=new Thickness(5,5,5,5),
                Children=
                {
                    image,
                    new StackLayout
                    {
                        WidthRequest=Globe.ScreenWidth/3*2-20,
                        Children={
                            new Label{
                                // The quantity and unit are joined with no space, so name "Tea",
                                // Quantity 3 and Unit "box" read "Tea x3box".
                                Text=data.GoodsName+" x"+data.Quantity+data.Unit,
                                FontSize=0.3*Globe.Rem,
                                LineBreakMode=LineBreakMode.TailTruncation
                            },
                             new Label{
                                Text="成本单价:"+Math.Round(data.CostPrice, 2, MidpointRounding.AwayFromZero)+ Globe.MoneyName,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="销售单价:"+Math.Round(data.SalePrice, 2, MidpointRounding.AwayFromZero)+Globe.MoneyName,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="损益数量:"+Math.Round(data.DamageQty, 2, MidpointRounding.AwayFromZero)+data.Unit,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="退货数量:"+Math.Round(data.ReturnQty, 2, MidpointRounding.AwayFromZero)+data.Unit,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            }
                        }
                    },
                    new StackLayout
                    {
                        WidthRequest=Globe.ScreenWidth/3+20,
                        Padding=new Thickness(0,0,5,0),
                        Children={
                            new Label{
                                // All price and quantity labels round with
                                // MidpointRounding.AwayFromZero. 3.125 shows as 3.13 and -3.125 as
                                // -3.13, where the default to-even rounding would give 3.12.
                                Text="批次序号:"+data.SequenceNO,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="成本总价:"+Math.Round(data.ItemCostPrice, 2, MidpointRounding.AwayFromZero)+Globe.MoneyName,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="销售总价:"+Math.Round(data.ItemSalePrice, 2, MidpointRounding.AwayFromZero)+Globe.MoneyName,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            },
                            new Label{
                                Text="损益成本:"+Math.Round(data.DamageCostPrice, 2, MidpointRounding.AwayFromZero)+Globe.MoneyName,
                                FontSize=0.3*Globe.Rem,
                                TextColor=Color.Gray
                            }
                        }
                    }
                }
            };
        }
    }
}
