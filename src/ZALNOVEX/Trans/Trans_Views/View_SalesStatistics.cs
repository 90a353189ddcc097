/*
 * Builds a sales statistics entry: a title section, one goods info block per order detail, and a
 * summary section. These are stacked in rows of a single-column grid as wide as the screen.
 */
using CYRAFEN.Normal;
using Xamarin.Forms;
using ZALNOVEX.Trans.Trans_Format.Format_SalesStatistics;
using ZALNOVEX.Service.Stastics;
using Rg.Plugins.Popup.Services;

namespace ZALNOVEX.Trans.Trans_Views
{
	public class View_SalesStatistics : ContentView
	{
		public View_SalesStatistics(StasticsService.OrderList data)
		{
			BackgroundColor = StyleKit.BackgroundColor;
			var body = new StackLayout();
			// A single detail and several details both add one block per item; an empty Details
			// list leaves the body empty.
			if (data.Details.Count == 1)
			{
				
					body.Children.Add(new SalesStatistics_GoodsInfo(data.Details[0])
					{
					});
				
			}
			if (data.Details.Count > 1)
			{
				foreach (var item in data.Details)
				{
					body.Children.Add(new SalesStatistics_GoodsInfo(item));
				}
			}
			// Zero spacing and auto-height rows let each section take its natural height with no
			// gaps between them.
			var grid = new Grid()
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth });
			grid.Children.Add(new SalesStatistics_TitleInfo(data), 0, 0);
			grid.Children.Add(body, 0, 1);
			grid.Children.Add(new SalesStatistics_OtherInfo(data), 0, 2);
			Content = new StackLayout() { Children = { grid } };

		}
	}
}
