/*
 * Shows a view holding one placeholder label with fixed text and no other content or behaviour.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_Add : ContentView
    {
        public CustomerManage_Add()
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
