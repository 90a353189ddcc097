/*
 * Builds a profile-editing page with seven text fields and an avatar image, reloads the signed-in
 * user's record each time the page appears, and saves the edited fields when the confirm button is
 * tapped. GetPersonalInfo fills the shared entity field and the entries, and OnCommit copies the
 * entries back into that same entity, so saving depends on a prior load. Tapping the avatar runs
 * Image_UploadAndResize, which keeps new image bytes in btimg for OnCommit to encode. Load, save
 * and photo failures each show an alert, write a debug log and call Normal.Globe.Login with the
 * exception message.
 */
using System;

using Xamarin.Forms;

namespace CYRAFEN.Views.Personal
{
	public partial class PersonalInfo : ContentPage
	{
		/// <summary>
		/// Each entry is wrapped in a Layout_CustomizeCell in the constructor and read back by
		/// OnCommit.
		/// </summary>
		public Trans.Trans_Layout.Layout_StyleNoneEntry username, phone, tel, wechat, qq, email, remark;
		Button btnCommit;
		Image img;
		/// <summary>
		/// Holds the bytes from the last camera or album pick; null means OnCommit leaves
		/// entity.Icon as it is.
		/// </summary>
		public byte[] btimg;
		/// <summary>
		/// Loaded by GetPersonalInfo, then changed and saved by OnCommit.
		/// </summary>
		public CYRAFEN.Data.AccountUser entity;
		/// <summary>
		/// Action sheet labels; Image_UploadAndResize compares the chosen string against these to
		/// pick a branch.
		/// </summary>
		string TAKEPHOTO = "拍照";
		string PICKPHOTO = "相册上传";
		string DELETE = "删除";
		public PersonalInfo()
		{
			this.BackgroundColor = Normal.StyleKit.TableViewBackgroundColor;

			Layout_BackBarButton back = new Layout_BackBarButton();
			this.username = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell username1 = new Trans.Trans_Layout.Layout_CustomizeCell("用户姓名:", username, false);

			this.phone = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell phone1 = new Trans.Trans_Layout.Layout_CustomizeCell("手机号码:", phone, false);
			// The phone cell is disabled and greyed, and OnCommit never copies the phone entry
			// back, so the phone number cannot be changed on this page.
			phone1.IsEnabled = false;
			phone1.BackgroundColor = Color.FromHex("f5f5f5");

			this.tel = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell tel1 = new Trans.Trans_Layout.Layout_CustomizeCell("固定电话:", tel, false);

			this.wechat = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell wechat1 = new Trans.Trans_Layout.Layout_CustomizeCell("微信账号:", wechat, false);

			this.qq = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell qq1 = new Trans.Trans_Layout.Layout_CustomizeCell("Q Q账 号:", qq, false);

			this.email = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell email1 = new Trans.Trans_Layout.Layout_CustomizeCell("电子邮箱:", email, false);

			this.remark = new Trans.Trans_Layout.Layout_StyleNoneEntry();
			Trans.Trans_Layout.Layout_CustomizeCell remark1 = new Trans.Trans_Layout.Layout_CustomizeCell("备注信息:", remark, false);
			btnCommit = new Layout_BottomButton("确 认");
			btnCommit.Clicked += OnCommit;

			img = new Image()
			{
				Source = Normal.StyleKit.Images.Upload,
				WidthRequest = Normal.Globe.ScreenWidth / 3.4,
				HeightRequest = Normal.Globe.ScreenWidth / 3.4,
			};
			StackLayout st4 = new StackLayout()
			{
				Padding = new Thickness(0, 5, 0, 5),
				BackgroundColor = Color.White,
				Children =
				{
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Padding = new Thickness(10,0,0,0),
						Children =
						{
							new Label(){ Text="*",TextColor=Color.White, FontSize=0.4* Normal.Globe.Rem,FontFamily = Device.OnPlatform(Normal.Globe.FontFamily_IOS,"",""),VerticalOptions=LayoutOptions.Center},
							new Label(){ Text="个人头像:",FontSize=0.4* Normal.Globe.Rem ,FontFamily = Device.OnPlatform(Normal.Globe.FontFamily_IOS,"",""),} ,
					    }
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Padding = new Thickness(20,0,0,0),
						Children =
						{
							img,
					    }
					}
				}
			};

