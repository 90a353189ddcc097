/*
 * Builds a tappable batch card for the supplier-and-cost list. The batch feeds
 * SupplierAndCost_GoodsInfo inside a shadowed, inset layout in a frame. Tapping the frame flashes
 * its shadow for 100 ms and then pushes an UpdateSupplierAndCost page for that batch.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Format.Format_SupplierAndCost;
using CYRAFEN.Views.SupplierAndCost;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_SupplierAndCost : ContentView
    {
        public View_SupplierAndCost(BatchManageService_Batch data)
        {
            //  药品信息
            SupplierAndCost_GoodsInfo goodsInfo = new SupplierAndCost_GoodsInfo(data);

            /* 将视图加上阴影 */
            RelativeLayout layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            // A card height of 138 leaves the info view 116 high once 22 is taken off below.
            layout.HeightRequest = 138;
            layout.Padding = 0;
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

            // The info sits 10 from the left and top and is 18 narrower than the card, leaving 8
            // on the right.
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
                //高亮显示
                frm.HasShadow = true;
                await System.Threading.Tasks.Task.Delay(100);
                frm.HasShadow = false;
                // Navigation starts only after the flash ends, so the shadow is already off when
                // the new page appears.
                await this.Navigation.PushAsync(new UpdateSupplierAndCost(data));
            };
            frm.GestureRecognizers.Add(g);
            StackLayout stack = new StackLayout { Children = { frm } };
            Content = stack;
        }
    }
}
