/*
 * Wraps a StockOut_CustomerSelect, built from the customer data, in the same shadow card as the
 * other list views. A 100-high RelativeLayout holds a shadow image filling it, with the content
 * inset on top. That layout sits in a borderless, shadowless frame inside a stack layout.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Normal.StyleKit;
using CYRAFEN.Service;

namespace CYRAFEN
{
  public class View_CustomerSelect : ContentView
  {
    /// <summary>
    /// 客户选择视图
    /// </summary>
    /// <param name="data">数据源</param>
    public View_CustomerSelect(CustomerService_Customer data)
    {

      var DG_customerselect = new StockOut_CustomerSelect(data);
      var layout1 = new RelativeLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 100, Padding = 0 };
      var img = new Image() { Source = Icons.Shadow0240, Aspect = Aspect.AspectFill };
      layout1.Children.Add(img, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => { return parent.Width; }), Constraint.RelativeToParent((parent) => { return parent.Height; }));
      // With the height of 100 the content is 78 high, leaving 10 of shadow above and 12 below,
      // and 10 on the left and 8 on the right.
      layout1.Children.Add(DG_customerselect, Constraint.Constant(10), Constraint.Constant(10), Constraint.RelativeToParent((parent) => { return parent.Width - 18; }), Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));
      var pr = new Frame() { Content = layout1, HasShadow = false, Margin = new Thickness(0, 0, 0, 0), Padding = new Thickness(0, 0, 0, 0) };

      var layout = new StackLayout
      {
        Children = { pr, }
      };

      Content = layout;
    }


  }
}
