/*
 * Shows a supplier summary on a white background: its number and name, and below them the phone
 * and tag line built by SupplierManage_Region from the same data. The three rows sit in a
 * zero-spacing stack indented ten units from the left.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;



namespace CYRAFEN
{
    public class SupplierManage_Details : ContentView
    {
        public SupplierManage_Details (SupplierService_Supplier data)
        {
            BackgroundColor = Color.White;

            // FormattedText is given plain strings here, which relies on the implicit conversion
            // from string to FormattedString.
            var ID = new Label { FormattedText = data.NO , FontSize = 0.4*Globe.Rem, TextColor = StyleKit.LightTextColor};
            var Subject = new Label { FormattedText = data.Name , FontSize = 0.32*Globe.Rem, TextColor = StyleKit.LightTextColor};
            var Details = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10,0,0,0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    ID,
                    Subject,
                    new SupplierManage_Region(data),
                }
            };
            

            Content = Details;
        }
    }
}
