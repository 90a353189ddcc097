/*
 * Builds one horizontal info line for a supplier: an icon with the phone number, a transparent gap
 * 20 units wide, then a second icon with the supplier's tag names joined into one string. Two
 * local styles keep the labels and icons at 0.28 Globe.Rem and vertically centred. The line itself
 * requests a height of 20.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;




namespace CYRAFEN
{
    public class SupplierManage_Region : ContentView
    {
        public SupplierManage_Region(SupplierService_Supplier data)
        {
            // Label style: grey text at 0.28 Globe.Rem, centred vertically so the text lines up
            // with icons of the same height.
            Style labStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = 0.28 * Globe.Rem,
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = StyleKit.MediumGrey,
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.Center,
                    },
                }
            };

            // Image style sets width and height to the same value as the label font size, giving
            // square icons that match the text.
            Style imgStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Image.WidthRequestProperty,
                        Value = 0.28 * Globe.Rem,
                    },
                    new Setter
                    {
                        Property = Image.HeightRequestProperty,
                        Value = 0.28 * Globe.Rem,
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.Center,
                    }
                }
            };

            // Stays empty when Tag is null or has no items, so the second label then shows
            // nothing.
            string region = "";

            if (data.Tag != null && data.Tag.Count > 0)
            {
                foreach (var v in data.Tag)
                {
                    region += v.TagName + "、";
                }
                // Drops the trailing separator left by the loop: tags "A" and "B" give "A、B、", and
                // removing the last character leaves "A、B". The guard above ensures at least one
                // separator was added, so Length - 1 is never negative.
                region = region.Substring(0, region.Length - 1);
            }

            var details = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                Padding = new Thickness(0),

                Children =
                {
                    new Image {Style = imgStyle, Source = StyleKit.Icons.SmallCalendar },
                    new Label{Style = labStyle, Text = data.Phone},
                    new BoxView{Color = Color.Transparent, WidthRequest = 20},
                    new Image {Style = imgStyle, Source = StyleKit.Icons.SmallClock },
                    new Label{Style = labStyle, Text = region},
                }
            };

            Content = details;
        }
    }
}
