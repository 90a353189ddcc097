/*
 * Shows one return record as a shadowed card and opens its details when tapped. A tap briefly
 * turns on the Frame's shadow as feedback. It then loads the full return record by ID and pushes a
 * details page given both the list entry and the loaded detail. If loading or navigation throws,
 * the error is shown in an alert and logged, and its message is passed to Globe.Login.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 退货记录项
    /// </summary>
    public class View_ReturnRecords : ContentView
    {
        public View_ReturnRecords(Service.ReturnRecordsService_ReturnRecords data)
        {
            //退货记录信息
            ReturnRecords_GoodsInfo retInfo = new ReturnRecords_GoodsInfo(data);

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
            // Added first so it renders beneath the return info, stretched to the full layout
            // size.
            relativeLayout.Children.Add(shadow,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height; })
               );
            // Inset 10 at top and left with width minus 18 and height minus 22, giving gaps of 8
            // right and 12 bottom and a 103-tall area at height 125.
            relativeLayout.Children.Add(retInfo,
                    Constraint.Constant(10),
                    Constraint.Constant(10),
                    Constraint.RelativeToParent(parent => { return parent.Width - 18; }),
                    Constraint.RelativeToParent(parent => { return parent.Height - (22); })
                );
            Frame frm = new Frame
            {
                Content = relativeLayout,
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };

            //点击事件
            TapGestureRecognizer TapGesture = new TapGestureRecognizer();
            // The shadow flash lasts 100 ms and finishes before the lookup starts, so the user
            // sees it whether or not the lookup succeeds; each tap starts its own flash and
            // lookup.
            TapGesture.Tapped += async (sender, e) =>
            {
                frm.HasShadow = true;
                await Task.Delay(100);
                frm.HasShadow = false;
                try
                {
                    Service.ReturnRecordsService_ReturnRecordDetail Item = Service.ReturnRecordsService.GetReturnRecordByID(data.ID);
                    // The detail lookup runs directly in the handler and must return before the
                    // page is pushed; the page receives both the summary row and the detail.
                    await this.Navigation.PushAsync(new ReturnDetials(data,Item));
                }
                catch (Exception ex)
                {
                    // Awaiting the alert means the log entry and the Globe.Login call wait until
                    // the user dismisses it; the log keeps the raw exception message, while the
                    // alert uses the MessageFormat result.
                    await Application.Current.MainPage.DisplayAlert("出错啦", "获取退货记录详情失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
                    Normal.Globe.LogDebugError("退货记录：获取退货记录详情失败【" + ex.Message + "】", "View_ReturnRecords/Tapped");
                    Normal.Globe.Login(ex.Message);
                }
            };
            frm.GestureRecognizers.Add(TapGesture);
            Content = new StackLayout
            {
                Children =
                {
                    frm
                }
            };
        }
    }
}
