/*
 * Shows one goods damage record as a tappable card. A tap flashes the frame shadow, loads the
 * record's details by its ID and pushes a details page. Any failure in loading or pushing is shown
 * in an alert, logged with the handler's name and passed to Globe.Login.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
  public class View_GoodsDamage : ContentView
  {

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="data"></param>
    public View_GoodsDamage(GoodsDamageRecordsService_GoodsDamageRecords data)
    {
      var goodsInfo = new GoodsDamage_GoodsInfo(data);
      var layout1 = new RelativeLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 125, Padding = 0 };
      var img = new Image() { Source = StyleKit.Icons.Shadow0240, Aspect = Aspect.AspectFill };
      layout1.Children.Add(img, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => { return parent.Width; }), Constraint.RelativeToParent((parent) => { return parent.Height; }));
      // With the card height of 125 the content area is 103 high.
      layout1.Children.Add(goodsInfo, Constraint.Constant(10), Constraint.Constant(10), Constraint.RelativeToParent((parent) => { return parent.Width - 18; }), Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));
      var frm = new Frame() { Content = layout1, HasShadow = false, Margin = new Thickness(0, 0, 0, 0), Padding = new Thickness(0, 0, 0, 0) };

      var tap = new TapGestureRecognizer();
      tap.Tapped += async (s, e) =>
      {
        // The shadow shows for 100 ms as tap feedback before the details are loaded.
        frm.HasShadow = true;
        await Task.Delay(100);
        frm.HasShadow = false;
        try
        {
          // The lookup runs synchronously inside the handler; its result and the original record
          // are both handed to the details page.
          var result = GoodsDamageRecordsService.GetDamageGoodsInfoByID(data.ID);
          await Navigation.PushAsync(new GoodsDamageDetials(data, result));
        }
        catch (Exception ex)
        {
          await Application.Current.MainPage.DisplayAlert("出错啦", "获取货损详情失败" + Globe.MessageFormat(ex.Message), "确定");
          Globe.LogDebugError("货损记录：获取货损详情失败【" + ex.Message + "】", "View_GoodsDamage/Tapped");
          Globe.Login(ex.Message);
        }
      };
      frm.GestureRecognizers.Add(tap);

      var layout = new StackLayout
      {
        Children = { frm }
      };
      Content = layout;
    }
  }
}
