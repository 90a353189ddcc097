/*
 * Shows a given Image alone in a popup page, centred vertically, and closes the popup when the
 * background is clicked or when the image itself is tapped.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;

namespace ZALNOVEX.Views
{
    public class ImageView : PopupPage
    {
        
        public Image _image;
        public ImageView(Image image)
        {
            _image = image;
            this.CloseWhenBackgroundIsClicked = true;
            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            closeTap.Tapped += async (object sender, EventArgs e) =>
            {
                await Navigation.RemovePopupPageAsync(this, true);
            };
            // The tap handler is added to the Image that was passed in and is never removed, so it
            // stays on that image after the popup closes.
            image.GestureRecognizers.Add(closeTap);

            StackLayout stack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(image);
            Content = stack;
        }
           
        }
    }
