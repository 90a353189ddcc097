/*
 * Shows a bin's enabled state as a solid coloured block, whose size comes entirely from the parent
 * layout.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Format.Format_BinManage
{
    /// <summary>
    /// 货位管理 - 详情 - 状态
    /// </summary>
    public class BinManage_Status : ContentView
    {
        public BinManage_Status(BinService_BinList data)
        {
            var boxview=new BoxView
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
            // If Disabled is true, the block uses the alert colour; if it is false, it uses the
            // completed colour.
            if(data.Disabled)
                boxview.BackgroundColor = StyleKit.Status.AlertColor;
            else
                boxview.BackgroundColor = StyleKit.Status.CompletedColor;
            
            Content = boxview;
        }
    }
}
