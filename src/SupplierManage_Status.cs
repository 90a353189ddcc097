/*
 * Fills its area with a coloured box showing a supplier's status: the alert colour when Disabled
 * is true, otherwise the completed colour. It has no text, so its size comes from the layout it is
 * placed in.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;



namespace CYRAFEN
{
    public class SupplierManage_Status : ContentView
    {
        public SupplierManage_Status(SupplierService_Supplier data)
        {
            var BoxStatus = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
            };
            if (data.Disabled)
            {
                BoxStatus.BackgroundColor = StyleKit.Status.AlertColor;
            }
            else
            {
                BoxStatus.BackgroundColor = StyleKit.Status.CompletedColor;
            }

            Content = BoxStatus;
        }
    }
}
