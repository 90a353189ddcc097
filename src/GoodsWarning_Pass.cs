/*
 * Shows the records returned by GoodsWarningRecordsService.GetBatchWaring as a scrollable list,
 * one View_GoodsWarningPass per record, and shows a placeholder image when there are none. The
 * constructor builds a fixed stack of indicator, scroll view and image. Each OnAppearing empties
 * mainLayout and refills it synchronously, so returning to the page rebuilds the rows instead of
 * duplicating them.
 */
using System;
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using Newtonsoft.Json;
using CYRAFEN.Service;

namespace CYRAFEN
{
	public class GoodsWarning_Pass: ContentPage
	{
		public StackLayout mainLayout;
		ActivityIndicator _activityIndicator;
		public int count = 0;
		public Image img;
		public GoodsWarning_Pass ()
		{
			this.BackgroundColor = StyleKit.BackgroundColor;
			img = new Layout_NothingImage ();
			_activityIndicator = new Layout_ActivityIndicator ();
			mainLayout = new StackLayout{ BackgroundColor = Color.White, WidthRequest = Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
			StackLayout stack = new StackLayout ();
			stack.Children.Add (_activityIndicator);
			stack.Children.Add (new ScrollView {
				Content = mainLayout
			});
			stack.Children.Add (img);
			Content = stack;
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			this.mainLayout.Children.Clear ();
			this.GoodsWarning ();
			_activityIndicator.IsVisible = false;
		}
		// 获取数量预警列表
		public void GoodsWarning()
		{
			try
			{
				var goods = GoodsWarningRecordsService.GetBatchWaring ();
				// A null result, null Data or an empty list all count as nothing to show.
				if(goods != null && goods.Data != null &&  goods.Data.Count > 0)
				{
					img.IsVisible = false;
					foreach(var i in goods.Data)
					{
						this.mainLayout.Children.Add (new View_GoodsWarningPass (i));
					}
				}else
				{
					img.IsVisible = true;
				}
			}catch(Exception ex)
			{
				// On failure the image keeps its previous visibility; the error is shown in an
				// alert, logged, and its message is passed to Globe.Login.
				DisplayAlert ("出错啦", "获取信息失败" + Globe.MessageFormat (ex.Message), "确定");
				Globe.LogDebugError ("过期预警：获取信息失败【" + ex.Message + "】", "GoodsWarning_Pass/GoodsWarning");
				Globe.Login (ex.Message);
			}
		}
	}
}
