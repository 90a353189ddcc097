/*
 * Builds one card for a single bin record. A grid holds a status strip, a details row, a warehouse
 * label, an enabled/disabled label and a config icon. The grid is laid over a stretched shadow
 * image inside a RelativeLayout. That layout becomes the Content of the Frame the caller passes
 * in, and the Frame becomes this view's Content.
 */
using Xamarin.Forms;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_BinManage : ContentView
    {
        /// <summary>
        /// Static, so every card shares it, and each constructor call overwrites it; it only ever
        /// points at the layout built most recently.
        /// </summary>
        public static RelativeLayout layout;
        public View_BinManage(Service.BinService_BinList data, Frame frm)
        {
            FileImageSource statusIcon = new FileImageSource();
            // A Disabled bin gets the Alert icon and an enabled one gets Completed; the File
            // string is copied through the implicit string conversion into a new source.
            if (data.Disabled)
            {
                statusIcon.File = Normal.StyleKit.Icons.Alert;
            }
            else
            {
                statusIcon.File = Normal.StyleKit.Icons.Completed;
            }
            Grid grid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 1,
                BackgroundColor = Normal.StyleKit.CardBorderColor,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Two 30-unit rows. The four columns are a 4-unit status strip, a star column that
            // takes the leftover width, a 100-unit column and a 50-unit column.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) });
            // Arguments are left, right, top and bottom, so the status strip covers column 0
            // across both rows (0 to 2).
            grid.Children.Add(new Trans.Trans_Format.Format_BinManage.BinManage_Status(data), 0, 1, 0, 2);
            // The details span columns 1 to 3 of the top row; the three cells below sit one per
            // column in row 1.
            grid.Children.Add(new Trans.Trans_Format.Format_BinManage.BinManage_Details(data), 1, 4, 0, 1);
            grid.Children.Add(new Trans.Trans_Format.Format_BinManage.BinManage_IconLabel(new FileImageSource { File = Normal.StyleKit.Icons.Report }, data.Warehouse), 1, 1
                );
            // The label text is picked by the same Disabled flag as the icon, so the two always
            // agree.
            grid.Children.Add(new Trans.Trans_Format.Format_BinManage.BinManage_IconLabel(statusIcon, data.Disabled ? "禁用" : "启用"), 2, 1);
            grid.Children.Add(new ConfigIcon_OrderManage(), 3, 1);
            layout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 80,
                Padding = new Thickness(0),
            };

            // Only two iOS widths change the height: 375 / 4.6 ≈ 81.5 and 414 / 5 = 82.8. Any
            // other width, and every other platform, keeps 80.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Normal.Globe.ScreenWidth == 375)
                {
                    layout.HeightRequest = Normal.Globe.ScreenWidth / 4.6;
                }
                if (Normal.Globe.ScreenWidth == 414)
                {
                    layout.HeightRequest = Normal.Globe.ScreenWidth / 5;
                }
            }
            Image imgshadow = new Image
            {
                Source = Normal.StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill
            };
            // The shadow is added first so the grid drawn after it sits on top, and it fills the
            // whole layout.
            layout.Children.Add(imgshadow, Constraint.Constant(0), Constraint.Constant(0),
                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                Constraint.RelativeToParent((parent) => { return parent.Height; }));
            // The grid is inset 10 from the left and top, with 8 left on the right and 12 at the
            // bottom; at a height of 80 it gets 58.
            layout.Children.Add(grid, Constraint.Constant(10), Constraint.Constant(10),
                    Constraint.RelativeToParent((parent) => { return parent.Width - 18; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));
                    
            // The caller's Frame is reused: its old Content is replaced, and it becomes this
            // view's only child.
            frm.Content = layout;
            Content = frm;
        }
    }
}
