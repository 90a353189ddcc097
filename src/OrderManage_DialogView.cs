/*
 * Displays a single label with fixed text inside a vertical stack layout, whatever argument the
 * constructor receives.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class OrderManage_DialogView:ContentView
    {
      public OrderManage_DialogView(Xamarin.Forms.ScrollView scrollView)
        {
            StackLayout sk = new StackLayout
            {
                Children =
                {
                    new Label()
                    {
                        Text="Hello ContentPage"
                    }
                }
            };
            Content = sk;
        }
    }
}
