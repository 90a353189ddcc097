/*
 * Fills its whole area with a solid colour that shows a customer's state: the alert colour when
 * Disabled is true, the completed colour for any other value.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_Status : ContentView
    {
        public CustomerManage_Status(Service.CustomerService_Customer data)
        {
            var box = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };

            if (data.Disabled ==true )
            {
                box.BackgroundColor = Normal.StyleKit.Status.AlertColor;
            }
            else
            {
                box.BackgroundColor = Normal.StyleKit.Status.CompletedColor;
            }

            Content = box;
        }
    }
}
