/*
 * Builds one selectable supplier row showing its name and phone. The row sits inset inside a
 * shadow image and a frame. Tapping it shifts the text briefly, stores the supplier's ID and name
 * in static fields of UpdateSupplierAndCost and pops the current page. The choice is carried back
 * through those fields rather than through a return value.
 */
using System;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using Xamarin.Forms;
using CYRAFEN.Views.SupplierAndCost;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_SelectSupplier : ContentView
    {
        public View_SelectSupplier(SupplierService_Supplier data)
        {
            // The inner stack is both the tap target and the inset content, so taps on the shadow
            // border outside it are not handled.
            StackLayout stack = new StackLayout {
                Children = {
                    new StackLayout{
                        HorizontalOptions=LayoutOptions.Start,
                        Children={
                            new Label{
                                Text=data.Name,
                                FontSize=0.46*Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
                            },
                            new Label{
                                Text=data.Phone,
                                FontSize=0.40*Globe.Rem,
                                TextColor=Color.Gray,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : "",
                            },
                        }
                    },
                }
            };

            TapGestureRecognizer g = new TapGestureRecognizer();
            // Shifting the left margin by 5 for 100 ms is the only tap feedback; no shadow is
            // used.
            g.Tapped += async delegate
            {
                //高亮显示
                stack.Margin = new Thickness(5, 0, 0, 0);
                await System.Threading.Tasks.Task.Delay(100);
                stack.Margin = 0;

                // Both static fields are written before popping, so anything that reads them after
                // the pop sees this supplier; each new selection overwrites them.
                UpdateSupplierAndCost.supplierID = data.ID;
                UpdateSupplierAndCost.supplier = data.Name;
                await this.Navigation.PopAsync();

            };
            stack.GestureRecognizers.Add(g);

            /* 将视图加上阴影 */
            RelativeLayout layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            // With a height of 70, the inset text area gets 48 once 22 is subtracted below.
            layout.HeightRequest = 70;
            layout.Padding = new Thickness(0);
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

            // The text sits 10 in from the left and top and is 18 narrower and 22 shorter than the
            // row, leaving 8 on the right and 12 at the bottom.
            layout.Children.Add(stack,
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
            StackLayout stackLayout = new StackLayout
            {
                Children = {
                frm,
               }
            };

            // The outer stack holds only the frame.
            Content = stackLayout;
        }
    }
}
