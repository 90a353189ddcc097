/*
 * Builds a horizontal back-button row that differs by platform: Android shows only the back icon,
 * and iOS shows the icon followed by a white text label.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public class Layout_BackBarButton : StackLayout
    {

        public Layout_BackBarButton()
        {
            Image img = new Image
            {
                Source = Normal.StyleKit.Icons.BackIcon,
                HeightRequest = 20,
                WidthRequest = 20,
            };
            // The label is created on every platform but added to Children only on iOS; its font
            // size scales with the global Rem unit.
            Label label = new Label
            {
                Text = "返回",
                TextColor = Color.White,
                FontSize = .46 * Normal.Globe.Rem,
                FontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.iOS ? Normal.StyleKit.FontFamily.Avenir_Book : ""
            };

            Orientation = StackOrientation.Horizontal;
            VerticalOptions = LayoutOptions.Center;

            if (Device.RuntimePlatform == Device.Android)
            {
                Padding = new Thickness(5, 0, 0, 0);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the row takes a third of the screen width and a 20-unit top inset.
                // Platforms other than Android and iOS get no padding.
                WidthRequest = Normal.Globe.ScreenWidth / 3;
                Padding = new Thickness(5, 20, 0, 0);
            }
            Children.Add(img);

            if (Device.RuntimePlatform == Device.iOS)
            {
                Children.Add(label);
            }
        }
    }
}
