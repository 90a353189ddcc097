/*
 * Builds page chrome sized for each platform: a plain bar with a centred title, and a three-column
 * bar whose left and right views come from the caller. It also builds a form-style TableView that
 * holds the given cells in one section. Both bars are 64 high on iOS, with the top 20 taken as
 * padding, and 44 high elsewhere.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    /// <summary>
    /// 导航条：只有标题
    /// </summary>
    public class Layout_NavigationBar : StackLayout
    {
        public Layout_NavigationBar(string title)
        {
            BackgroundColor = StyleKit.BarBackgroundColor;
            HeightRequest = Device.RuntimePlatform == Device.iOS ? 64 : 44;
            Padding = new Thickness(0, Device.RuntimePlatform == Device.iOS ? 20 : 0, 0, 0);
            Children.Add(new Label
            {
                Text = title,
                TextColor = Color.White,
                FontSize = 0.48 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
        }
    }

    /// <summary>
    /// 导航条：左边按钮（一般是返回）、标题、右边按钮；按钮的手势由调用者加上
    /// </summary>
    public class Layout_ComplexNavigationBar : Grid
    {
        public Layout_ComplexNavigationBar(View left, string title, View right)
        {
            BackgroundColor = StyleKit.BarBackgroundColor;
            HeightRequest = Device.RuntimePlatform == Device.iOS ? 64 : 44;
            Padding = new Thickness(0, Device.RuntimePlatform == Device.iOS ? 20 : 0, 10, 0);
            ColumnSpacing = 0;
            // The columns take a quarter, a half and a quarter of Globe.ScreenWidth, for example
            // 90, 180 and 90 at the default 360, so the title stays centred whatever the side
            // views' widths.
            ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth / 4 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth / 2 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth / 4 });
            // Changes the caller's view itself, so it sits against the right edge of its column.
            right.HorizontalOptions = LayoutOptions.End;
            Children.Add(left, 0, 0);
            // Long titles are cut at the tail instead of wrapping inside the fixed-height bar.
            Children.Add(new Label
            {
                Text = title,
                TextColor = Color.White,
                FontSize = 0.48 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            }, 1, 0);
            Children.Add(right, 2, 0);
        }
    }

    /// <summary>
    /// 表单：一组单元格
    /// </summary>
    public class Layout_TableView : TableView
    {
        public Layout_TableView(List<Cell> cells)
        {
            Intent = TableIntent.Form;
            // Uneven rows let each supplied cell keep its own height.
            HasUnevenRows = true;
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            var section = new TableSection();
            section.AddRange(cells);
            Root = new TableRoot { section };
        }
    }
}
