/*
 * Shows customer data for the stock-out flow in two forms. StockOut_CustomerSelect renders one
 * customer as a tappable row; a tap stores that customer in the shared Normal.Globe.customerselect
 * and pops the current page. StockOut_CustomerInfo reads that shared selection when constructed
 * and lays out name, phone, company and tags as four read-only rows. It therefore has to be built
 * after a selection is made and won't reflect a later one.
 */
using System;
using Xamarin.Forms;

namespace CYRAFEN
{
	public class StockOut_CustomerInfo:Frame
	{

		public StockOut_CustomerInfo()
		{

			HasShadow = false;
			Margin = 0;
			Padding = 0;
			OutlineColor = Color.Gray;
			BackgroundColor = Normal.StyleKit.TableViewBackgroundColor;
			/***************************************界面的组织与布局***********************************************/

			string tag = "";
			// Appends "、" after each tag name, then drops the last character: tags A and B give
			// "A、B、" and then "A、B"; a null or empty tag list leaves the text empty.
			if (Normal.Globe.customerselect.Tag!=null&& Normal.Globe.customerselect.Tag.Count>0)
			{
				foreach (Service.CustomerService_Tag tagItem in Normal.Globe.customerselect.Tag)
				{
					tag =tag+tagItem.TagName+"、";
				}
				tag= tag.Substring(0, tag.Length - 1);
			}
			// Each value sits in a disabled entry inside a labelled cell, so it is shown but can't
			// be edited.
			var customerName=new Trans.Trans_Layout.Layout_StyleNoneEntry{IsEnabled=false, Text=Normal.Globe.customerselect.Name};
			var viewLeft=new Trans.Trans_Layout.Layout_CustomizeCell("客户姓名:", customerName, false);
			var customerPhone=new Trans.Trans_Layout.Layout_StyleNoneEntry{IsEnabled=false, Text=Normal.Globe.customerselect.Phone};

			var viewLeft2=new Trans.Trans_Layout.Layout_CustomizeCell("联系方式:", customerPhone, false);
            var customerCompany = new Trans.Trans_Layout.Layout_StyleNoneEntry { IsEnabled = false, Text = Normal.Globe.customerselect.CompanyName };
            var viewLeft3 = new Trans.Trans_Layout.Layout_CustomizeCell("公司名称:", customerCompany, false);
            

            var customerTag = new Trans.Trans_Layout.Layout_StyleNoneEntry { IsEnabled=false,Text=tag};

            var viewLeft4 = new Trans.Trans_Layout.Layout_CustomizeCell("所属标签:", customerTag, false);
            // One auto-height row per field with a 1-unit gap between them; the single column
            // takes the full screen width.
            var grid = new Grid
            {
                Padding = 0,

                Margin = 0,
                RowSpacing = 1,
                RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition{Height=GridLength.Auto},
					new RowDefinition{Height=GridLength.Auto}
				}
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = Normal.Globe.ScreenWidth });

            grid.Children.Add(viewLeft, 0, 0);//收件人姓名
            grid.Children.Add(viewLeft2, 0, 1);//收件人联系方式
            grid.Children.Add(viewLeft3, 0, 2);//收件人公司
            grid.Children.Add(viewLeft4, 0, 3);//收件人标签


            Content = grid;


        }

        
	}

	public class StockOut_CustomerSelect:ContentView
	{
		public StockOut_CustomerSelect(Service.CustomerService_Customer data)
		{
			/***************************************界面的组织与布局***********************************************/

			string tag = "";
			// Same tag joining as in StockOut_CustomerInfo, but from this row's own customer
			// rather than the shared selection.
			if (data.Tag!=null&&data.Tag.Count>0)
			{
				foreach (Service.CustomerService_Tag tagItem in data.Tag)
				{
					tag =tag+tagItem.TagName+"、";
				}
				tag= tag.Substring(0, tag.Length - 1);
			}
			//联系人名字及电话
			var stackName = new StackLayout
			{
				Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Start,
				Children = {
					new Label{Text=data.Name, FontSize=0.46*Normal.Globe.Rem }
				}
			};	
			//标签
			var stackTags = new StackLayout
			{
				Orientation=StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.Start,
				Children = {
					new Label{Text=data.Phone, FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Gray},
                    new Label{Text=data.CompanyName,FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Gray}
				}
			};
			// The tag line truncates at the tail, so a long tag list ends in an ellipsis instead
			// of wrapping.
			var stack_tags = new StackLayout
			{
				Orientation=StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.Start,
				Children={
					new Label{Text=tag, FontSize=0.4*Normal.Globe.Rem,LineBreakMode=LineBreakMode.TailTruncation,TextColor=Color.Gray}
					
				}
			};
			var stack = new StackLayout
			{
				Children =
				{
					stackName,//姓名
					stackTags,//电话及公司
					stack_tags//标签
				}
			};
			var stackTap = new TapGestureRecognizer();
			// Stores the selection first, shifts the row 5 to the right for 100 ms as tap
			// feedback, and only then pops the page, so the previous page can read
			// Normal.Globe.customerselect.
			stackTap.Tapped += async (sender, e) =>
			{

				Normal.Globe.customerselect = data;
				stack.Margin=new Thickness(5,0,0,0);
				await System.Threading.Tasks.Task.Delay(100);
				stack.Margin = 0;
				await Navigation.PopAsync();

			};
			stack.GestureRecognizers.Add(stackTap);

			Content = stack;

		}

	}

}
