/*
 * Builds one customer card: a four-column grid over a shadow image, placed inside the frame the
 * caller passes in. The status icon and status text are chosen from data.Disabled. The grid is
 * inset inside a RelativeLayout that is stored in the static layout field, so each new instance
 * replaces the reference held by the previous one. The caller's frame gets that layout as its
 * content and becomes this view's content.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Normal.StyleKit;
using CYRAFEN.Service;

namespace CYRAFEN
{
  public class View_CustomerManage : ContentView
  {
    /// <summary>
    /// Static, so it is shared by all instances and holds the layout of the most recently built
    /// card.
    /// </summary>
    public static RelativeLayout layout;
    /// <summary>
    ///  进销存- 客户管理-布局
    /// </summary>
    /// <param name="data">数据源</param>
    /// <param name="frm">外框</param>
    public View_CustomerManage(CustomerService_Customer data, Frame frm)
    {
      var statusPayImg = new FileImageSource();

      // Disabled customers get the alert icon and the text "禁用"; enabled customers get the
      // completed icon and "启用".
      if (data.Disabled)
        statusPayImg.File = Icons.Alert;
      else
        statusPayImg.File = Icons.Completed;
      // Row 0 is 70 high for the details and row 1 is 30 high for the icon labels. Column 0 is a
      // 4-wide status strip, and the star column takes the remaining width. The 1-unit spacing
      // over CardBorderColor shows as thin lines between cells.
      var grid = new Grid()
      {
        Padding = new Thickness(0, 1, 1, 1),
        RowSpacing = 1,
        ColumnSpacing = 1,
        VerticalOptions = LayoutOptions.FillAndExpand,
        BackgroundColor = StyleKit.CardBorderColor,
        RowDefinitions = {
            new RowDefinition{Height= new GridLength(35 * 2)},
            new RowDefinition{Height= new GridLength(30)},
         },
        ColumnDefinitions = {
           new ColumnDefinition{Width = new GridLength(4)},
           new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)},
           new ColumnDefinition{Width = new GridLength(100)},
           new ColumnDefinition{Width = new GridLength(50)},
        }
      };
      // Arguments are left, right, top, bottom: the status spans column 0 across both rows, and
      // the details span columns 1 to 3 in row 0.
      grid.Children.Add(new CustomerManage_Status(data), 0, 1, 0, 2);
      grid.Children.Add(new CustomerManage_Details(data), 1, 4, 0, 1);
      grid.Children.Add(new CustomerManage_IconLabel(new FileImageSource() { File = Icons.Report }, data.CompanyName), 1, 1);
      grid.Children.Add(new CustomerManage_IconLabel(statusPayImg, data.Disabled?"禁用":"启用"), 2, 1);
      grid.Children.Add(new ConfigIcon_OrderManage(), 3, 1);

      layout = new RelativeLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 124, Padding = 0 };
      //背景
      var img = new Image() { Source = Icons.Shadow0240, Aspect = Aspect.AspectFill };
      layout.Children.Add(img, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => { return parent.Width; }), Constraint.RelativeToParent((parent) => { return parent.Height; }));
      // The grid is inset 10 from the top-left and sized to the parent minus 18 and 22, so 8 of
      // shadow shows on the right and 12 at the bottom. With the height of 124 the grid is 102
      // high.
      layout.Children.Add(grid, Constraint.Constant(10), Constraint.Constant(10), Constraint.RelativeToParent((parent) => { return parent.Width - 18; }), Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));
      frm.Content = layout;
      Content = frm;


    }
  }
}
