/*
 * Builds one horizontal info row for a customer: a calendar icon with the phone number, a 20-unit
 * transparent gap, then a clock icon with the customer's tag names joined into one string. Shared
 * label and image styles keep icons and text at the same 0.28 Rem size and vertically centred.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_Region : ContentView
    {
        public CustomerManage_Region(Service.CustomerService_Customer data)
        {
            var style_L = new Style(typeof(Label))
                .Set(Label.FontSizeProperty, .28 * Normal.Globe.Rem)
                .Set(Label.TextColorProperty, Normal.StyleKit.MediumGrey)
                .Set(View.VerticalOptionsProperty, LayoutOptions.Center);
            var style_I = new Style(typeof(Image))
                .Set(VisualElement.HeightRequestProperty, .28 * Normal.Globe.Rem)
                .Set(VisualElement.WidthRequestProperty, .28 * Normal.Globe.Rem)
                .Set(View.VerticalOptionsProperty, LayoutOptions.Center);
            var Tags = "";

            // A null or empty tag list leaves Tags empty, so the row shows a blank label.
            if (data.Tag != null && data.Tag.Count != 0)
            {
                foreach (var t in data.Tag)
                    Tags += t.TagName + "、";
                // Drops the trailing separator: tags A and B build "A、B、", which becomes "A、B".
                Tags = Tags.Substring(0, Tags.Length - 1);
            }

            var Info = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                Children = {
                                            new Image{Style = style_I,Source = Normal.StyleKit.Icons.SmallCalendar},
                                            new Label{Style = style_L,Text = data.Phone},
                                            new BoxView{Color = Color.Transparent, WidthRequest = 20 },
                                            new Image{Style = style_I,Source = Normal.StyleKit.Icons.SmallClock},
                                            new Label{Style = style_L,Text = Tags},
                                        }
            };
            Content = Info;

        }
    }
}
