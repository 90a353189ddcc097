/*
 * Supplies two small warehouse card pieces: a strip showing an icon next to a bold caption, and a
 * colour block that shows whether a warehouse record is disabled. Both are built from their
 * arguments in the constructor and keep no state.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Api.Controls;
using CYRAFEN.Service;

namespace CYRAFEN.Trans.Trans_Format.Format_Warehouse
{
    public class Warehouse_IconLabel : ContentView
    {
        public Warehouse_IconLabel(FileImageSource file, string Name)
        {
            this.BackgroundColor = StyleKit.CardFooterBackgroundColor;
            Label label = new Label
            {
                Text = Name,
                FontSize = 0.28 * Globe.Rem,
                FontAttributes = FontAttributes.Bold,
                TextColor = StyleKit.LightTextColor
            };
            StackLayout content = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    new Image{
                        // The icon's width and height equal the caption's font size (0.28 *
                        // Globe.Rem), so the icon scales with the text.
                        Source = file,
                        HeightRequest = 0.28*Globe.Rem,
                        WidthRequest = 0.28*Globe.Rem
                    },
                    label
                },
            };
            Content = content;
        }
    }
    public class Warehouse_Status : ContentView
    {
        public Warehouse_Status(WarehouseService_Warehouse data)
        {
            // The BoxView fills whatever space its parent gives it, so the parent must decide its
            // size.
            BoxView Status = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            // The flag is read once, so a later change to data.Disabled does not recolour the
            // block.
            if (data.Disabled)
            {
                Status.BackgroundColor = StyleKit.Status.AlertColor;
            }
            else
            {
                Status.BackgroundColor = StyleKit.Status.CompletedColor;
            }
            Content = Status;
        }
    }
}
