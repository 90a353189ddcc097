/*
 * Frames a SearchBar with a gray outline and no shadow, on white, using -12 padding on every side.
 */
using Xamarin.Forms;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_SearchBarForAndroid : Frame
    {
        public Layout_SearchBarForAndroid(SearchBar searchBar):base()
        {
            BackgroundColor = Color.White;
            Content = searchBar;
            Padding = -12;
            Margin = 0;
            HasShadow = false;
            OutlineColor = Color.Gray;
        }
    }
}
