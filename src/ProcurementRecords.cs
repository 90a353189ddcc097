/*
 * Lists purchase records in batches of ten, filtered by the search bar text, with a load-more
 * button and a placeholder image. The constructor picks a layout per platform. On iOS a custom
 * navigation bar and the search bar sit in a grid above the content; on Android the page title is
 * used and the search bar is wrapped for that platform. count is the batch counter shared by every
 * loader. OnAppearing, a search and clearing the text all reset it to 0 and empty the list, while
 * OnLoadMore increments it and appends the next batch.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using CYRAFEN.Trans.Trans_Layout;
using ZALNOVEX.Trans.Trans_Layout;
namespace CYRAFEN
{
	public class ProcurementRecords : ContentPage
	{
		StackLayout orderLayout;
		Button btnLoadMore;
		ActivityIndicator _activityIndicator;
		/// <summary>
		/// Batch counter passed to GetProcurementRecordsList; 0 means the first batch.
		/// </summary>
		public int count = 0;
		/// <summary>
		/// Counts TextChanged events so that the first one can be ignored.
		/// </summary>
		public int index = 0;
		public Image img;
		public SearchBar searchbar;
		public ProcurementRecords ()
		{
			this.BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor;
			searchbar = new SearchBar{ Placeholder = "名称／编号／条码", HeightRequest = 42};
			// 搜索采购记录
			searchbar.SearchButtonPressed += SearchCustomer;
			searchbar.TextChanged += TextChangedSeatch;
			Image imgNotification = new Image { Source = CYRAFEN.Normal.StyleKit.Icons.Search, HorizontalOptions = LayoutOptions.End };
			Layout_BackBarButton btnBackMemu = new Layout_BackBarButton ();

			StackLayout stackTitle = new StackLayout ();

			img = new Layout_NothingImage ();

			btnLoadMore = new Layout_LoadMoreButton ();
			btnLoadMore.Clicked += OnLoadMore;
			_activityIndicator = new Layout_ActivityIndicator ();
			orderLayout = new StackLayout{ WidthRequest=Globe.ScreenWidth, VerticalOptions = LayoutOptions.StartAndExpand };
			// The rows and the load-more button share one scroll view, so the button always
			// follows the last row.
			ScrollView _scrollview = new ScrollView{ HeightRequest=Globe.ScreenHeight,Padding=0,Margin=0, Content = new StackLayout
					{ 
						Children ={
							orderLayout,
							btnLoadMore
						}
					}};
			// 	ios 页面主菜单
			Grid grdAll = new Grid { RowSpacing = 0, ColumnSpacing = 0,Padding=0, 
				RowDefinitions =
						{ 
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto }

						},
						ColumnDefinitions =
						{
							new ColumnDefinition { Width = GridLength.Auto },
						}
					};
			grdAll.Children.Add (new Layout_ComplexNavigationBar (btnBackMemu, "采购记录", stackTitle), 0, 0);
			grdAll.Children.Add (searchbar, 0, 1);
			StackLayout stackmain = new StackLayout { Padding=0,Margin=0};
			if(Device.RuntimePlatform == Device.iOS)
			{
				// On iOS the native bar is hidden because the grid supplies its own bar with a
				// back button.
				NavigationPage.SetHasNavigationBar(this, false);
				stackmain.Children.Add(grdAll);

			}else if(Device.RuntimePlatform == Device.Android)
			{
				Title = "采购记录";
				searchbar.BackgroundColor = Color.White;
				searchbar.PlaceholderColor = Color.Gray;
				searchbar.FontSize = 0.4 * CYRAFEN.Normal.Globe.Rem;
				searchbar.Margin = new Thickness (0, 10, 0, 8);
				Layout_SearchBarForAndroid forAndroid = new Layout_SearchBarForAndroid (searchbar);
				stackmain.Children.Add (forAndroid);
			}
			stackmain.Children.Add (_activityIndicator);
			stackmain.Children.Add (img);
			stackmain.Children.Add (_scrollview);
			//--------- 返回 ---------
			var tapGestureRecognizer = new TapGestureRecognizer ();
			var tapclassGestureRecognizer = new TapGestureRecognizer ();
			// Tapping the custom back button pops this page off the navigation stack.
			tapGestureRecognizer.Tapped += (sender, e) => {
				this.Navigation.PopAsync ();
			};
			tapclassGestureRecognizer.Tapped += async (sender, e) => {
			};
			btnBackMemu.GestureRecognizers.Add (tapGestureRecognizer);
			stackTitle.GestureRecognizers.Add (tapclassGestureRecognizer);

			//================   整体显示   ===================
			var layout = new StackLayout ();
			layout.Children.Add (stackmain);
			Content = layout;
		}


		//------------------- 采购记录 -------------------------
		// 进入界面
		//------------------- 采购记录  -------------------------
		// 页面进入
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Resetting count and clearing the rows before loading makes every appearance start
			// again from the first batch.
			count = 0;
			this.orderLayout.Children.Clear ();
			GetProcurementRecordsList (count);
			_activityIndicator.IsVisible = false;
		}
		// 读取更多
		public void OnLoadMore (object sender, EventArgs e)
		{
			count++;
			GetProcurementRecordsList (count);
		}
		// 自动查询
		void TextChangedSeatch (object sender, TextChangedEventArgs e)
		{
			index++;
			// The first text change is skipped without reloading. Later changes reload only when
			// the box becomes blank, and typed text is searched only when the search button is
			// pressed.
			if (index == 1) {
				return;
			}
			if (string.IsNullOrWhiteSpace (searchbar.Text)) {
				this.orderLayout.Children.Clear ();
				_activityIndicator.IsVisible = true;
				count = 0;
				GetProcurementRecordsList (0);
				_activityIndicator.IsVisible = false;
			}
		}
		// 查询采购记录
		public void SearchCustomer (object sender, EventArgs e)
		{
			this.orderLayout.Children.Clear ();
			_activityIndicator.IsVisible = true;
			count = 0;
			GetProcurementRecordsList (0);
			_activityIndicator.IsVisible = false;
		}

		// 获取采购记录
		public void GetProcurementRecordsList (int Count)
		{
			var text = searchbar.Text;
			// Null or whitespace-only text is sent as an empty string.
			if (string.IsNullOrWhiteSpace (text)) {
				text = "";
			}
			try {
				var data = PurchaseRecordsService.GetPurchaseRecords (text, null, "", null, null, Count, 10);
				if (data != null && data.Count > 0) {
					img.IsVisible = false;
					foreach (var i in data) {
						this.orderLayout.Children.Add (new View_ProcurementRecords (i));
					}
					// A full batch of 10 keeps the button visible because more may follow, and a
					// shorter batch hides it. For example, with 25 matches, batches 0 and 1 return
					// 10 each and batch 2 returns 5, which hides the button.
					if (data.Count == 10) {
						btnLoadMore.IsVisible = true;
					} else if (data.Count < 10) {
						btnLoadMore.IsVisible = false;
					}
				} else {
					// An empty batch shows the placeholder only when no rows are on screen. After
					// earlier batches the rows stay and the button keeps its state.
					if (orderLayout.Children == null || orderLayout.Children.Count == 0) {
						btnLoadMore.IsVisible = false;
						img.IsVisible = true;
					}
				}
			} catch (Exception ex) {
				DisplayAlert ("出错啦", "查询采购记录失败" + Globe.MessageFormat (ex.Message), "确定");
				Globe.LogDebugError ("采购记录：获取记录信息失败【" + ex.Message + "】", "ProcurementRecords/GetProcurementRecordsList");
				Globe.Login (ex.Message);
			}
		}
	}
}
