/*
 * Builds a tag-picking page for either customers or suppliers. The constructor flag chooses the
 * tag type (10 or 20), the global name list used and the selection view shown. OnAppearing loads
 * stored tags of that type into _data, marks each one checked when its name is already in the
 * global list, and passes the collection to a selection view inside a scroll area. A hidden
 * overlay holds an entry and a confirm button. Saving a new tag stores it through TagService,
 * appends it checked to _data and the global list, and rebuilds the selection view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Data;


namespace CYRAFEN
{
	public class CustomerTag : ContentPage
	{
		/// <summary>
		/// Row model passed to the selection views; Has holds one of the StyleKit check icons
		/// rather than a boolean.
		/// </summary>
		public class Tags
		{
			public Guid ID{ get; set;} 
			public string TagName{get;set;}
			public string Has { get; set; }
		}

		/// <summary>
		/// The load methods and the insert handler both add to this one collection, and every
		/// selection view built here receives it.
		/// </summary>
		public ObservableCollection<Tags> _data = new ObservableCollection<Tags>();
		public StackLayout stack;
		/// <summary>
		/// True selects customer tags (type 10, Globe.customerTagList); false selects supplier tags
		/// (type 20, Globe.supplierTagList).
		/// </summary>
		public bool _COS;

		/// <summary>
		/// Overlay holding the dimmed background and the new-tag form. It stays hidden until an Add
		/// control shows it, and hides again on a background tap or a successful save.
		/// </summary>
		public RelativeLayout lyout;
		public ObservableCollection<TagService_TagOption> data;

		public CustomerTag(bool CustomerORSupplier)
		{

			BackgroundColor = Color.White;
			// Cleared so that the first OnAppearing loads the tag list.
			Globe.IsSleep = false;
			_COS = CustomerORSupplier;

			var Insert = new Label
			{
				Text = "添加",
				FontSize = 0.46 * Globe.Rem,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.End,
				FontAttributes = FontAttributes.Bold,
			};

			var left = new Layout_BackBarButton();
			var LeftBarBtn = new StackLayout
			{
				Children = {
					Insert
				}
			};

			stack = new StackLayout();
			var scroll = new ScrollView
			{
				WidthRequest = Globe.ScreenWidth,
				Content = stack
			};

			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			TapGestureRecognizer ReturnTapGestureRecognizer = new TapGestureRecognizer();

			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				Navigation.PopAsync();
			};
			// The iOS Add label flashes its text color for 100 ms as tap feedback, then shows the
			// overlay.
			ReturnTapGestureRecognizer.Tapped += async (sender, e) =>
			{
				Insert.TextColor = StyleKit.BackgroundColor;
				await System.Threading.Tasks.Task.Delay(100);
				Insert.TextColor = Color.White;
				lyout.IsVisible = true;
			};


			left.GestureRecognizers.Add(tapGestureRecognizer);
			LeftBarBtn.GestureRecognizers.Add(ReturnTapGestureRecognizer);

			var BackgroundOpacity = new StackLayout
			{
				BackgroundColor = Color.Black,
				Opacity = 0.5,
				WidthRequest = Globe.ScreenWidth,
				HeightRequest = Globe.ScreenHeight,
				HorizontalOptions = LayoutOptions.Center
			};
			TapGestureRecognizer BackgroundOpacityRecognizer = new TapGestureRecognizer();
			BackgroundOpacityRecognizer.Tapped += (sender, e) =>
			{
				lyout.IsVisible = false;
			};
			BackgroundOpacity.GestureRecognizers.Add(BackgroundOpacityRecognizer);

			var NewTag = new StackLayout();
			var etTag_IOS = new Entry{
				Margin=new Thickness(10, 0,10,0)
			};
			// Only the entry matching the platform is placed in the form, and the confirm handler
			// reads from that same entry.
			var etTag_Android = new CYRAFEN.Api.Controls.BorderEntry{ 
				Margin=new Thickness(10, 0,10,0)
			};

			if (Device.RuntimePlatform == Device.iOS)
			{
				NewTag.Children.Add(etTag_IOS);
			} else if (Device.RuntimePlatform == Device.Android)
			{
				NewTag.Children.Add(etTag_Android);
			}
			var InsertTag = new Button
			{
				Text = "确 定",
				FontSize = 0.3 * Globe.Rem,
				TextColor = Color.Blue,
				BackgroundColor = Color.Transparent,
				HeightRequest = 40
			};
			InsertTag.Clicked += (sender, e) =>
			{
					
				string newTag = Device.RuntimePlatform == Device.iOS ? etTag_IOS.Text : etTag_Android.Text;

				// Empty or whitespace-only input ends the handler without saving or closing the
				// overlay.
				if (string.IsNullOrWhiteSpace(newTag)) return;

				Tags xTag = new Tags {
					TagName = newTag,
					Has = StyleKit.Icons.Checked
				};

				// The stored record gets a fresh Guid and the type code for the page mode, e.g. 20
				// when opened for suppliers.
				Tag _tag = new Tag{
					ID= Guid.NewGuid(),
					TagName=xTag.TagName,
					TagType= _COS ? 10 : 20
				};
				try{
					// Saving comes first, so if it throws, _data, the global list and the view
					// stay unchanged and only the alert appears.
					TagService.Save(_tag);

					_data.Add(xTag);
					// The selection view is rebuilt from the whole collection, with the new name
					// as its first argument where loading passes an empty string.
					stack.Children.Clear();
					if(_COS)
					{
						Globe.customerTagList.Add (xTag.TagName);
						stack.Children.Add(new CustomerManage_TagSelect(newTag, _data));
					}else{
						Globe.supplierTagList.Add (xTag.TagName);
						stack.Children.Add(new SupplierManage_TagSelect(newTag, _data));
					}
					lyout.IsVisible = false;

				}catch(Exception ex){
					DisplayAlert("出错啦","保存标签信息失败" + Globe.MessageFormat(ex.Message),"确定");
				}

			};

			var tagLayout = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				WidthRequest = 200,
				Children = {
					new Label{ 
						Text="新增标签",
						FontSize= 0.4*Globe.Rem,
						FontAttributes=FontAttributes.Bold,
						HorizontalOptions=LayoutOptions.Center,
						Margin= new Thickness(0,10, 0,0)
					},
					new Label{ 
						Text="十个字符以内",
						FontSize= 0.28*Globe.Rem,
						FontFamily = (Device.RuntimePlatform==Device.iOS) ? StyleKit.FontFamily.Avenir_Book  :　"" ,
						HorizontalOptions=LayoutOptions.Center
					}, NewTag, new BoxView{
						HeightRequest =1, BackgroundColor= StyleKit.BackgroundColor},InsertTag
				}
			};


			Frame frame1 = new Frame
			{
				Content = tagLayout,
				OutlineColor = Color.Silver,
				HasShadow = false,
				CornerRadius = 8,
				Padding = 0,
				Margin = 0
			};

			// Added to _content after LeftBarBtn2, so when visible it is drawn over the list.
			lyout = new RelativeLayout
			{
				WidthRequest = Globe.ScreenWidth,
				IsVisible = false,

			};

			lyout.Children.Add(
				BackgroundOpacity,
				Constraint.RelativeToParent((parent) => { return 0; })
			);

			// Offsets the form by a quarter of the parent's size, e.g. x = 93.75 on a 375-wide
			// parent.
			lyout.Children.Add(
				frame1,
				Constraint.RelativeToParent((parent) => { return parent.Width / 4; }),
				Constraint.RelativeToParent((parent) => { return parent.Height / 4; })
			);


			var LeftBarBtn2 = new StackLayout();

			// iOS hides the system bar and draws its own bar with the back button and Add label.
			// Android keeps the system bar and adds a title and an Add toolbar item.
			if (Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
				LeftBarBtn2.Children.Add(new Layout_ComplexNavigationBar(left,"选择标签", LeftBarBtn));
				LeftBarBtn2.Children.Add(scroll);
			}
			else if (Device.RuntimePlatform == Device.Android)
			{
				Title = "选择标签";
				var RightBarBtn = new ToolbarItem();
				RightBarBtn.Text = "添加";
				this.ToolbarItems.Add (RightBarBtn);
				RightBarBtn.Clicked += async (sender, e) =>
				{
					lyout.IsVisible = true;
				};
				LeftBarBtn2.Children.Add (scroll);
			}

			var _content = new RelativeLayout ();



			_content.Children.Add (
				LeftBarBtn2,
				Constraint.RelativeToParent ((parent) => {
					return 0;
				})
			);

			_content.Children.Add (
				lyout,
				Constraint.RelativeToParent ((parent) => {
					return 0;
				})
			);
		
			Content = new StackLayout {
				Children = {
					_content
				}
			};

		}


		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!Globe.IsSleep)
			{
				if (_COS)
				{
					GetCustomerTag();
				}
				else {
					GetSupplierTag();
				}

			}
		}

		#region 获取客户-客户类型（标签）
		public void GetCustomerTag()
		{
			try
			{
				var data = TagService.GetAll (10);
				// A null or empty result adds nothing and leaves the list area blank.
				if (data != null && data.Count != 0)
				{

					//判断客户标签组中是否有该标签，若有则打钩；
					foreach (TagService_TagOption common in data)
					{
						var tag = new Tags();
						tag.ID = common.ID;
						tag.TagName = common.TagName;

						// Stored tags are matched against the global list by name, not by ID.
						if (Globe.customerTagList.Contains(common.TagName))
						{
							tag.Has = StyleKit.Icons.Checked;

						}
						else {
							tag.Has = StyleKit.Icons.UnChecked;
						}

						_data.Add (tag);

					}

					stack.Children.Add(new CustomerManage_TagSelect("", _data));

				}
			}
			catch (Exception ex)
			{
				// Besides showing the alert, failures are logged and the message is passed to
				// Globe.Login.
				DisplayAlert("出错啦", "获取客户标签失败" + ex.Message, "确定");
				Globe.LogDebugError("获取客户标签失败【" + ex.Message + "】", "CustomerTag/GetCustomerTag");
				Globe.Login(ex.Message);
			}
		}
		#endregion

		#region 获取供应商-供应商类型
		public void GetSupplierTag()
		{
			try
			{
				// Same flow as GetCustomerTag, using type 20 and the supplier name list.
				var data = TagService.GetAll (20);
				if (data != null && data.Count != 0)
				{
					//判断供应商标签组中是否有该标签，若有则打钩；
					foreach (TagService_TagOption common in data)
					{
						var tag = new Tags();
						tag.ID = common.ID;
						tag.TagName = common.TagName;

						if (Globe.supplierTagList.Contains(common.TagName))
						{
							tag.Has = StyleKit.Icons.Checked;

						}
						else {
							tag.Has = StyleKit.Icons.UnChecked;
						}

						_data.Add (tag);

					}

					stack.Children.Add(new SupplierManage_TagSelect("", _data));

				}
			}
			catch (Exception ex)
			{
				DisplayAlert("出错啦", "获取供应商标签失败" + ex.Message, "确定");
				Globe.LogDebugError("获取供应商标签失败【" + ex.Message + "】", "CustomerTag/GetSupplierTag");
				Globe.Login(ex.Message);
			}
		}
		#endregion

	}

}
