/*
 * Shows a searchable, paged list of return records. OnAppearing, the search button and clearing
 * the search text each empty the list and fetch again from a count of zero. The load-more button
 * raises count and appends the next batch. GetReturnRecordsList passes the search text, count and
 * a batch size of 10 to ReturnRecordsService, then shows or hides the load-more button and the
 * no-records image based on what came back.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Xamarin.Forms;
using ZALNOVEX.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN {
	public class ReturnRecords : ContentPage {
		StackLayout orderLayout;
		Button btnLoadMore;
		ActivityIndicator _activityIndicator;

		/// <summary>
		/// Batch counter passed to the service: every fresh search resets it to 0, and each
		/// load-more press raises it by one.
		/// </summary>
		public int count;
		/// <summary>
		/// Counts text-change events so that only the very first one is skipped.
		/// </summary>
		int index=0;
		public Image img;
		public SearchBar searchbar;

		public ReturnRecords() {
			this.BackgroundColor = StyleKit.BackgroundColor;
			//记录搜索控件
			this.searchbar = new SearchBar{
				Placeholder="名称／编号／条码",
				HeightRequest = 42
			};
			searchbar.SearchButtonPressed += SearchCustomer;
			searchbar.TextChanged += TextChangedSearch;
			//添加底部搜索图标
			var img_srearch = new Image();
			img_srearch.Source = StyleKit.Icons.Search;
			img_srearch.HorizontalOptions = LayoutOptions.End;
			//导航标题
			var LBtn_backBar = new Layout_BackBarButton ();   //返回按钮
			var stack_search = new StackLayout ();		      //搜索图片部分
			//没有退货记录提示图片
			img = new Layout_NothingImage();

			btnLoadMore = new Layout_LoadMoreButton();
			btnLoadMore.Clicked += OnLoadMore;
			_activityIndicator = new Layout_ActivityIndicator();

			//ScrollView的内容，退货列表
			orderLayout = new StackLayout ();
			orderLayout.WidthRequest = Globe.ScreenWidth;
			orderLayout.VerticalOptions = LayoutOptions.StartAndExpand;

			//添加有ScroView滑动控件
			var adSV = new ScrollView ()
			{
				HeightRequest = Globe.ScreenHeight,   //滑动范围
				Padding = 0, Margin=0
			};
			adSV.Content = new StackLayout {
				Children = { orderLayout, btnLoadMore }
			}; 

			//返回记录／搜索图标部分的Grid
			var grid=new Grid(){
				RowSpacing = 0,
				ColumnSpacing=0,
				Padding=0,
				RowDefinitions ={
					new RowDefinition{ Height=GridLength.Auto },
					new RowDefinition{ Height=GridLength.Auto }
				},
				ColumnDefinitions ={
					new ColumnDefinition{ Width=GridLength.Auto },
				}
			};
			grid.Children.Add(new Layout_ComplexNavigationBar(LBtn_backBar,"退货记录",stack_search),0,0);
			grid.Children.Add(searchbar, 0, 1);

			var holder = new StackLayout { Padding = 0, Margin=0 };

			// On iOS the system navigation bar is hidden and the custom bar plus search bar are
			// shown. On Android the page title is used and the search bar is wrapped. On any other
			// platform neither header is added.
			if(Device.RuntimePlatform==Device.iOS){
				NavigationPage.SetHasNavigationBar(this, false);
				holder.Children.Add(grid);
			} else if(Device.RuntimePlatform==Device.Android){
				this.Title = "退货记录";
				this.searchbar.BackgroundColor = Color.White;
				this.searchbar.PlaceholderColor = Color.Gray;
				this.searchbar.FontSize = 0.4*Globe.Rem;
				this.searchbar.Margin = new Thickness(0,10,0,8);
				holder.Children.Add(new Layout_SearchBarForAndroid (this.searchbar));
			}
			holder.Children.Add (_activityIndicator);
			holder.Children.Add(img);
			holder.Children.Add(adSV);

			//添加左返回键的触发器
			var tapBack = new TapGestureRecognizer ();
			tapBack.Tapped += (sender, e) => Navigation.PopAsync();
			LBtn_backBar.GestureRecognizers.Add (tapBack); 

			//添加搜索键触发器
			var tapSearch = new TapGestureRecognizer ();
			tapSearch.Tapped += async (sender, e) => {
			};
			stack_search.GestureRecognizers.Add (tapSearch);

			var mainPage = new StackLayout();
			mainPage.Children.Add(holder);
			Content=mainPage;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// Each appearance rebuilds the list from the first batch, so rows are not doubled when
			// the user returns to the page.
			count = 0;
			orderLayout.Children.Clear();
			GetReturnRecordsList(count);
			_activityIndicator.IsVisible = false;
		}

		public void OnLoadMore(object sender, EventArgs e) {
			count++;
			GetReturnRecordsList(count);
		}
		#region 搜索框搜索  索取全部盘点记录的方法
		private void TextChangedSearch(object sender, TextChangedEventArgs e)
		{
			// The first change event is ignored. After that, only a change to blank text reloads
			// the unfiltered list; typing alone does not search until the search button is
			// pressed.
			index++;
			if (index==1) {
				return;
			}
			if (string.IsNullOrWhiteSpace(searchbar.Text))
			{
				orderLayout.Children.Clear();
				//记录显示加语indicator
				_activityIndicator.IsVisible = true;
				count = 0;
				GetReturnRecordsList(0);
				//记录显示加载indicator消除
				_activityIndicator.IsVisible = false;
			}
		}
		//搜索退货记录
		public void SearchCustomer(object sender, EventArgs e)
		{
			orderLayout.Children.Clear();
			//记录显示加语indicator
			_activityIndicator.IsVisible = true;
			count = 0;
			GetReturnRecordsList(0);
			//记录显示加载indicator消除
			_activityIndicator.IsVisible = false;
		}
		#endregion
		public void GetReturnRecordsList(int Count) {
			//获取退货状态
			List<string> State = new List<string>();
			//编号是空的就是空字符串
			var text = searchbar.Text;
			// Whitespace-only text is sent as an empty string.
			if (string.IsNullOrWhiteSpace (text)) {
				text = "";
			}
			try {
				// State stays empty, so an empty array is passed along with the two nulls.
				List<ReturnRecordsService_ReturnRecords> returnrecords = ReturnRecordsService.GetReturnRecords (text, State.ToArray(), null, null, Count, 10);
				if (returnrecords != null && returnrecords.Count != 0) {
					img.IsVisible = false;
					foreach (var i in returnrecords) {
						orderLayout.Children.Add (new View_ReturnRecords (i));
					}
					// A full batch of 10 keeps load-more visible; for example, batches of 10, 10
					// and then 5 leave the button shown twice and hidden after the third.
					if (returnrecords.Count == 10) {
						btnLoadMore.IsVisible = true;
					} else if (returnrecords.Count < 10) {
						btnLoadMore.IsVisible = false;
					}
				} else {
					// The no-records image appears only when no rows are on screen. An empty
					// load-more batch leaves the existing rows, image and button as they were.
					if (orderLayout.Children == null || orderLayout.Children.Count == 0) {
						btnLoadMore.IsVisible = false;
						img.IsVisible = true;
					}
				}
			} catch(Exception e) {
				// On failure an alert is shown and the error is logged; rows already added stay in
				// the list.
				DisplayAlert ("出错啦", "查询退货记录失败" + e.Message, "确定");
				Globe.LogDebugError ("退货记录：获取记录信息失败【"+e.Message+"】","ReturnRecords/GetReturnRecordsList");
			} 
		}
	}
}
