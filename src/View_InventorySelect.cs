/*
 * Wraps one inventory row in a shadowed card and picks the inner view by IsChecked. When it is
 * true, the card uses the stock-out selection view, which also receives the CheckedAll image.
 * Otherwise it uses the warehouse-transfer selection view, which receives only the data. The
 * chosen view is inset over a stretched shadow image inside a flat, unpadded Frame, held in a
 * StackLayout.
 */
using ZALNOVEX;
using CYRAFEN.Normal;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class View_InventorySelect : ContentView
    {
        public View_InventorySelect(Service.InventoryService_InventoryForStockOut data, Image CheckedAll, bool IsChecked)
        {
            ContentView contentView = new ContentView();
            if (IsChecked)
            {
                contentView = new StockOut_InventorySelect(data, CheckedAll);
            }
            else
            {
                contentView = new Trans.Trans_Format.Format_WarehouseTransfer.WarehouseTransfer_InventorySelect(data);
            }
            RelativeLayout relativeLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 125,
                Padding = new Thickness(0)
            };
            //阴影
            Image shadow = new Image()
            {
                Source = Normal.StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill
            };
            // Added before the content so it renders underneath, and sized to fill the whole
            // RelativeLayout.
            relativeLayout.Children.Add(shadow,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height; })
               );
            // Inset 10 at top and left, width minus 18 and height minus 22, so at a height of 125
            // the chosen view gets 103 with gaps of 8 right and 12 bottom.
            relativeLayout.Children.Add(contentView,
                    Constraint.Constant(10),
                    Constraint.Constant(10),
                    Constraint.RelativeToParent(parent => { return parent.Width - 18; }),
                    Constraint.RelativeToParent(parent => { return parent.Height - (22); })
                );
            // With no shadow, margin or padding, the Frame adds nothing visible of its own around
            // the shadow image.
            Frame frame = new Frame
            {
                Content = relativeLayout,
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            Content = new StackLayout
            {
                Children =
                {
                    frame
                }
            };

        }
    }
}
