/*
 * Builds a form page for adding or editing a supplier. The constructor lays out labelled entry
 * cells, a region row, a tag row and a read-only disabled switch in a grid, and wraps the grid in
 * a layout that differs between iOS and Android. Each time the page appears, OnAppearing fills the
 * fields from the passed supplier on the first showing only, redraws the tags from
 * Globe.supplierTagList and refetches the entity. The confirm button runs SaveCustomer, which
 * copies the fields onto that entity, resolves tag names to IDs and saves it. Region and tag
 * choices are read from static Globe fields that the constructor resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Data;

namespace CYRAFEN
{   
public class SupplierAdd:ContentPage
	{
		/// <summary>
		/// Entity that SaveCustomer writes and saves; GetEntity reassigns it on every appearance,
		/// so it holds the last fetched copy.
		/// </summary>
		public Supplier entity;
		public Layout_StyleNoneEntry company = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry customer = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry phone = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry tel = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry email = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry region = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry address = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry taxID = new Layout_StyleNoneEntry();
		public Layout_StyleNoneEntry zipCode = new Layout_StyleNoneEntry();
		public Switch switchs = new Switch();
		/// <summary>
		/// Hint label shown in the tag row when no tags are selected; kept as a field so
		/// GetGoodsByNameAndTags can put it back after clearing the row.
		/// </summary>
		public Label lbtag;

		public StackLayout btnLayout;
		public SupplierService_Supplier _data;
		public SupplierAdd (SupplierService_Supplier data,string Title)
		{
			// Resets the static region and tag list that OnAppearing and GetGoodsByNameAndTags
			// read, so values left from an earlier form are not shown here.
			Globe.Region = "";
			Globe.supplierTagList = new List<string>();
			_data = data;
			this.BackgroundColor = StyleKit.TableViewBackgroundColor;

			Layout_BackBarButton backBarbtn = new Layout_BackBarButton ();

			lbtag = new Label()
			{ 
				Text = "点击添加",
				TextColor = Color.Gray,
				FontSize = .4 * Globe.Rem,
				FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
				Margin = new Thickness (20, 5, 0, 0),
				VerticalOptions = LayoutOptions.Center
		
			};
			btnLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HeightRequest = 46,
				Children = { lbtag }
			};

			Layout_CustomizeCell customerNamecell = new Layout_CustomizeCell ("公司名称:", company, false);
			Layout_CustomizeCell phonecell = new Layout_CustomizeCell ("供应商名称:", customer, true);

			Layout_CustomizeCell taxIDCel = new Layout_CustomizeCell ("手机号码:", phone, false);
			Layout_CustomizeCell zipCodeCell = new Layout_CustomizeCell ("固定电话:",tel, false);

			Layout_CustomizeCell emailCell = new Layout_CustomizeCell ("电子邮件:", email, false);
			Layout_CustomizeCell taxCell = new Layout_CustomizeCell (" 税     号  :", taxID, false);
			Layout_CustomizeCell postcodeCell = new Layout_CustomizeCell (" 邮     编  :", zipCode, false);

			regionLab = new Label ()
			{
				Margin = new Thickness (20, 0, 0, 0),
				FontSize = .4 * Globe.Rem,
				FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
				VerticalOptions = LayoutOptions.Center 
			
			};
			// The region entry is only disabled, not placed; the region row displays regionLab
			// instead, and tapping that row opens the region page.
			region.IsEnabled = false;
			Layout_CustomizeCell regionCell = new Layout_CustomizeCell ("所在区域:",
				new StackLayout () { HeightRequest = 46, Orientation = StackOrientation.Horizontal, Children = { regionLab }}, false);

			Layout_CustomizeCell addressCell = new Layout_CustomizeCell ("所在地址:", address, false);


			Layout_CustomizeCell tagCell = new Layout_CustomizeCell ("所属标签:", btnLayout, false);

			Layout_CustomizeSwitchCell isAble = new Layout_CustomizeSwitchCell ("是否禁用:", switchs, false);
			// The switch cell is disabled and greyed, so the flag is only displayed; SaveCustomer
			// still writes its IsToggled state, which OnAppearing loads from _data.Disabled.
			isAble.IsEnabled = false;
			isAble.BackgroundColor = Color.FromHex ("f5f5f5");

			// Eleven auto-height rows, one per cell added below, in a single column as wide as the
			// screen.
			Grid bottomGrid = new Grid
				{
					Padding = 0, Margin = 0, RowSpacing = 1,

					RowDefinitions = 
						{
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto },
							new RowDefinition () { Height = GridLength.Auto }
							
						},
					ColumnDefinitions = {
								new ColumnDefinition { Width = new GridLength(Globe.ScreenWidth)} 

						}
				};
			bottomGrid.Children.Add (customerNamecell, 0, 0);
			bottomGrid.Children.Add (phonecell, 0, 1);
			bottomGrid.Children.Add (taxIDCel, 0, 2);
			bottomGrid.Children.Add (zipCodeCell, 0, 3);
			bottomGrid.Children.Add (emailCell, 0, 4);
			bottomGrid.Children.Add (regionCell, 0, 5);
			bottomGrid.Children.Add (addressCell, 0, 6);
			bottomGrid.Children.Add (tagCell, 0, 7);
			// Tax and postcode rows come after the tag row, so the grid order differs from the
			// order the cells were built in.
			bottomGrid.Children.Add (taxCell, 0, 8);
			bottomGrid.Children.Add (postcodeCell, 0, 9);
			bottomGrid.Children.Add (isAble, 0, 10);



			var sendMessageBtn = new Layout_BottomButton ("确 认");
			sendMessageBtn.Clicked += SaveCustomer;

			var customerTag = new TapGestureRecognizer ();
			var goBackTap = new TapGestureRecognizer ();
			var regionTap = new TapGestureRecognizer ();

			goBackTap.Tapped += (sender, e) => Navigation.PopAsync (); 
			regionTap.Tapped += (sender, e) => Navigation.PushAsync (new CustomerRegion());

			customerTag.Tapped += (sender, e) => Navigation.PushAsync (new CustomerTag(false)); 

			backBarbtn.GestureRecognizers.Add (goBackTap);
			regionCell.GestureRecognizers.Add (regionTap);
			tagCell.GestureRecognizers.Add (customerTag);

			// iOS hides the system navigation bar and draws its own bar above a scrolling grid,
			// with the button placed below; Android keeps the system bar and only sets its title.
			if (Device.RuntimePlatform == Device.iOS) {

				// On this exact screen height the button is narrowed by 10, lifted 20 from the
				// bottom and rounded.
				if (Globe.ScreenHeight == 812) {
					sendMessageBtn.WidthRequest = Globe.ScreenWidth - 10;
					sendMessageBtn.Margin = new Thickness (5, 0, 5, 20);
					sendMessageBtn.CornerRadius = 22;
				}
				Layout_ComplexNavigationBar bar = new Layout_ComplexNavigationBar (backBarbtn, Title, new StackLayout ());
				NavigationPage.SetHasNavigationBar (this, false);

				Grid navGrid = new Grid
				{
					Padding = 0, Margin = 0, RowSpacing = 1,
					BackgroundColor = StyleKit.TableViewBackgroundColor,
					RowDefinitions = { 
						new RowDefinition () { Height = GridLength.Auto },
						new RowDefinition () { Height = GridLength.Auto },

					},

					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength(Globe.ScreenWidth)} 
					}
				};
				navGrid.Children.Add (bar, 0, 0);
				ScrollView message_ScrollView = new ScrollView {Content = bottomGrid};
				navGrid.Children.Add (message_ScrollView,0, 1);
				StackLayout iOSMessage = new StackLayout {
					Children = {
						navGrid,

						new ContentView{ VerticalOptions = LayoutOptions.CenterAndExpand	},
						sendMessageBtn	
					}
				};

				Content = iOSMessage;
			} else if (Device.RuntimePlatform == Device.Android) {
				this.Title = Title;

				StackLayout AndroidMessage = new StackLayout {
					Children = {
						new ScrollView{ 
							// The scroll view asks for the full screen height and expands, which
							// pushes the confirm button to the bottom.
							HeightRequest = Globe.ScreenHeight,
							VerticalOptions = LayoutOptions.CenterAndExpand,
							Content = bottomGrid,
						},
						sendMessageBtn
					}
				};
				Content = AndroidMessage;
			}
		}


		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Counts appearances; the form is filled from _data only when this reaches 1, so
			// coming back from the region or tag page does not overwrite edits.
			index++;
			if (!string.IsNullOrWhiteSpace (Globe.Region)) {
				// Drops the last character of the stored region, so a 5-character value shows its
				// first 4. The whitespace check keeps Substring from running on an empty string
				// with length -1.
				regionLab.Text =Globe.Region.Substring(0,Globe.Region.Length-1);
			}
			if (_data != null && index == 1) {

				company.Text = _data.CompanyName;
				customer.Text = _data.Name;
				phone.Text = _data.Phone;
				tel.Text = _data.Tel;
				email.Text = _data.Email;
				// On the first appearance the supplier's own region replaces anything set from
				// Globe.Region just above.
				regionLab.Text = _data.Region;
				address.Text = _data.Address;
				switchs.IsToggled = _data.Disabled;
				taxID.Text = _data.TaxID;
				zipCode.Text = _data.Postcode;
				// Tag names are appended to the shared list, which the constructor reset, so they
				// are added once per page instance.
				if (_data.Tag != null && _data.Tag.Count != 0) {
					foreach (var t in _data.Tag) {
						Globe.supplierTagList.Add (t.TagName);
					}
				}
			}
			// Tags are redrawn and the entity refetched on every appearance, not only the first.
			GetGoodsByNameAndTags ();
			GetEntity ();
		}

		public Label regionLab;
		public int index;
		//保存供应商信息

		public void SaveCustomer(object sender,EventArgs e){
			// Only the supplier name is required; every other field may be empty.
			if (string.IsNullOrWhiteSpace (customer.Text)) {
				DisplayAlert ("提示", "请填写客户名称", "确定");
				return;
			}
			try {
				entity.Name = customer.Text;
				entity.CompanyName = company.Text;
				entity.Phone = phone.Text;
				entity.Tel = tel.Text;
				entity.Email = email.Text;
				entity.Region = regionLab.Text;
				entity.CompanyAddress = address.Text;
				// GetTagID returns null after showing its own alert when the tag query fails, so
				// Tag can be set to null here.
				entity.Tag = GetTagID ();
				entity.Disabled = switchs.IsToggled;
				entity.TaxID = taxID.Text;
				entity.Postcode = zipCode.Text;
				// Any exception from copying or saving lands in the catch below, and the page
				// stays open.
				SupplierService.Save (entity);
				DisplayAlert ("提示", "保存供应商信息成功", "确定");
				Navigation.PopAsync ();
			} catch (Exception ee) {
				// The failure is shown, logged with the method name and passed to Globe.Login with
				// the same message.
				DisplayAlert ("出错啦", "保存供应商出错" + Globe.MessageFormat (ee.Message), "确定");
				Globe.LogDebugError ("供应商新增：保存供应商失败【"+ee.Message+"】",
					"SupplierAdd／SaveCustomer");
				Globe.Login (ee.Message);
			}

		}

		//获取供应商实体

		public void GetEntity(){
			try {
				// Looks up the ID of the supplier given to the constructor, or Guid.Empty when
				// none was given; on failure entity keeps its previous value.
				entity = SupplierService.GetByID (_data == null ? Guid.Empty : _data.ID);
			} catch (Exception ee) {
				DisplayAlert ("出错啦", Globe.MessageFormat (ee.Message), "确定");
				Globe.LogDebugError ("供应商新增：获取供应商实体失败【"+ee.Message+"】",
					"SupplierAdd／GetEntity");
				Globe.Login (ee.Message);
			}
		}

		//获取该供应商所选标签的ID
		public Guid[] GetTagID(){
			try {
				// Keeps each tag from TagService.GetAll(20) whose name is in the selected list and
				// returns their IDs; a selected name with no matching tag is dropped, and a name
				// listed twice still yields each matching tag once.
				return TagService.GetAll (20).Where (t => Globe.supplierTagList.Contains (t.TagName))
						.Select (t => t.ID).ToList ().ToArray ();
			} catch (Exception ee) {
				DisplayAlert ("出错啦", "查询供应商标签出错" + Globe.MessageFormat (ee.Message), "确定");
				Globe.LogDebugError ("供应商管理：获取供应商标签失败【"+ee.Message+"】",
					"SupplierAdd／GetTagID");
				Globe.Login (ee.Message);
				return null;
			}

		}


		/// <summary>
		/// Shows the selected tags, or the add hint when there are none.
		/// </summary>
		public void GetGoodsByNameAndTags ()
		{
			if (Globe.supplierTagList != null && Globe.supplierTagList.Count != 0) {
				// The row is cleared first because this runs on every appearance, which would
				// otherwise stack duplicate tag labels.
				btnLayout.Children.Clear();
				var index = 0;
				foreach (string c in Globe.supplierTagList) {
					index+=1;
					var btn = new Label {
						Text = c,
						TextColor = Color.White,
						FontSize = .4 * Globe.Rem,
						FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
					};
					var frame = new Frame {
						Content = btn,
						Margin = 0,
						Padding = new Thickness(2,2,2,2),
						BackgroundColor = Color.FromHex("00BFFF"),
						VerticalOptions = LayoutOptions.Center,
						HasShadow=false
					};
					// The first tag gets a left margin of 20 to line up with the hint label's 20;
					// later tags sit 5 apart.
					if (index == 1) {
						frame.Margin = new Thickness (20, 10, 0, 10);
					} else {
						frame.Margin = new Thickness (5, 10, 0, 10);
					}
					btnLayout.Children.Add(frame);
				}
			}else if(btnLayout.Children != null && btnLayout.Children.Count != 0){
				btnLayout.Children.Clear ();
				btnLayout.Children.Add (lbtag);

			}
		}


	}
}
