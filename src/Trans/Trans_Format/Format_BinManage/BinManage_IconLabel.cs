/*
 * Builds a small horizontal strip that shows an icon next to a bold caption, on the card-footer
 * background. Each instance is built from the file and name passed to it, with no data object.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_BinManage
{
    /// <summary>
    /// 货位管理 - 详情 - 图标带标签
    /// </summary>
    public class BinManage_IconLabel : ContentView
    {
        /// <summary>
        /// 货位管理 - 详情 - 图标带标签
        /// </summary>
        /// <param name="file">符号路径</param>
        /// <param name="Name">名称</param>
        public BinManage_IconLabel(FileImageSource file,string Name)
        {
            // The footer colour fills the whole view, padding included, so the strip reads as one
            // coloured band.
            BackgroundColor = StyleKit.CardFooterBackgroundColor;
            Content = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new Image
                    {
                        // The icon is a square of 0.28 Rem, the same as the caption's font size,
                        // so the icon and the text line up in height.
                        Source = file,
                        HeightRequest = 0.28 * Globe.Rem,
                        WidthRequest = 0.28 * Globe.Rem
                    },
                    new Label
                    {
                        Text = Name,
                        FontSize = 0.28 * Globe.Rem,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = StyleKit.LightTextColor
                    }
                }
            };
        }
    }
}
