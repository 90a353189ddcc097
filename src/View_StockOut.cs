/*
 * Builds a stock-out form with three collapsible sections: outbound goods, other info and customer
 * info. Each section is a tappable header bar above its body, laid in a six-row single-column grid
 * inside a scroll view as tall as the screen. The goods body is filled from Globe.inventoryData
 * and exposed through the static goodsinfo. The other-info body wraps the grid the caller passes
 * in, and the customer body is a new StockOut_CustomerInfo. Each header's tap handler toggles its
 * own body's visibility and arrow icon.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
	public class View_StockOut:ContentView
	{
		

		private Image arrowImg_Goods;
		private Image arrowImg_Other;
		private Image arrowImg_Customer;

		public static StackLayout goodsinfo;//声明为staic在其它窗口操作后时保证显示
		public View_StockOut (Grid grid)
		{
			// Every construction replaces the shared static stack, so code reaching goodsinfo sees
			// only the newest view's goods. One StockOut_GoodsInfo is added per inventory entry,
			// and a null or empty list leaves the section empty.
			goodsinfo = new StackLayout ();
			if (Globe.inventoryData != null && Globe.inventoryData.Count != 0) {
				foreach (var i in Globe.inventoryData) {
					goodsinfo.Children.Add (new StockOut_GoodsInfo (i));
				}
			}
			goodsinfo.Margin=new Thickness(10,0,10,0);
			// All three arrows start pointing down because every body starts visible. The tap
			// handlers switch an arrow to ArrowRight when its section collapses. Each icon is 0.6
			// rem square, so with a Rem of 20 it is 12 by 12.
			arrowImg_Goods = new Image{ Source = StyleKit.Icons.ArrowDown };
			arrowImg_Goods.HeightRequest=0.6*Globe.Rem;
			arrowImg_Goods.WidthRequest=0.6*Globe.Rem;
			arrowImg_Other = new Image{ Source = StyleKit.Icons.ArrowDown };
			arrowImg_Other.HeightRequest=0.6*Globe.Rem;
			arrowImg_Other.WidthRequest=0.6*Globe.Rem;
			arrowImg_Customer = new Image{ Source=StyleKit.Icons.ArrowDown};
			arrowImg_Customer.HeightRequest=0.6*Globe.Rem;
			arrowImg_Customer.WidthRequest=0.6*Globe.Rem;
			var variateLayoutOne = new StackLayout{ Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Start};
			variateLayoutOne.WidthRequest=Globe.ScreenWidth;
			variateLayoutOne.Children.Add (arrowImg_Goods);
			variateLayoutOne.Children.Add (new Label{ Text="出库商品",FontSize=0.4*Globe.Rem,TextColor=Color.White,VerticalOptions=LayoutOptions.Center});
			var goodsLayout = new Frame{ 
				BackgroundColor = StyleKit.BarBackgroundColor,
				Content=variateLayoutOne,
				HasShadow=false,
				Padding=new Thickness(5,5,0,5),
				Margin=new Thickness(10,10,10,0),
				OutlineColor=Color.Gray
			}; 
			var variateLayoutTwo = new StackLayout{ Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Start};
			variateLayoutTwo.WidthRequest=Globe.ScreenWidth;
			variateLayoutTwo.Children.Add (arrowImg_Other);
			variateLayoutTwo.Children.Add (new Label{ Text="其他信息",FontSize=0.4*Globe.Rem,TextColor=Color.White,VerticalOptions=LayoutOptions.Center});
			var otherLayout = new Frame{ 
				BackgroundColor = StyleKit.BarBackgroundColor,
				Content=variateLayoutTwo,
				HasShadow=false,
				Padding=new Thickness(5,5,0,5),
				Margin=new Thickness(10,10,10,0),
				OutlineColor=Color.Gray
			}; 

			// The caller's grid becomes the other-info body, and zero padding lets it fill the
			// frame edge to edge.
			var tabFrm = new Frame () {
				BackgroundColor= StyleKit.TableViewBackgroundColor,
				Content = grid,
				HasShadow=false,
				OutlineColor=Color.Gray,
				Padding = new Thickness(0),
				Margin=new Thickness(10,0,10,0)

			};

			var variateLayoutThree = new StackLayout{ Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Start};
			variateLayoutThree.WidthRequest=Globe.ScreenWidth;
			variateLayoutThree.Children.Add (arrowImg_Customer);
			variateLayoutThree.Children.Add (new Label{ Text="客户信息",FontSize=0.4*Globe.Rem,TextColor=Color.White,VerticalOptions=LayoutOptions.Center});
			var customerLayout = new Frame{ 
				BackgroundColor = StyleKit.BarBackgroundColor,
				Content=variateLayoutThree,
				HasShadow=false,
				Padding=new Thickness(5,5,0,5),
				Margin=new Thickness(10,10,10,0),
				OutlineColor=Color.Gray
			}; 
			StockOut_CustomerInfo customer = new StockOut_CustomerInfo ();
			customer.Margin=new Thickness(10,0,10,0);
	

			// Each header gets its own recognizer so that its Tapped handler acts only on its own
			// section.
			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer ();
			TapGestureRecognizer tapGestureRecognizer_other = new TapGestureRecognizer ();
			TapGestureRecognizer tapGestureRecognizer_customer = new TapGestureRecognizer ();
			//展开收缩商品信息，代码控制
			tapGestureRecognizer.Tapped += async (sender, e) => {
				// The handler turns the shadow on, toggles the body, then turns the shadow off
				// after a 100 ms await, giving a short flash as tap feedback. The else-if branch
				// repeats this for the collapse case with the right-pointing arrow.
				if (goodsinfo.IsVisible == false ) {
					arrowImg_Goods.Source = StyleKit.Icons.ArrowDown;
					goodsLayout.HasShadow=true;
					goodsinfo.IsVisible = true;
					await Task.Delay(100);
					goodsLayout.HasShadow=false;
				} else if (goodsinfo.IsVisible == true) {
					arrowImg_Goods.Source = StyleKit.Icons.ArrowRight;
					goodsLayout.HasShadow=true;
					goodsinfo.IsVisible = false;
					await Task.Delay(100);
					goodsLayout.HasShadow=false;
				}
			};
			//展开收缩其他信息，布局控制
			tapGestureRecognizer_other.Tapped += async (sender, e) => {
				if (tabFrm.IsVisible == false) {
					arrowImg_Other.Source = StyleKit.Icons.ArrowDown;
					otherLayout.HasShadow=true;
					tabFrm.IsVisible = true;
					await Task.Delay(100);
					otherLayout.HasShadow=false;
				} else if (tabFrm.IsVisible == true) {
					arrowImg_Other.Source = StyleKit.Icons.ArrowRight;
					otherLayout.HasShadow=true;
					tabFrm.IsVisible = false;
					await Task.Delay(100);
					otherLayout.HasShadow=false;
				}
			};
			//客户信息展开与收缩
			tapGestureRecognizer_customer.Tapped += async(sender, e) => {
				if (customer.IsVisible == false) {
					arrowImg_Customer.Source = StyleKit.Icons.ArrowDown;
					customerLayout.HasShadow=true;
					customer.IsVisible = true;
					await Task.Delay(100);
					customerLayout.HasShadow=false;
				} else if (customer.IsVisible == true) {
					arrowImg_Customer.Source = StyleKit.Icons.ArrowRight;
					customerLayout.HasShadow=true;
					customer.IsVisible = false;
					await Task.Delay(100);
					customerLayout.HasShadow=false;
				}
			};
			goodsLayout.GestureRecognizers.Add (tapGestureRecognizer);
			otherLayout.GestureRecognizers.Add (tapGestureRecognizer_other);
			customerLayout.GestureRecognizers.Add (tapGestureRecognizer_customer);


			// Rows alternate header and body, and each row sizes to its content. Hiding a body
			// therefore lets its row shrink and pulls the next header up.
			Grid secondGrid = new Grid{RowSpacing=0,ColumnSpacing=0};
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.RowDefinitions.Add (new RowDefinition{Height=GridLength.Auto});
			secondGrid.ColumnDefinitions.Add(new ColumnDefinition{Width=Globe.ScreenWidth});

			secondGrid.Children.Add (goodsLayout, 0, 0);
			secondGrid.Children.Add(goodsinfo,0,1);
			secondGrid.Children.Add(otherLayout,0,2);
			secondGrid.Children.Add (tabFrm, 0, 3);
			secondGrid.Children.Add (customerLayout, 0, 4);
			secondGrid.Children.Add (customer, 0, 5);

			// HeightRequest fixes the scroll view at the screen height, so expanded sections
			// scroll inside it instead of stretching the view.
			var mainPage = new ScrollView { Content=secondGrid,
				Padding=new Thickness(0),
				Margin=new Thickness(0),
				HeightRequest=Globe.ScreenHeight
			};
			this.Content = mainPage;
		}
	}
}
