/*
 * Shows a read-only customer detail view under a custom navigation bar with a back button, and an
 * edit button that opens CustomerAdd for the same customer.
 */
using System;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerDetails : ContentPage
    {
        public CustomerDetails(CYRAFEN.Service.CustomerService_Customer data)
        {
            // The system bar is hidden on every platform here, whereas CustomerAdd hides it only
            // on iOS.
            NavigationPage.SetHasNavigationBar(this, false);
            CYRAFEN.Layout_BackBarButton back = new Layout_BackBarButton();
            var editBtn = new Button
            {
                Text = "编 辑",
                TextColor = Xamarin.Forms.Color.White,
                BackgroundColor = CYRAFEN.Normal.StyleKit.BarBackgroundColor,
                CornerRadius = 0,
                WidthRequest = Normal.Globe.ScreenWidth,
                HeightRequest = 46,
                FontSize = 0.4 * Normal.Globe.Rem,
                Margin = 0,
            };

            // A new CustomerAdd is built on each tap, so its appearance counter starts at zero and
            // it fills its fields from data again.
            editBtn.Clicked += (sender, e) => {
                Navigation.PushAsync(new CustomerAdd(data, "编辑"));
            };

            // Requesting the full screen height and expanding pushes editBtn to the bottom.
            var customerDetailsInfoLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = Normal.Globe.ScreenHeight,
                Children = { new CustomerManage_ViewDetails(data) },
            };

            TapGestureRecognizer backBtnTap = new TapGestureRecognizer();
            backBtnTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            back.GestureRecognizers.Add(backBtnTap);
            var content = new StackLayout
            {
                Children =
                {
                    new CYRAFEN.Layout_ComplexNavigationBar(back, "客户详情", new StackLayout()),
                    customerDetailsInfoLayout,
                    editBtn,
                }
            };
            Content = content;
        }
    }
}
