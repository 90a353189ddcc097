/*
 * Shows the inventory detail view for one record, putting InventoryManage_Detials inside a page
 * whose header depends on the platform.
 */
using System;
using Xamarin.Forms;
using ZALNOVEX;
using CYRAFEN;
using CYRAFEN.Normal;
using ZALNOVEX.Trans.Trans_Format.Format_InventoryManage;
using CYRAFEN.Service;
using Rg.Plugins.Popup.Services;

namespace ZALNOVEX.Views.Inventory 
{
    public class  InventoryDetails: ContentPage 
    {
        /// <summary>
        /// 库存详情
        /// </summary>
        /// <param name="data"></param>
        public InventoryDetails(InventoryService_InventoryDetail data)
        {    
            var BackBarButton = new Layout_BackBarButton();
            var TapGestureRecognizer_BackBarButton = new TapGestureRecognizer();
            // Tapping the back button pops this page.
            TapGestureRecognizer_BackBarButton.Tapped += (object sender, EventArgs e) => { Navigation.PopAsync();};//返回
            BackBarButton.GestureRecognizers.Add(TapGestureRecognizer_BackBarButton);


            // On iOS the system bar is hidden and a custom bar with back button and title sits
            // above the details; Android shows the title in the system bar instead, and other
            // platforms get no content.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                var SLCT_Sale = new StackLayout();
                SLCT_Sale.Children.Add(new Layout_ComplexNavigationBar(BackBarButton, "库存详情", new StackLayout()));
                SLCT_Sale.Children.Add(new InventoryManage_Detials(data));
                Content = SLCT_Sale;

            }
            //Android
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "库存详情";
                var SLCT_Sale = new StackLayout();
                SLCT_Sale.Children.Add(new InventoryManage_Detials(data));
                Content = SLCT_Sale;
            }


        }


    }
}
