/*
 * Builds a page whose only content is a single placeholder label with fixed text.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_ConfigIcon : ContentPage
    {
        public CustomerManage_ConfigIcon()
        {
            var content = new StackLayout
            {
                Children = {
                    new Label { Text = "Hello ContentPage" }
                }
            };

            Content = content;
        }
    }
}