			// Eight auto-height rows in one screen-wide column: rows 0 to 6 hold the fields and
			// row 7 holds the avatar block.
			Grid tp2 = new Grid()
			{
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				RowSpacing = 1,
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = Normal.Globe.ScreenWidth }
				},
			};
			tp2.Children.Add(username1, 0, 0);
			tp2.Children.Add(phone1, 0, 1);
			tp2.Children.Add(tel1, 0, 2);
			tp2.Children.Add(wechat1, 0, 3);
			tp2.Children.Add(qq1, 0, 4);
			tp2.Children.Add(email1, 0, 5);
			tp2.Children.Add(remark1, 0, 6);
			tp2.Children.Add(st4, 0, 7);

			var tap1 = new TapGestureRecognizer();
			var tap2 = new TapGestureRecognizer();

			tap1.Tapped += async (sender, e) =>
			{
				await Image_UploadAndResize(img);
			};
			// The custom back button pops this page; it only appears in the iOS branch, where the
			// system navigation bar is hidden.
			tap2.Tapped += (sender, e) =>
			{
				Navigation.PopAsync();
				NavigationPage.SetBackButtonTitle(this, "返回");
			};
			img.GestureRecognizers.Add(tap1);
			back.GestureRecognizers.Add(tap2);
			ScrollView V1 = new ScrollView()
			{
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				Content = new StackLayout()
				{
					Children = { tp2 }
				}

			};

			// Content is assigned only for iOS and Android; other platforms get no content.
			if (Device.OS == TargetPlatform.iOS)
			{
				// When ScreenHeight is exactly 812, the button is narrowed by 10, given a bottom
				// margin of 20 and rounded corners.
				if (Normal.Globe.ScreenHeight == 812)
				{
					btnCommit.WidthRequest = Normal.Globe.ScreenWidth - 10;
					btnCommit.Margin = new Thickness(5, 0, 5, 20);
					btnCommit.CornerRadius = 22;
				}
				NavigationPage.SetHasNavigationBar(this, false);
				Grid grid1 = new Grid
				{
					Padding = new Thickness(0),
					Margin = new Thickness(0),
					RowSpacing = 1,
					BackgroundColor = Normal.StyleKit.TableViewBackgroundColor,
					RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto }
					},
					ColumnDefinitions = { new ColumnDefinition { Width = Normal.Globe.ScreenWidth } },
				};

				Layout_ComplexNavigationBar nav = new Layout_ComplexNavigationBar(back, "个人信息", new StackLayout());
				grid1.Children.Add(nav, 0, 0);

				grid1.Children.Add(V1, 0, 1);
				// The empty ContentView expands to take the leftover height, which pushes
				// btnCommit to the bottom of the screen.
				Content = new StackLayout()
				{
					Children = { grid1,new ContentView() { VerticalOptions = LayoutOptions.CenterAndExpand }, btnCommit },

				};
			}
			else if (Device.OS == TargetPlatform.Android)
			{
				this.Title = "个人信息";
				// On Android the scroll view is given the full screen height.
				V1.HeightRequest = Normal.Globe.ScreenHeight;
				V1.HorizontalOptions = LayoutOptions.CenterAndExpand;

				Content = new StackLayout()
				{
					Children = { V1,btnCommit }
				};
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, so the entries are overwritten with the stored values and
			// any unsaved edits are lost.
			GetPersonalInfo();
		}
		public void GetPersonalInfo()
		{
			try
			{
				entity = CYRAFEN.Service.SaaSSystemService.GetUserByID(Normal.Globe.UserID);
				// A blank Phone falls back to Account; the phone entry shows Account either way.
				if (entity != null && string.IsNullOrWhiteSpace(entity.Phone))
				{
					entity.Phone = entity.Account;
				}
				if (entity != null)
				{
					this.username.Text = entity.Name;
					this.phone.Text = entity.Account;
					this.tel.Text = entity.Tel;
					this.wechat.Text = entity.Wechat;
					this.qq.Text = entity.QQ;
					this.email.Text = entity.EMail;
					this.remark.Text = entity.Remark;

					if (!string.IsNullOrWhiteSpace(entity.Icon))
					{
						// The lambda captures the decoded array, so each time the image source
						// opens a stream it gets a new MemoryStream over the same bytes.
						byte[] btImage = ImageSourceFormat.SourceFormat(entity.Icon);
						this.img.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(btImage));
					}
				}
			}
			catch(Exception ex)
			{
				DisplayAlert("出错啦", "获取个人信息失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
				Normal.Globe.LogDebugError("个人信息：获取个人信息失败【" + ex.Message + "】", "PersonalInfo/GetPersonalInfo");
				Normal.Globe.Login(ex.Message);
			}
		}
		void OnCommit(object sender, EventArgs e)
		{
			try
			{
				// Disabled while saving so repeated taps do not resubmit; both the success and
				// error paths enable it again.
				btnCommit.IsEnabled = false;
				//保存
				entity.Name = this.username.Text;
				entity.Tel = this.tel.Text;
				entity.Wechat = this.wechat.Text;
				entity.QQ = this.qq.Text;
				entity.EMail = this.email.Text;
				entity.Remark = this.remark.Text;

				if (btimg != null)
				{
					// Only a newly picked image replaces Icon, stored as a data URI made of the
					// JPEG prefix followed by the base64 of btimg.
					entity.Icon = "data:image/jpeg;base64," + Convert.ToBase64String(btimg);
				}

				CYRAFEN.Service.SaaSSystemService.SaveUser(entity);
				// Neither the alert nor PopAsync is awaited, so the button is enabled again before
				// either finishes.
				DisplayAlert("提示", "修改成功", "确定");
				Navigation.PopAsync();
				btnCommit.IsEnabled = true;
			}
			catch(Exception ex)
			{
				DisplayAlert("出错啦", "修改个人信息失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
				Normal.Globe.LogDebugError("个人信息：修改个人信息失败【" + ex.Message + "】", "PersonalInfo/OnCommit");
				btnCommit.IsEnabled = true;
				Normal.Globe.Login(ex.Message);
			}
		}
		public async System.Threading.Tasks.Task Image_UploadAndResize(Image img)
		{
			MediaPlugin plugin = new MediaPlugin();
			try
			{
				// The cancel label, or dismissing the sheet, returns a value that matches no
				// branch, so nothing changes.
				string action = await this.DisplayActionSheet(null, "取消", DELETE, TAKEPHOTO, PICKPHOTO);
				if (action == TAKEPHOTO)
				{
					// Both the camera and photo-taking support must be present; otherwise an alert
					// is shown and the method returns.
					if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
					{
						await this.DisplayAlert("设备故障", ":( 无相机支持", "确定");
						return;
					}
					// The capture runs on the main thread; the file and the image view go to
					// MediaPlugin.TakePhoto, and the returned bytes become btimg.
					await Device.InvokeOnMainThreadAsync(async () =>
					{
						Plugin.Media.Abstractions.MediaFile photo = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
						{
							Directory = "Sample",
							Name = "AttachedPersonalID1.jpg"
						});

						// A null result, for example when the user cancels the camera, leaves
						// btimg unchanged.
						if (photo != null)
						{
							btimg = plugin.TakePhoto(photo, img);
						}
					});
				}
				else if (action == PICKPHOTO)
				{
					if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
					{
						await this.DisplayAlert("相册故障", ":( 相册未授权", "确定");
						return;
					}
					await Device.InvokeOnMainThreadAsync(async () =>
					{
						Plugin.Media.Abstractions.MediaFile photo_pick = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();

						if (photo_pick != null)
						{
							btimg = plugin.TakePhoto(photo_pick, img);
						}
					});
				}
				else if (action == DELETE)
				{
					// Delete restores the placeholder and clears both btimg and entity.Icon, so
					// the next commit saves the user with no icon.
					img.Source = Normal.StyleKit.Images.Upload;
					btimg = null;
					entity.Icon = null;
				}
			}
			catch(Exception ex)
			{
				// Unlike the load and save handlers, this alert shows the raw exception message
				// without Normal.Globe.MessageFormat.
				await DisplayAlert("出错啦", "上传照片失败" + ex.Message, "确定");
				Normal.Globe.LogDebugError("个人信息：上传照片失败【" + ex.Message + "】", "PersonalInfo/Image_UploadAndResize");
				Normal.Globe.Login(ex.Message);
			}
		}
	}
}
