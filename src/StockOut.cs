/*
 * Implements a Xamarin.Forms stock-out page. The constructor resets the shared Globe state and
 * builds a grid of entry rows for freight, internal and external order numbers and payment method.
 * Items are added by scanning QR codes from an action sheet, or a customer is picked on
 * CustomerSelect; scanned items accumulate in Globe.inventoryData. OnStockOutSave validates that
 * list and the form, then passes both to StockOutService.Save. The page content is rebuilt on
 * every appearance and after each accepted scan, with a custom bar on iOS and a toolbar item on
 * Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Enums;

namespace CYRAFEN
{
	/// <summary>
	/// 商品出库
	/// </summary>
	public class StockOut : ContentPage
	{
		/// <summary>
		/// 运费
		/// </summary>
		public Layout_StyleNoneEntry fee;
		/// <summary>
		/// 内部单号
		/// </summary>
		public Layout_StyleNoneEntry internalno;
		/// <summary>
		/// 外部单号
		/// </summary>
		public Layout_StyleNoneEntry externalno;
		/// <summary>
		/// 支付方式
		/// </summary>
		public Layout_StyleNonePicker paytype;
		/// <summary>
		/// 底部布局
		/// </summary>
		public Grid gid;
		/// <summary>
		/// 保存
		/// </summary>
		public Button btnSave;
		public List<Cell> listcell;

		/// <summary>
		/// These labels are both the action sheet buttons and the values QrCode compares the chosen
		/// result against, so a label must be the same text in both places.
		/// </summary>
		private string QRCODE = "扫码添加";
		private string SEARCH = "添加商品";
		private string CUSTOMER = "添加客户";

		public Layout_BackBarButton back = new Layout_BackBarButton();
		public StackLayout AddGoods = new StackLayout { Children = { new Image { Source = StyleKit.Icons.NavigationBar_More, HorizontalOptions = LayoutOptions.End } } };
		/// <summary>
		/// Counts calls to SetContent, so the Android toolbar item is added only on the first
		/// appearance.
		/// </summary>
		public int count;
		public StockOut()
		{
			// Clears the item list, selected customer and goods lists shared through Globe, so a
			// new page does not show or save items left over from an earlier stock-out.
			Globe.inventoryData = new List<InventoryService_InventoryForStockOut>();
			Globe.customerselect = new CustomerService_Customer();
			Globe.IsCheckedAll = false;
			Globe.StockOutGoods = new List<Globe.StockOutGoodsInfo>();

			this.BackgroundColor = StyleKit.TableViewBackgroundColor;

			fee = new Layout_StyleNoneEntry { Keyboard = Keyboard.Numeric };
			Layout_CustomizeCell feeCell = new Layout_CustomizeCell("本次运费:", fee, true);
			internalno = new Layout_StyleNoneEntry();
			Layout_CustomizeCell internalnoCell = new Layout_CustomizeCell("内部单号:", internalno, false);
			externalno = new Layout_StyleNoneEntry();
			Layout_CustomizeCell externalnoCell = new Layout_CustomizeCell("外部单号:", externalno, false);
			paytype = new Layout_StyleNonePicker("请选择");
			List<string> paytypeList = new List<string>();
			// The picker shows the PayWay enum names, which lets OnStockOutSave turn the selected
			// text back into the enum value with Enum.Parse.
			paytypeList.AddRange(System.Enum.GetNames(typeof(PayWay)));
			paytype.ItemsSource = paytypeList;
			Layout_CustomizeCell paytypeCell = new Layout_CustomizeCell("支付方式:", paytype, true);


			gid = new Grid
			{
				Padding = 0,
				Margin = 0,
				RowSpacing = 1,
				RowDefinitions =
				{
					new RowDefinition{Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition{Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto },
				},
                ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
			};

			gid.Children.Add(feeCell, 0, 0);
			gid.Children.Add(internalnoCell, 0, 1);
			gid.Children.Add(externalnoCell, 0, 2);
			gid.Children.Add(paytypeCell, 0, 3);

			btnSave = new Layout_BottomButton("保存");
			btnSave.Clicked += OnStockOutSave;

			var backclick = new TapGestureRecognizer();
			var addGoodsTap = new TapGestureRecognizer();
			backclick.Tapped += (object sender, EventArgs e) =>
			{
				Navigation.PopAsync();
			};
			addGoodsTap.Tapped += async (object sender, EventArgs e) =>
			{
				await QrCode();

			};
			back.GestureRecognizers.Add(backclick);
			AddGoods.GestureRecognizers.Add(addGoodsTap);
			if (Device.RuntimePlatform == Device.iOS)
			{
				if (Globe.ScreenHeight == 812)
				{
					btnSave.WidthRequest = Globe.ScreenWidth - 10;

					btnSave.Margin = new Thickness(5, 0, 5, 20);
					btnSave.CornerRadius = 22;
				}
				// On iOS the system navigation bar is hidden and Layout_ComplexNavigationBar
				// supplies the back button and the "more" icon that opens the action sheet.
				NavigationPage.SetHasNavigationBar(this, false);
				Content = new StackLayout
				{
					Children = {
							new Layout_ComplexNavigationBar(back, "商品出库", AddGoods),
							new View_StockOut(gid),
							btnSave
						}
				};

			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();


			if (Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
				// Rebuilt on every appearance, so returning from the scanner or CustomerSelect
				// creates a fresh View_StockOut around the same gid.
				Content = new StackLayout
				{
					Children = {
							new Layout_ComplexNavigationBar(back, "商品出库", AddGoods),
							new View_StockOut(gid),
							btnSave
						}
				};

			}
			SetContent();
		}

		public void GetInventoryByQRCode(string QRCode)
		{

			try
			{
				// Blank scan text is ignored without any alert.
				if (String.IsNullOrWhiteSpace(QRCode))
				{
					return;
				}
				// new Guid throws on text that is not a GUID, and the catch block turns that into
				// an error alert.
				InventoryService_InventoryForStockOut model = InventoryService.GetQRCodeInventory(new Guid(QRCode));
				if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
				{
					Globe.inventoryData = Globe.inventoryData ?? new List<InventoryService_InventoryForStockOut>();
					Globe.inventoryData.Add(model);
				}
				else
				{
					// An item whose ID is already in the list is skipped, and the content is not
					// rebuilt.
					var exists = Globe.inventoryData.Where(t => t.ID == model.ID).Any();
					if (exists)//判断该商品是否存在
					{
						return;
					}
					else
					{
						Globe.inventoryData.Add(model);
					}
				}
				Content = new StackLayout
				{
					Children = {
							new Layout_ComplexNavigationBar(back, "商品出库", AddGoods),
							new View_StockOut(gid),    
							btnSave
						}
				};
			}
			catch (Exception ex)
			{
				DisplayAlert("出错啦", "查询库存信息失败" + Globe.MessageFormat(ex.Message), "确定");
				Globe.LogDebugError("商品出库：查询库存出错【" + ex.Message + "】", "StockOut/GetInventoryByQRCode");
				Globe.Login(ex.Message);
			}
		}


		public void OnStockOutSave(object sender, EventArgs e)
		{
			// Checks run in order: at least one item, a non-zero SaleQuantity on each item, a
			// freight value, then a payment method; the first failure shows a prompt and stops the
			// save.
			if (Globe.inventoryData == null || Globe.inventoryData.Count == 0)
			{
				DisplayAlert("提示", "请选择出库商品", "确定");
				return;
			}
			foreach (var m in Globe.inventoryData)
			{
				if (m.SaleQuantity == 0)
				{
					DisplayAlert("提示", "请填写" + m.Goods + "的出库数量", "确定");
					return;
				}
			}
			if (string.IsNullOrWhiteSpace(fee.Text))
			{
				DisplayAlert("提示", "请填写运费", "确定");
				return;
			}
			if (paytype.SelectedIndex == -1)
			{
				DisplayAlert("提示", "请选择支付方式", "确定");
				return;
			}
			try
			{
				// Disabled before the call, so a second tap during the save does not submit the
				// stock-out twice; both the success path and the catch block turn it back on.
				btnSave.IsEnabled = false; //防止保存两遍

				var strpaytype = paytype.Items[paytype.SelectedIndex];
				// Stays 0 when the selected name is blank; otherwise it holds the numeric value of
				// the matching PayWay member.
				int paywayenum = 0;
				if (!string.IsNullOrWhiteSpace(strpaytype))
				{
					paywayenum = (int)System.Enum.Parse(typeof(PayWay), strpaytype);
				}
				StockOutService.Save(new CYRAFEN.Service.StockOutService.StockOutService_StockOutViewModel
				{
					InnerNO = internalno.Text == null ? "" : internalno.Text,
					OutNO = externalno.Text == null ? "" : externalno.Text,
					Freight = Globe.MoneyFormat(fee.Text),
					PayWay = paywayenum,
					StockOutType = 10,
					CustomerID = Globe.customerselect.ID
				}, Globe.inventoryData);
				DisplayAlert("提示", "出库成功", "确定");
				// After a successful save the page closes and returns to the previous page.
				Navigation.PopAsync();
				btnSave.IsEnabled = true;
			}
			catch (Exception ex)
			{
				DisplayAlert("出错啦", "商品出库失败" + ex.Message, "确定");
				Globe.LogDebugError("商品出库失败：【" + ex.Message + "】", "StockOut/OnStockOutSave");
				Globe.Login(ex.Message);
				btnSave.IsEnabled = true;//发生错误也将保存按钮设为可用
			}
		}

		public async System.Threading.Tasks.Task QrCode()
		{

			string action = "";
			// On iOS the scan label is passed as the destruction button; on Android all three
			// labels are ordinary buttons; on other platforms action stays empty and nothing is
			// chosen.
			if (Device.RuntimePlatform == Device.iOS)
			{
				action = await DisplayActionSheet(null, "取消", this.QRCODE, this.SEARCH, this.CUSTOMER);
			}
			else if (Device.RuntimePlatform == Device.Android)
			{
				action = await DisplayActionSheet(null, "取消", null, this.QRCODE, this.SEARCH, this.CUSTOMER);
			}
			if (action == this.QRCODE)
			{
				// The scanner can report several results before scanning stops, so only the first
				// result closes the scanner and looks up the item.
				int flag = 0;
				var ScannerPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
				ScannerPage.ToolbarItems.Add(new ToolbarItem { Text = "扫码" });
				ScannerPage.Title = "商品查询";
				ScannerPage.OnScanResult += (result) =>
					{
						ScannerPage.IsScanning = false;
						Device.BeginInvokeOnMainThread
						(
						  () =>
						  {
							  flag++;
							  if (flag == 1)
							  {
								  Navigation.PopAsync();
								  // Only the text before the first comma is used as the code, e.g.
								  // "A,B" gives "A".
								  var qrcode = result.Text.Split(',')[0];
								  GetInventoryByQRCode(qrcode);
							  }
						  }
						);
					};
				await Navigation.PushAsync(ScannerPage);
			}
			else if (action == this.SEARCH)
			{

			}
			else if (action == this.CUSTOMER)
			{
				await Navigation.PushAsync(new CustomerSelect());
			}
		}
		/// <summary>
		/// 对没有导航栏的手机做特殊处理
		/// </summary>
		public void SetContent()
		{
			// Incremented on every appearance, so the toolbar item created in the block below is
			// added once and is not duplicated when the page reappears.
			count++;

			if (Device.RuntimePlatform == Device.Android)
			{
				if (count == 1)
				{
					this.Title = "商品出库";
					var addgoodsstockout = new ToolbarItem { Text = "添加" };
					ToolbarItems.Add(addgoodsstockout);
					addgoodsstockout.Clicked += async delegate

					{
						await QrCode();
					};
				}
				// Android omits the custom bar and relies on the system navigation bar showing the
				// Title and the "添加" toolbar item.
				Content = new StackLayout
				{
					Children = {
							new View_StockOut(gid),    
							btnSave
						}
				};

			}
		}
	}
}
