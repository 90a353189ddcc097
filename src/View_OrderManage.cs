/*
 * Builds an order card from one stock-out list entry on the page background colour. A
 * single-column grid stacks three sections: a title section, one goods-info view per detail line
 * in its original order, and a section of the remaining order fields.
 */
using ZALNOVEX;
using CYRAFEN.Normal;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class View_OrderManage : ContentView
    {
        public View_OrderManage(Service.StockOutService.StockOutService_StockOutListView data)
        {
            BackgroundColor = StyleKit.BackgroundColor;
            StackLayout stackLayout = new StackLayout();
            // Items keep the order of Details; an empty collection leaves the middle row empty, so
            // the title and other-info sections sit directly together.
            foreach (var item in data.Details)
            {
                stackLayout.Children.Add(new Trans.Trans_Format.Format_OrderManage.OrderManage_GoodsInfo(item));
            }
            Grid grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The single column is fixed at the screen width instead of following the parent, and
            // zero row and column spacing makes the sections touch.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth });
            // Rows 0, 1 and 2 hold title, goods list and other info in that order; each Auto row
            // takes the height of its content.
            grid.Children.Add(new Trans.Trans_Format.Format_OrderManage.OrderManage_Title(data), 0, 0);
            grid.Children.Add(stackLayout, 0, 1);
            grid.Children.Add(new Trans.Trans_Format.Format_OrderManage.OrderManage_OtherInfo(data), 0, 2);
            Content = new StackLayout
            {
                Children =
                {
                    grid
                }
            };
        }
    }
}
