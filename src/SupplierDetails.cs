/*
 * Shows one supplier in a read-only details view under a custom navigation bar, with an edit
 * button below it. The back button pops the page, and the edit button opens the add-or-edit form
 * with the same supplier data.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using CYRAFEN.Data;
using CYRAFEN.Service;
namespace CYRAFEN
{  
public class SupplierDetails:ContentPage
	{

		public SupplierDetails (SupplierService_Supplier  data)
		{
			// The system bar is hidden because the page draws its own navigation bar.
			NavigationPage.SetHasNavigationBar(this, false);

			Layout_BackBarButton backBarbtn = new Layout_BackBarButton ();
		

			Button customerDetailsCompileBtn = new Button {

				Text = "编 辑",
				TextColor = Color.White,
				BackgroundColor = StyleKit.BarBackgroundColor,
				CornerRadius = 0,
				WidthRequest = Globe.ScreenWidth,
				HeightRequest = 46,
				FontSize = .4 * Globe.Rem,
				Margin = 0
			};
			// Each tap creates a new SupplierAdd for this supplier, so the form starts from the
			// data passed here.
			customerDetailsCompileBtn.Clicked += (object sender, EventArgs e) => {
				Navigation.PushAsync (new SupplierAdd (data,"编辑") );
			};
			StackLayout customerDetailsScrollView = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = Globe.ScreenHeight,
				Children={new SupplierManage_ViewDetails(data)}
			};

			var goBackTap = new TapGestureRecognizer ();
			goBackTap.Tapped += (sender, e) => Navigation.PopAsync (); 
			backBarbtn.GestureRecognizers.Add(goBackTap);

			StackLayout customerDetails = new StackLayout {
				Children = { 
					new Layout_ComplexNavigationBar (backBarbtn, "客户详情", new StackLayout ()),
					customerDetailsScrollView,
					customerDetailsCompileBtn
				}
			};

			Content = customerDetails;
		}
	}
}
