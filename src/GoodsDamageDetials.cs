/*
 * Shows the details of one damage record by passing the record and its detail object to a
 * GoodsDamage_Detials view. On iOS the system bar is hidden and a custom navigation bar with a
 * back button is stacked above the view. On Android the page Title is set and only the view is
 * shown. On any other platform Content is never set.
 */
using CYRAFEN.Trans.Trans_Layout;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class GoodsDamageDetials : ContentPage
    {
        public GoodsDamageDetials(GoodsDamageRecordsService_GoodsDamageRecords data, GoodsDamageRecordsService_GoodsDamageRecordsDetail data2)
        {
            //－－－－－－－－－－导航栏
            var BackBtn = new Layout_BackBarButton();
            var BackBtnTap = new TapGestureRecognizer();
            // This handler only matters on iOS, because only the iOS branch puts BackBtn on the
            // page.
            BackBtnTap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            BackBtn.GestureRecognizers.Add(BackBtnTap);
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                //－－－导航栏
                var grid = new StackLayout();
                grid.Children.Add(new Layout_ComplexNavigationBar(BackBtn, "记录详情", new StackLayout()));
                grid.Children.Add(new GoodsDamage_Detials(data, data2));
                Content = grid;
                return;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "记录详情";
                var grid = new StackLayout();
                grid.Children.Add(new GoodsDamage_Detials(data, data2));
                Content = grid;
                return;
            }
        }
    }
}
