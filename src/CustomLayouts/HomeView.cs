/*
 * Displays one image whose Source is bound to the binding context's ImageSource path, inside a
 * vertically centered stack layout with no margin.
 */
using Xamarin.Forms;


namespace CustomLayouts
{
    public class HomeView : ContentView
    {
        public HomeView()
        {
           
            var Photo = new Image();
            Photo.SetBinding(Image.SourceProperty, "ImageSource");

            var messageLabel = new StackLayout
            {
                Children = { Photo },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };

            Content = messageLabel;
        }
    }
}
