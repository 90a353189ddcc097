/*
 * Shows the details of one stock-out record by wrapping an OrderManage_Detials view in a
 * platform-specific header whose back control pops this page off the navigation stack.
 */
using ZALNOVEX.Trans.Trans_Format.Format_OrderManage;
using Xamarin.Forms;
using CYRAFEN;
using static CYRAFEN.Service.StockOutService;

namespace ZALNOVEX.Views.Order
{
    public class OrderDetials : ContentPage
    {
        public OrderDetials(StockOutService_StockOutDetailView data)
        {
            Layout_BackBarButton back = new Layout_BackBarButton();
            TapGestureRecognizer backrecognizer = new TapGestureRecognizer();
            // The tap handler starts PopAsync without awaiting it, so the handler returns before
            // the pop finishes.
            backrecognizer.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            back.GestureRecognizers.Add(backrecognizer);
            // iOS hides the system bar and draws a custom bar with the back control, while Android
            // shows the title in the system bar; any other platform leaves the page without
            // content.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                var stacklayout = new StackLayout();
                stacklayout.Children.Add(new Layout_ComplexNavigationBar(back, "商品详情", new StackLayout()));
                stacklayout.Children.Add(new OrderManage_Detials(data));
                this.Content = stacklayout;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "商品详情";
                var stacklayout = new StackLayout();
                stacklayout.Children.Add(new OrderManage_Detials(data));
                this.Content = stacklayout;
            }
        }
    }
}
