/*
 * A popup page that shows the given text above a running white activity indicator, centred
 * vertically in a layout the size of the screen.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN.Views
{
    public class LoadingPage:PopupPage
    {
        public LoadingPage(string LoadingText)
        {
            // The spinner runs from the moment the popup is built. Nothing in this class stops it.
            var loadingLabel = new ActivityIndicator
            {
                Color = Color.White,
                IsRunning = true,
                IsEnabled = true,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 70,
                WidthRequest = 70
            };
            Label label = new Label()
            {
                Text = LoadingText,
                TextColor = Color.White,
                HorizontalOptions=LayoutOptions.Center,
            };
            // These repeat the values already set in the initializer.
            loadingLabel.HorizontalOptions = LayoutOptions.Center;
            loadingLabel.HeightRequest = 70;
            loadingLabel.WidthRequest = 70;
            // The root takes the full screen size so the inner stack, centred vertically, sits
            // mid-screen.
            StackLayout But_LayoutRoot = new StackLayout()
            {
                WidthRequest=Globe.ScreenWidth,
                HeightRequest=Globe.ScreenHeight,
                Orientation=StackOrientation.Vertical,
                Children=
                {
                    new StackLayout()
                    {
                        WidthRequest=Globe.ScreenWidth,VerticalOptions=LayoutOptions.Center,
                        Children={
                            label,
                            loadingLabel,
                        }
                    }
                }
            };
            Content= But_LayoutRoot;
        }

    }
}
