/*
 * Builds a customer entry form with text cells for company, name, phone, tel, email and address.
 * It also has a region cell that opens LabelSelect and a tag cell that opens CustomerTag in
 * customer mode. The constructor replaces Globe.customerTagList with an empty list, which
 * CustomerTag then reads and appends to. On the first appearance only, a supplied customer record
 * fills the fields, its tag names go into that list, and each listed name is shown as a button.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Data;

namespace CYRAFEN
{
	public class CustomertEdit  : ContentPage
	{

		public Customer entity;

		public EntryCell etCompanyName;
		public EntryCell etCustomerName;
		public EntryCell etPhone;
		public EntryCell etTel;
		public EntryCell etEmail;
		public EntryCell etAddress;
		public StackLayout btnLayout;

		public Label regionLab;
		/// <summary>
		/// Counts appearances so the record is copied into the form only once. It goes from 0 to 1
		/// on the first OnAppearing, and later appearances skip the fill block, e.g. when returning
		/// from CustomerTag.
		/// </summary>
		public int index;

		public CustomerService_Customer _data;

		public CustomertEdit (CustomerService_Customer data)
		{
			// Each new form starts with an empty shared tag list, so names left by a previously
			// opened customer are dropped.
			Globe.customerTagList = new List<string> ();
			_data = data;
			BackgroundColor = StyleKit.TableViewBackgroundColor;
			NavigationPage.SetHasNavigationBar (this, false);

			var left = new Layout_BackBarButton();

			etCompanyName = new EntryCell{
				Label="公司名称:",
				Placeholder="必填",
			};
			etCustomerName = new EntryCell{
				Label="客户名称:",
				Placeholder="必填",
			};
			etPhone = new EntryCell{
				Label="手机号码:",
				Placeholder="必填",
				Keyboard=Keyboard.Numeric
			};
			etTel = new EntryCell{
				Label="电话号码:",
			};
			etEmail = new EntryCell{
				Label="电子邮件:",
			};
			etAddress = new EntryCell{
				Label="所在地址:",
			};

			var saveBtnLayout = new Layout_BottomButton ("保 存");
			saveBtnLayout.Clicked += SaveCustomer;

			regionLab = new Label ();
			var region = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Children = {
					new Label {
						Text="所在区域:",
						Margin=new Thickness(0,0,18,0),
					},
					regionLab
				}
			};

			var viewCell = new ViewCell{
				View=region
			};
			viewCell.Tapped += (sender, e) => {
				Navigation.PushAsync(new LabelSelect());
			};

			btnLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
			};

			var labelLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Children = {
					new Label {
						Text="所属标签:",
						Margin=new Thickness(0,0,18,0),
					},
					btnLayout
				}
			};

			var labelCell = new ViewCell{ 
				View = labelLayout
			};

			labelCell.Tapped += (sender, e) => {
				Navigation.PushAsync(new  CustomerTag(true));
			};


			var contentLayout = new Layout_TableView (new List<Cell> () {
				etCompanyName,
				etCustomerName,
				etPhone,
				etTel,
				etEmail,
				etAddress,
				viewCell,
				 labelCell
			});

			var content = new StackLayout {

				HeightRequest = Globe.ScreenHeight,
				VerticalOptions=LayoutOptions.CenterAndExpand,

				Children = {
					contentLayout
				}
			};


			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer ();
			tapGestureRecognizer.Tapped += (sender, e) => {
				Navigation.PopAsync ();
			};
			left.GestureRecognizers.Add (tapGestureRecognizer);


			// On iOS the indent is set only for screen widths 375 and 414; other widths keep the
			// default padding.
			if (Device.OS==TargetPlatform.iOS) {
				if (Globe.ScreenWidth == 375) {
					region.Padding=new Thickness (0.4*Globe.Rem,0,0,0);
					labelLayout.Padding = new Thickness (0.4 * Globe.Rem, 0, 0, 0);
				}
				if (Globe.ScreenWidth == 414) {
					region.Padding = new Thickness (20,0,0,0);
					labelLayout.Padding = new Thickness (20, 0, 0, 0);
				}
			}
			else if((Device.OS==TargetPlatform.Android)){
				// Android always gets the 0.4 rem indent, whatever the screen width.
				region.Padding = new Thickness (0.4 * Globe.Rem, 0, 0, 0);
				labelLayout.Padding = new Thickness (0.4 * Globe.Rem, 0, 0, 0);
			}
			var SaveCustomerContainer = new StackLayout {
				Children={
					new Layout_ComplexNavigationBar(left,"新增",new StackLayout()),
					content,
					saveBtnLayout

				}
			};


			Content = SaveCustomerContainer;

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			index++;
			if (_data != null && index == 1) {

				etCompanyName.Text = _data.CompanyName;
				etCustomerName.Text = _data.Name;
				etPhone.Text = _data.Phone;
				etTel.Text = _data.Tel;
				etEmail.Text = _data.Email;
				regionLab.Text = _data.Region;
				etAddress.Text = _data.Address;

				// A null or empty tag list leaves btnLayout without buttons.
				if (_data.Tag != null ) {

					if (_data.Tag.Count != 0) {
						foreach (CustomerService_Tag common in _data.Tag) {
							Globe.customerTagList.Add (common.TagName);
						}
						// Walks the global list just filled and creates one button per name,
						// duplicates included.
						foreach (string common in Globe.customerTagList) {
							var btn = new Button {
								Text = common,
								TextColor = Color.White,
								BackgroundColor = Color.FromHex ("00BFFF"),
								HeightRequest = 15,
								CornerRadius = 5,
								Margin=new Thickness(5,0,0,0)
							};
							btnLayout.Children.Add (btn);
						}
					}
				}
			}

		}


		public void SaveCustomer(object sender, EventArgs e)
		{
		}
	}
}
