/*
 * Fills a caller-supplied frame with a one-row warehouse card. The card is a four-column grid
 * showing a status strip, the warehouse name, an enabled or disabled state with a matching icon,
 * and a config icon. The grid sits inset inside a shadow image. The frame becomes this view's
 * content, and the layout is also kept in a static field.
 */
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Format.Format_Warehouse;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_Warehouse:ContentView
    {
        /// <summary>
        /// Static, so all instances share it; each construction replaces it with the newest card's
        /// layout.
        /// </summary>
        public static RelativeLayout layout;
        public View_Warehouse(WarehouseService_Warehouse data,Frame frm)
        {
            var iconImageSource = new FileImageSource();
            // Disabled warehouses get the alert icon and the 禁用 label below; all others get the
            // completed icon and 启用.
            if (data.Disabled)
            {
                iconImageSource.File = StyleKit.Icons.Alert;
            }else{
                iconImageSource.File = StyleKit.Icons.Completed;
            }

            // Spacing of 1 plus right and bottom padding of 1 let the border-colored background
            // show in any gap between and around cells. The columns give 4 to the status strip,
            // the remaining star width to the name, 100 to the state and 50 to the config icon.
            Grid orderCardGrid = new Grid
            {
                Padding = new Thickness(0, 0, 1, 1),
                RowSpacing = 1,
                ColumnSpacing = 1,
                BackgroundColor = StyleKit.CardBorderColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                }
            };

            orderCardGrid.Children.Add(new Warehouse_Status(data), 0, 0);
            orderCardGrid.Children.Add(new Warehouse_IconLabel(new FileImageSource { File = StyleKit.Icons.Report }, data.Name), 1, 0);
            orderCardGrid.Children.Add(new Warehouse_IconLabel(iconImageSource, data.Disabled ? "禁用" : "启用"), 2, 0);
            orderCardGrid.Children.Add(new ConfigIcon_OrderManage(), 3, 0);

            /* 将视图加上阴影 */
            layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            // At height 50 the grid is given 28 once 22 is subtracted below.
            layout.HeightRequest = 50;
            layout.Padding = new Thickness(0);
            Image img = new Image
            {
                Source = StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill,
            };
            layout.Children.Add(img,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent => { return parent.Width; })),
                Constraint.RelativeToParent((parent => { return parent.Height; })));
          
            layout.Children.Add(orderCardGrid,
                Constraint.Constant(10),
                Constraint.Constant(10),
                Constraint.RelativeToParent((parent => { return parent.Width  - 18; })),
                Constraint.RelativeToParent((parent => { return parent.Height - 22; })));

            // Replaces the frame's content; the frame is then used directly as this view's
            // content, without a wrapping stack.
            frm.Content = layout;
            Content = frm;
        }
    }
}
