/*
 * Provides two white tiles that size themselves from Globe.ScreenWidth and Globe.Rem. The grid
 * tile stacks an icon over a centred title, and the list row places icon, title and right arrow
 * side by side. Neither attaches a gesture. The title uses Globe.FontFamily_IOS on iOS and the
 * platform default font elsewhere.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    /// <summary>
    /// 九宫格中的一个模块：图标在上，名称在下；点击手势由调用者加上
    /// </summary>
    public class Layout_ModuleGridBox : StackLayout
    {
        public Layout_ModuleGridBox(string title, FileImageSource icon, bool small)
        {
            BackgroundColor = Color.White;
            // Splits the screen width minus 2 into three, so at the default width of 360 each tile
            // requests about 119.3.
            WidthRequest = (Globe.ScreenWidth - 2) / 3;
            // Rem is a tenth of the screen width, so at 360 a small tile is 79.2 high and a normal
            // one 100.8.
            HeightRequest = small ? 2.2 * Globe.Rem : 2.8 * Globe.Rem;
            Padding = new Thickness(0, 0.4 * Globe.Rem, 0, 0.3 * Globe.Rem);
            Children.Add(new Image
            {
                Source = icon,
                HeightRequest = small ? 0.8 * Globe.Rem : 1.2 * Globe.Rem,
                HorizontalOptions = LayoutOptions.Center
            });
            Children.Add(new Label
            {
                Text = title,
                FontSize = 0.36 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                TextColor = StyleKit.LightBlack,
                HorizontalOptions = LayoutOptions.Center
            });
        }
    }

    /// <summary>
    /// 列表中的一个模块：图标、名称和右箭头；点击手势由调用者加上
    /// </summary>
    public class Layout_ModuleListBox : StackLayout
    {
        public Layout_ModuleListBox(string title, FileImageSource icon)
        {
            BackgroundColor = Color.White;
            Orientation = StackOrientation.Horizontal;
            WidthRequest = Globe.ScreenWidth;
            HeightRequest = 1.3 * Globe.Rem;
            Padding = new Thickness(0.4 * Globe.Rem, 0, 0.4 * Globe.Rem, 0);
            Children.Add(new Image { Source = icon, HeightRequest = 0.7 * Globe.Rem, VerticalOptions = LayoutOptions.Center });
            // StartAndExpand lets the title take the spare width, which pushes the arrow image to
            // the right edge.
            Children.Add(new Label
            {
                Text = title,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                TextColor = StyleKit.LightBlack,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            });
            Children.Add(new Image { Source = StyleKit.Icons.ArrowRight, HeightRequest = 0.4 * Globe.Rem, VerticalOptions = LayoutOptions.Center });
        }
    }
}
