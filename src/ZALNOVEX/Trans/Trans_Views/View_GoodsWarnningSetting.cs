/*
 * Shows one goods warning entry as a tappable card. The caller's frame holds a relative layout
 * with a stretched shadow image under an info cell. Tapping flashes the frame's shadow, then opens
 * a details page for the same data.
 */
using System;
using System.Threading.Tasks;
using ZALNOVEX.Trans.Trans_Format.Format_GoodsWarnningSetting;
using ZALNOVEX.Views.Inventory;
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Service.GoodsWarningService;

namespace ZALNOVEX.Trans.Trans_Views
{
	public class View_GoodsWarnningSetting : ContentView
	{
		/// <summary>
		/// This field is shared across instances, so it refers to the layout of whichever instance
		/// was built last.
		/// </summary>
		public static RelativeLayout layout;
		public View_GoodsWarnningSetting(Goods_Warnning data,Frame frm)
		{
			GoodsWarnningSetting_GoodsInfo cell = new ZALNOVEX.Trans.Trans_Format.Format_GoodsWarnningSetting.GoodsWarnningSetting_GoodsInfo(data);

			var layout = new RelativeLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 125,
				Padding = new Thickness(0),

			};
			View_GoodsWarnningSetting.layout = layout;
			var shadow = new Image { Source = StyleKit.Icons.Shadow0240, Aspect = Aspect.Fill};
			layout.Children.Add(shadow, 
						 Constraint.Constant(0),                             
						 Constraint.Constant(0),
						 Constraint.RelativeToParent((parent) => { return parent.Width; }),
						 Constraint.RelativeToParent((parent) => { return parent.Height; }));
			// The cell is inset 10 from the top-left. With a 125-high parent it gets 125 − 22 =
			// 103 height, leaving 12 below and 8 on the right.
			layout.Children.Add(cell,
						 Constraint.Constant(10),
						 Constraint.Constant(10),
						 Constraint.RelativeToParent((parent) => { return parent.Width - 18; }),
						 Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));

			var tapRecognizer = new TapGestureRecognizer();
			// The feedback lasts about 100 ms before navigation, and the handler uses this view's
			// own Navigation.
			tapRecognizer.Tapped += async (sender, e) =>
			{
				layout.Margin = new Thickness(0.4, 0, 0, 0);
				frm.HasShadow= true;
				await Task.Delay(100);
				frm.HasShadow = false;
				layout.Margin = new Thickness(0, 0, 0, 0);

				await Navigation.PushAsync(new GoodsWarnningSettingDetails(data));

			};

			frm.GestureRecognizers.Add(tapRecognizer);
			frm.Content = layout;
			Content = new StackLayout() {Children= { frm}};
		}
	}
}
