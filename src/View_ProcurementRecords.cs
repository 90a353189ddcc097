/*
 * Shows one purchase record as a shadowed card and opens its details when tapped. A tap briefly
 * turns on the Frame's shadow as feedback. It then loads the full record by ID and pushes a
 * details page given both the list entry and the loaded detail. If loading or navigation throws,
 * the error is shown in an alert and logged, and its message is passed to Globe.Login.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class View_ProcurementRecords : ContentView
    {
        public View_ProcurementRecords(Service.PurchaseRecordsService_Record data)
        {
            //货品信息
            ProcurementRecords_GoodsInfo goodsInfo = new ProcurementRecords_GoodsInfo(data);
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
            // Added first so it sits beneath the goods info, stretched to the full layout size.
            relativeLayout.Children.Add(shadow,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height; })
               );
            // Inset 10 at top and left with width minus 18 and height minus 22, so at a height of
            // 125 the goods info gets 103.
            relativeLayout.Children.Add(goodsInfo,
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
            // The 100 ms shadow flash runs before the lookup, so the feedback appears even when
            // the lookup fails; the lookup returns its result directly and the handler waits on it
            // before navigating.
            TapGesture.Tapped += async (sender, e) =>
            {
                frm.HasShadow = true;
                await Task.Delay(100);
                frm.HasShadow = false;
                try
                {
                    Service.PurchaseRecordsService_RecordDetail Item = Service.PurchaseRecordsService.GetPurchaseRecordByID(data.ID);
                    // The details page receives both the summary row and the fetched detail, so it
                    // has the list fields without a second lookup.
                    await this.Navigation.PushAsync(new ProcurementRecordsDetails(data, Item));
                }
                catch (Exception ex)
                {
                    // The alert is awaited, so the log entry and the Globe.Login call happen only
                    // after the user dismisses it; MessageFormat shapes the text shown, while the
                    // log keeps the raw message.
                    await Application.Current.MainPage.DisplayAlert("出错啦", "获取采购记录详情失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
                    Normal.Globe.LogDebugError("采购记录：获取采购记录详情失败【" + ex.Message + "】", "View_ProcurementRecords/Tapped");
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
