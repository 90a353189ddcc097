/*
 * Builds the inventory menu page: a navigation bar and tappable module rows stacked in a
 * single-column grid. Each row's tap handler briefly flashes the row's background. For the
 * navigating rows, it then asks GetPermission for the module's permission name and pushes the
 * module's page only when that returns true. GetPermission shows its own dialogs, so handlers
 * simply do nothing further on false.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace CYRAFEN
{
	public class View_Inventory:ContentPage 
	{
		public View_Inventory()
		{
			BackgroundColor = Color.FromHex("f5f5f5");
			var navigationBar = new Layout_NavigationBar ("库存");

			var inventoryCheck = new Layout_ModuleListBox("商品库存",CYRAFEN.Normal.StyleKit.LargeIcons.InventoryCheck_New);
			var stockAdjustment = new Layout_ModuleListBox("库存调整",CYRAFEN.Normal.StyleKit.LargeIcons.InventoryAdjustment);
			var warehouseTransfer = new Layout_ModuleListBox("仓库调拨",CYRAFEN.Normal.StyleKit.LargeIcons.WarehouseTransfer_New);
			var commodityWarning = new Layout_ModuleListBox("商品预警",CYRAFEN.Normal.StyleKit.LargeIcons.CommodityWarning);
			var warnningSetting = new Layout_ModuleListBox("预警设置",CYRAFEN.Normal.StyleKit.LargeIcons.WarnningSet_New);

			var inventoryCheckTapped = new TapGestureRecognizer ();
			inventoryCheckTapped.Tapped+= async (sender, e) => {
				// Disabling the row blocks repeated taps while the permission check and navigation
				// are awaited. It is re-enabled after the await chain finishes, whether or not
				// permission was granted.
				inventoryCheck.IsEnabled = false;
				inventoryCheck.BackgroundColor = Color.FromHex("f5f5f5");
				// A 100 ms color change gives visible tap feedback before the row returns to
				// white.
				await Task.Delay(100);
				inventoryCheck.BackgroundColor = Color.White;

				if(await GetPermission("库存盘点"))
					await Navigation.PushAsync(new CYRAFEN.Views.Inventory.InventoryManage());

				inventoryCheck.IsEnabled = true;
			};

			var stockAdjustmentTapped = new TapGestureRecognizer ();
			stockAdjustmentTapped.Tapped+= async (sender, e) => {
				// This handler only flashes the row; it neither disables it nor navigates.
				stockAdjustment.BackgroundColor = Color.FromHex("f5f5f5");
				await Task.Delay(100);
				stockAdjustment.BackgroundColor = Color.White;
			};

			var warehouseTransferTapped = new TapGestureRecognizer ();
			warehouseTransferTapped.Tapped+= async (sender, e) => {
				warehouseTransfer.IsEnabled = false;
				warehouseTransfer.BackgroundColor = Color.FromHex("f5f5f5");
				await Task.Delay(100);
				warehouseTransfer.BackgroundColor = Color.White;

				// As in the inventory handler, navigation happens only on a true result.
				if(await GetPermission("仓库调拨"))
					await Navigation.PushAsync(new CYRAFEN.Views.Inventory.WarehouseTransfer());
				warehouseTransfer.IsEnabled = true;
			};
			var commodityWarningTapped = new TapGestureRecognizer ();
			
			commodityWarningTapped.Tapped+= async (sender, e) => {
				commodityWarning.BackgroundColor = Color.FromHex("f5f5f5");
				await Task.Delay(100);
				commodityWarning.BackgroundColor = Color.White;
			};

			var warnningSettingTapped = new TapGestureRecognizer ();
			warnningSettingTapped.Tapped+= async (sender, e) => {
				warnningSetting.IsEnabled = false;
				// The flash color here comes from the shared style kit rather than the literal hex
				// used by the other rows.
				warnningSetting.BackgroundColor = Normal.StyleKit.BackgroundColor;
				await Task.Delay(100);
				warnningSetting.BackgroundColor = Color.White;

				if(await GetPermission("商品预警"))
					await Navigation.PushAsync(new ZALNOVEX.Views.Inventory.GoodsWarnningSetting());
				warnningSetting.IsEnabled = true;
			};

			inventoryCheck.GestureRecognizers.Add (inventoryCheckTapped);
			stockAdjustment.GestureRecognizers.Add (stockAdjustmentTapped);
			warehouseTransfer.GestureRecognizers.Add (warehouseTransferTapped);
			commodityWarning.GestureRecognizers.Add (commodityWarningTapped);
			warnningSetting.GestureRecognizers.Add (warnningSettingTapped);

			// Rows and columns are separated by 1 unit of spacing over a gray grid background, so
			// the gray shows through as thin separator lines. The single column is sized
			// absolutely to the screen width.
			var grid = new Grid
			{
				ColumnSpacing = 1,
				RowSpacing = 1,
				Padding = 0,
				BackgroundColor = Color.FromHex("f5f5f5"),
				RowDefinitions =
				{
					new RowDefinition{ Height = GridLength.Auto},
					new RowDefinition{ Height = GridLength.Auto},
					new RowDefinition{ Height = GridLength.Auto},
					new RowDefinition{ Height = GridLength.Auto},
					new RowDefinition{ Height = GridLength.Auto},
					new RowDefinition{ Height = GridLength.Auto},
				},
				ColumnDefinitions = 
				{
					new ColumnDefinition { Width = new GridLength(Normal.Globe.ScreenWidth ,GridUnitType.Absolute)},
				},
			};

			// Children are placed by column then row: the navigation bar takes row 0 and the
			// module rows take rows 1 to 3.
			grid.Children.Add (navigationBar, 0, 0);
			grid.Children.Add (inventoryCheck, 0, 1);
			grid.Children.Add (warehouseTransfer, 0, 2);
			grid.Children.Add (warnningSetting, 0, 3);
			var stacklayout_1 =new StackLayout
			{
				Children =
				{
					grid
				}
			};

			Content = stacklayout_1;
		}



		/// <summary>
		/// 获取访问权限,如果没权限提示不能访问
		/// </summary>
		/// <returns>The permission.</returns>
		public async Task<bool> GetPermission(string PermissionName)
		{
			try
			{
				// A false result means the current user lacks the module. The user is then offered
				// an upgrade and the method returns false.
				if(!Service.Common.SaaSPermissionService.GetUserPermissionByModuleName(PermissionName))
				{
					// DisplayAlert returns true when the accept button is chosen, which opens the
					// VIP page for the current account. The method still returns false afterwards,
					// so the caller never navigates to the module.
					if (await DisplayAlert("提示", "需升级权限，请购买／续费VIP", "购买／续费","取消"))
					{
						await Navigation.PushAsync(new CYRAFEN.Views.UploadVip(Normal.Globe._Account));
					}
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				// Any exception from the check, dialog or navigation ends here. The error is
				// shown, then passed to Normal.Globe.Login, and false is returned.
				await DisplayAlert ("出错啦", "获取操作权限失败" + Normal.Globe.MessageFormat(ex.Message) , "确定");
				Normal.Globe.Login (ex.Message);
				return false;
			}
		}
	}
}
