/*
 * Presets a StyleNoneDatePicker to 46 high and 200 wide, shifted right by a 20-unit left margin.
 */
using Xamarin.Forms;
using ZALNOVEX.Api.Controls.Picker;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_StyleNoneDatePicker : StyleNoneDatePicker
    {
        public Layout_StyleNoneDatePicker(string title) : base()
        {
			HeightRequest = 46;
			WidthRequest = 200;
			Margin = new Thickness(20,0,0,0);
        }
    }
}
