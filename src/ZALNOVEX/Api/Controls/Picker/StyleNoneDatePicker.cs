/*
 * A DatePicker subclass whose empty constructor adds no behaviour.
 */
using Xamarin.Forms;

namespace ZALNOVEX.Api.Controls.Picker
{
    public class StyleNoneDatePicker : DatePicker
    {
        public StyleNoneDatePicker()
        {
        }
    }
}
