/*
 * A SearchBar subclass whose empty constructor adds no behaviour.
 */
using Xamarin.Forms;

namespace ZALNOVEX.Api.Controls
{
    public class StyleNoneSearchBar: SearchBar
    {
        public StyleNoneSearchBar()
        {
            
        }
    }
}
