/*
 * Lays out one customer as a white card: the customer's NO in a larger font, the name below it,
 * then a CustomerManage_Region row with phone and tags, all sized from Normal.Globe.Rem.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_Details : ContentView
    {
        public CustomerManage_Details(Service.CustomerService_Customer data)
        {
            BackgroundColor = Color.White;

            var NO = new Label
            {
                FormattedText = data.NO,
                FontSize = .4 * Normal.Globe.Rem,
                TextColor = Normal.StyleKit.LightTextColor,
                LineBreakMode = LineBreakMode.WordWrap
            };

            var Name = new Label
            {
                FormattedText = data.Name,
                FontSize = .32 * Normal.Globe.Rem,
                TextColor = Normal.StyleKit.LightTextColor,
                LineBreakMode = LineBreakMode.WordWrap
            };

            // Zero spacing keeps the three rows tight, the 10-unit left padding indents them from
            // the card edge, and CenterAndExpand centres the block vertically.
            var layout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = {
                    NO,
                    Name,
                    new CustomerManage_Region(data)
                }
            };

            Content = layout;
        }

    }
}
