/*
 * Builds a tappable inventory card for one goods record. The record feeds
 * InventoryManage_GoodsInfo inside a shadowed, inset layout wrapped in a frame. A tap flashes the
 * frame's shadow, fetches the inventory detail for data.GoodsID and pushes an InventoryDetails
 * page. Any exception from the fetch or the navigation is shown to the user, logged and passed to
 * Globe.Login.
 */
using System;
using ZALNOVEX.Views.Inventory;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Format.Format_InventoryManage;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_InventoryManage : ContentView
    {
        public View_InventoryManage(InventoryService_Inventory data)
        {
            //  药品信息
            InventoryManage_GoodsInfo goodsInfo = new InventoryManage_GoodsInfo(data);
            RelativeLayout layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            layout.HeightRequest = 130;
            layout.Padding = new Thickness(0);

            // On iOS a 414-wide screen gets a taller card, 138 instead of 130; every other width,
            // including 375, keeps 130.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Globe.ScreenWidth == 375)
                {
                    layout.HeightRequest = 130;
                }
                if (Globe.ScreenWidth == 414)
                {
                    layout.HeightRequest = 138;
                }
            }
            Image img = new Image
            {
                Source = StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill,
            };

            layout.Children.Add(img,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent => { return parent.Width; })),
                Constraint.RelativeToParent((parent => { return parent.Height; })));

            // The info is inset 10 from the left and top and is 18 narrower and 22 shorter than
            // the card, so a 130-high card gives it 108.
            layout.Children.Add(goodsInfo,
                Constraint.Constant(10),
                Constraint.Constant(10),
                Constraint.RelativeToParent((parent => { return parent.Width - 18; })),
                Constraint.RelativeToParent((parent => { return parent.Height - 22; })));

            Frame frm = new Frame
            {
                Content = layout,
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
            };

            TapGestureRecognizer g = new TapGestureRecognizer();

            g.Tapped += async delegate
            {

                // The shadow shows for 100 ms as tap feedback before the detail is loaded.
                frm.HasShadow = true;
                await System.Threading.Tasks.Task.Delay(100);
                frm.HasShadow = false;
                 
                try
                {
                    // The detail is fetched only at tap time; the call is not awaited, so it
                    // completes before navigation starts.
                    InventoryService_InventoryDetail item = InventoryService.GetInventoryDetail(data.GoodsID);
                    await Navigation.PushAsync(new InventoryDetails(item)); 
                }
                catch (Exception ex)
                {
                    // The user sees the message after Globe.MessageFormat, while the log gets the
                    // raw message; the message is then handed to Globe.Login.
                    await Application.Current.MainPage.DisplayAlert("出错啦", "获取库存详情失败" + Globe.MessageFormat(ex.Message), "确定");
                    Globe.LogDebugError("商品库存：获取库存详情失败【" + ex.Message + "】", "View_InventoryManage/Tapped");
                    Globe.Login(ex.Message);
                }
          
            };

            frm.GestureRecognizers.Add(g);
            StackLayout stack = new StackLayout
            {
                Children = {
                        frm,
                    }
            };
            Content = stack;
        }
    }
}
