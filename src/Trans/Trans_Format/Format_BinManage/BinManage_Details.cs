/*
 * Shows a bin's name as one light-coloured line on a white card, left-padded by 10 and centred
 * vertically within whatever height the parent gives.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;


namespace CYRAFEN.Trans.Trans_Format.Format_BinManage
{
    /// <summary>
    /// 货位管理 - 详情 - 详情
    /// </summary>
    public class BinManage_Details : ContentView
    {
        /// <summary>
        /// 货位管理 - 详情 - 详情
        /// </summary>
        /// <param name="data">数据绑定</param>
        public BinManage_Details(BinService_BinList data)
        {
            BackgroundColor = Color.White;
            Content = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new Label
                    {
                        // The string converts implicitly to a FormattedString. The font size is
                        // 0.4 of Globe.Rem, so the text scales with that shared unit.
                        FormattedText = data.Name,
                        FontSize = 0.4 * Globe.Rem,
                        TextColor = StyleKit.LightTextColor
                    }
                }
            };
        }
    }
}
