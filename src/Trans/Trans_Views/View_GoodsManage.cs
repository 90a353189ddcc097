/*
 * Builds a goods card with an expandable batch list. The caller's frame receives a shadowed card
 * holding GoodsManage_GoodsInfo. Tapping the frame flashes it and toggles a hidden stack of batch
 * rows, one per entry in data.Batch. Tapping a batch row flashes that row and pushes a GoodsEdit
 * page for the goods and the chosen batch. The frame sits above the batch stack as this view's
 * content.
 */
using System;
using CYRAFEN.Views.Goods;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Format.Format_GoodsManage;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_GoodsManage : ContentView
    {
        /// <summary>
        /// Static, so every instance shares it, and it refers to the card layout of the most
        /// recently built View_GoodsManage; inside the batch loop a local of the same name hides
        /// it.
        /// </summary>
        public static RelativeLayout layout;
        public View_GoodsManage(GoodsInfoService_GoodsInfo data, Frame frm, Image img)
        {
            // The caller's image goes straight to the goods info view; this class does not use it
            // itself.
            GoodsManage_GoodsInfo goodsInfo = new GoodsManage_GoodsInfo(data, img);
            layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            layout.HeightRequest = 125;
            layout.Padding = new Thickness(0);
            Image img1 = new Image
            {
                Source = StyleKit.Icons.Shadow0240,
                Aspect = Aspect.Fill,
            };
            // The shadow image stretches over the whole card while the content below is inset, so
            // the shadow shows around the edges.
            layout.Children.Add(img1,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent => { return parent.Width; })),
                Constraint.RelativeToParent((parent => { return parent.Height; })));
            // Content sits 10 in from the left and top and is 18 narrower and 22 shorter than the
            // card, leaving 8 on the right and 12 at the bottom; a 300 by 125 card gives it 282 by
            // 103.
            layout.Children.Add(goodsInfo,
                Constraint.Constant(10),
                Constraint.Constant(10),
                Constraint.RelativeToParent((parent => { return parent.Width - 18; })),
                Constraint.RelativeToParent((parent => { return parent.Height - 22; })));
            // Replaces whatever content the caller's frame held; the frame is then placed into
            // this view's stack below.
            frm.Content = layout;

            // Holds the batch rows and stays collapsed until the goods card is tapped.
            StackLayout main = new StackLayout
            {
                IsVisible = false
            };
            TapGestureRecognizer g = new TapGestureRecognizer();
            // Nudges the frame and shows a shadow for 100 ms as tap feedback, then flips the batch
            // list between shown and hidden on each tap.
            g.Tapped += async delegate {
                //高亮显示
                frm.Margin = new Thickness(0.4, 0, 0, 0);
                frm.HasShadow = true;
                await System.Threading.Tasks.Task.Delay(100);
                frm.HasShadow = false;
                frm.Margin = new Thickness(0);

                if (main.IsVisible)
                {
                    main.IsVisible = false;
                }
                else
                {
                    main.IsVisible = true;

                }
            };
            frm.GestureRecognizers.Add(g);
            // Adds one tappable row per batch, in the order of data.Batch; with no batches the
            // toggle shows an empty stack.
            foreach (var item in data.Batch)
            {
                Label L1 = new Label
                {
                    Text = item.SequenceNO,
                    FontSize = 0.36 * Globe.Rem,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                };
                Label L2 = new Label {
                    Text = item.BatchName,
                    FontSize = 0.36 * Globe.Rem,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                };
                // This local row layout is distinct from the static field of the same name.
                StackLayout layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children
                    = {
                        new Label {
                            Text = "批次号：" ,
                            FontSize = 0.36 * Globe.Rem,
                            FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        L1,
                        new Label {
                            Text = "时间：",
                            FontSize = 0.36 * Globe.Rem,
                            FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        L2,
                    }
                };
            
                // Uses the same shadow-and-inset arrangement as the card, at height 40, so the row
                // text gets 18 of height.
                RelativeLayout layout1 = new RelativeLayout{HorizontalOptions = LayoutOptions.FillAndExpand};
                layout1.HeightRequest = 40;
                layout1.Padding = new Thickness(0);
                Image img2 = new Image
                {
                    Source = StyleKit.Icons.Shadow0240,
                    Aspect = Aspect.Fill,
                };
                layout1.Children.Add(img2,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent((parent => { return parent.Width; })),
                    Constraint.RelativeToParent((parent => { return parent.Height; })));
                layout1.Children.Add(layout,
                    Constraint.Constant(10),
                    Constraint.Constant(10),
                    Constraint.RelativeToParent((parent => { return parent.Width - 18; })),
                    Constraint.RelativeToParent((parent => { return parent.Height - 22; })));
                Frame layoutFrm = new Frame
                {
                    Content = layout1,
                    Margin = 0,
                    Padding = 0,
                    HasShadow = false
                };
                // Only the row's inner layout listens for taps; the frame around it just shows the
                // flash.
                TapGestureRecognizer t = new TapGestureRecognizer();
                t.Tapped += async delegate
                {
                    //高亮显示
                    layoutFrm.Margin = new Thickness(0.4, 0, 0, 0);
                    layoutFrm.HasShadow = true;
                    await System.Threading.Tasks.Task.Delay(100);
                    layoutFrm.Margin = new Thickness(0);
                    layoutFrm.HasShadow = false;
                    // Passes the whole goods record plus the tapped batch, with the flag set to
                    // false here.
                    await this.Navigation.PushAsync(new GoodsEdit(data, item, false));
                };
                layout1.GestureRecognizers.Add(t);
                main.Children.Add(layoutFrm);
            }

            // Puts the frame first, with the collapsible batch list directly beneath it.
            StackLayout stack = new StackLayout {
                Children = {
                        frm,
                        main,
                    }
            };
            Content = stack;
        }
    }
}
