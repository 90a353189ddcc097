/*
 * Builds a white form row like the button cell but without a trailing view: an asterisk, a title
 * column and the caller's control in a horizontal stack. The control keeps whatever width the
 * caller gave it.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using ZALNOVEX.Api.Controls.Picker;

namespace ZALNOVEX.Trans.Trans_Layout
{
    public class Layout_CustomizeOtherCell : ContentView
    {
        public Layout_CustomizeOtherCell(string Title, View control,bool required)
        {
			BackgroundColor = Color.White;
			var require = new Label
			{
				Text = "*",
				TextColor = Color.Red,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
				VerticalOptions = LayoutOptions.Center
			};
			// This invisible white asterisk reserves the marker's width, so the titles of optional
			// and required rows stay aligned.
			var NotRequire = new Label
			{
				Text = "*",
				TextColor = Color.White,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
				VerticalOptions = LayoutOptions.Center
			};
			Label Label = new Label
			{
				Text = Title,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
				VerticalOptions = LayoutOptions.Center

			};


			// The title column is 1.8 × Globe.Rem wide, and the nested 46-high horizontal stack
			// fixes the row's height and centers the title.
			var labelLayout = new StackLayout
			{
                WidthRequest = 1.8 * Globe.Rem,
				Children = {
					new StackLayout{
						HeightRequest = 46,
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.Center,
						Children = {
							Label
						}
					 }
				}
			};


			var labelLayout1 = new StackLayout
			{
				Padding = new Thickness(10, 0, 0, 0),
				WidthRequest = Globe.ScreenWidth,
				Orientation = StackOrientation.Horizontal,
				Children = {
					required?require:NotRequire,
					labelLayout,
					control
				}
			};
			Content = labelLayout1;

		}
    }
}
