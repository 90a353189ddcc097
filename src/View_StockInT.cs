/*
 * Builds a read-only card for one stock-in record. The card stacks a title block from the record,
 * one goods row per detail line, and an other-info block in a single-column grid as wide as the
 * screen. The parent page is passed to every goods row.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
namespace CYRAFEN
{
	public class View_StockInT:ContentView
	{
		public View_StockInT(ReturnSIService_ReturnList data,StockInT parent)
		{
			this.BackgroundColor = StyleKit.BackgroundColor;

			StackLayout stacklayout = new StackLayout();
			// Together the two checks add one StackInT_GoodsInfo per detail. With zero details
			// neither branch runs, so grid row 1 holds an empty stack.
			if(data.Details.Count==1){
				stacklayout.Children.Add (new StackInT_GoodsInfo(data.Details[0],parent));
			}
			if(data.Details.Count>1){
				foreach(ReturnSIService_ReturnList.ReturnList_Detail i in data.Details){
					stacklayout.Children.Add (new StackInT_GoodsInfo(i,parent));	
				}
			}
			Grid secondGrid = new Grid{RowSpacing=0,ColumnSpacing=0};
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.ColumnDefinitions.Add(new ColumnDefinition{Width=Globe.ScreenWidth});

			secondGrid.Children.Add (new StackInT_Title (data), 0, 0);
			secondGrid.Children.Add(stacklayout,0,1);
			secondGrid.Children.Add(new StackInT_OtherInfo(data),0,2);
			var contentView = new StackLayout ();
			contentView.Children.Add (secondGrid);
			this.Content = contentView;
		}
	}
}
