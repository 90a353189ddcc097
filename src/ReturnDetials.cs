/*
 * Detail page for one return record, drawn by ReturnRecords_Detials from the record and its detail
 * passed to the constructor. The native navigation bar is hidden before the platform check, so
 * this applies on every platform. iOS then adds a custom bar whose back button pops the page,
 * while Android sets a title and shows only the detail view. On other platforms no content is set.
 */
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using Newtonsoft.Json;

namespace CYRAFEN
{
	public class ReturnDetials : ContentPage
	{
		public ReturnDetials (ReturnRecordsService_ReturnRecords data, ReturnRecordsService_ReturnRecordDetail data2)
		{
			NavigationPage.SetHasNavigationBar(this, false);
				// 返回按钮
				Layout_BackBarButton btnBackMemu = new Layout_BackBarButton ();
				var tapGestureRecognizer = new TapGestureRecognizer ();
				tapGestureRecognizer.Tapped += (sender, e) => {
					this.Navigation.PopAsync ();
				};
				btnBackMemu.GestureRecognizers.Add (tapGestureRecognizer);

			if(Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
				StackLayout stackmain = new StackLayout ();
				stackmain.Children.Add (new Layout_ComplexNavigationBar(btnBackMemu, "记录详情", new StackLayout()));
				stackmain.Children.Add (new ReturnRecords_Detials (data, data2));
				Content = stackmain;
			}
			else if(Device.RuntimePlatform == Device.Android)
			{
				Title = "记录详情";
				StackLayout stackmain = new StackLayout ();
				stackmain.Children.Add (new ReturnRecords_Detials (data, data2));
				Content = stackmain;
			}
		}
	}
}
