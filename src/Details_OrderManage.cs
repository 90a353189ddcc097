/*
 * Lays out a fixed order summary card on white. Two literal labels are stacked with no spacing
 * above a Region_OrderManage row, and the block is indented 10 units from the left.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class Details_OrderManage : ContentView
    {
        public Details_OrderManage()
        {

            BackgroundColor = Color.White;

            var orderNo = new Label
            {
                FormattedText = "Wa1542342345235",
                FontSize = 16,
                TextColor = StyleKit.LightTextColor,
            };

            var orderType = new Label
            {
                FormattedText = "销售入库",
                FontSize = 10,
                TextColor = StyleKit.LightTextColor
            };

            // Spacing 0 keeps the three rows tight. CenterAndExpand lets the block claim spare
            // height in a parent stack and sit in the middle of it.
            var layout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                    {
                        orderNo,
                        orderType,
                        new Region_OrderManage()
                    },
            };

           
            Content = layout;




        }
    }
}
