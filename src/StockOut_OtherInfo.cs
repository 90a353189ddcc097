/*
 * Shows a single stack holding one fixed text label. It takes no data and reacts to no input.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class StockOut_OtherInfo : ContentView
    {
        public StockOut_OtherInfo()
        {
            Content = new StackLayout { Children = { 
                    new Label { Text ="Hello ContentPage" },
                   } };
        }
    }
}
