/*
 * Records menu page: a navigation bar and four module entries in a single-column grid, each entry
 * opening its own records page. Each tap handler disables its entry, flashes the background,
 * checks the module permission through GetPermission, pushes the page only when access is granted,
 * then enables the entry again. GetPermission returns false when the permission is missing or when
 * the check throws.
 */
using ZALNOVEX;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Normal.StyleKit;
using CYRAFEN.Service;
using CYRAFEN.Service.Common;
using CYRAFEN.Views;

namespace CYRAFEN
{
  public class View_Records : ContentPage
  {

    /// <summary>
    /// 记录视图
    /// </summary>
    public View_Records()
    {
      // The same gray is used for the grid and for the tap flash, so a pressed entry briefly
      // matches the page background.
      BackgroundColor = Color.FromHex("f5f5f5");
      var navBar = new Layout_NavigationBar("记录");
      var purchase = new Layout_ModuleListBox("采购记录", LargeIcons.Purchase_New);
      var returns = new Layout_ModuleListBox("退货记录", LargeIcons.Returns_New);
      var cargoDamage = new Layout_ModuleListBox("货损记录", LargeIcons.CargoDamage_New);
      var earlyWarning = new Layout_ModuleListBox("预警记录", LargeIcons.Warning_New);

      var tap2 = new TapGestureRecognizer();
      tap2.Tapped += async (s, e) =>
      {
        // The entry stays disabled through the flash, the permission check and any push. It is
        // re-enabled afterwards even when permission is refused.
        purchase.IsEnabled = false;
        purchase.BackgroundColor = Color.FromHex("f5f5f5");
        await Task.Delay(100);
        purchase.BackgroundColor = Color.White;

        // The permission name passed in is the same text as the entry's title.
        if (await GetPermission("采购记录"))
          await Navigation.PushAsync(new ProcurementRecords());
        purchase.IsEnabled = true;
      };
      var tap3 = new TapGestureRecognizer();
      tap3.Tapped += async (s, e) =>
      {
        returns.IsEnabled = false;
        returns.BackgroundColor = Color.FromHex("f5f5f5");
        await Task.Delay(100);
        returns.BackgroundColor = Color.White;
        if (await GetPermission("退货记录"))
          await Navigation.PushAsync(new ReturnRecords());
        returns.IsEnabled = true;
      };
      var tap4 = new TapGestureRecognizer();
      tap4.Tapped += async (s, e) =>
      {
        cargoDamage.IsEnabled = false;
        cargoDamage.BackgroundColor = Color.FromHex("f5f5f5");
        await Task.Delay(100);
        cargoDamage.BackgroundColor = Color.White;
        if (await GetPermission("货损记录"))
          await Navigation.PushAsync(new GoodsDamage());
        cargoDamage.IsEnabled = true;
      };
      var tap5 = new TapGestureRecognizer();
      tap5.Tapped += async (s, e) =>
      {
        earlyWarning.IsEnabled = false;
        earlyWarning.BackgroundColor = Color.FromHex("f5f5f5");
        await Task.Delay(100);
        earlyWarning.BackgroundColor = Color.White;
        if (await GetPermission("预警记录"))
          await Navigation.PushAsync(new GoodsWarning());
        earlyWarning.IsEnabled = true;
      };
      
      purchase.GestureRecognizers.Add(tap2);
      returns.GestureRecognizers.Add(tap3);
      cargoDamage.GestureRecognizers.Add(tap4);
      earlyWarning.GestureRecognizers.Add(tap5);
      // The single column is fixed to the screen width, and each row takes the height of its
      // content.
      var grid = new Grid()
      {
        ColumnSpacing = 1,
        RowSpacing = 1,
        Padding = 0,
        BackgroundColor = Color.FromHex("f5f5f5"),
        RowDefinitions = {
            new RowDefinition{Height= GridLength.Auto},
            new RowDefinition{Height= GridLength.Auto},
            new RowDefinition{Height= GridLength.Auto},
            new RowDefinition{Height= GridLength.Auto},
            new RowDefinition{Height= GridLength.Auto},
            new RowDefinition{Height= GridLength.Auto },
         },
        ColumnDefinitions = {
           new ColumnDefinition{Width = Globe.ScreenWidth },
        }
      };

      grid.Children.Add(navBar, 0, 0);
      grid.Children.Add(purchase, 0, 1);
      grid.Children.Add(returns, 0, 2);
      grid.Children.Add(cargoDamage, 0, 3);
      grid.Children.Add(earlyWarning, 0, 4);

      var layout = new StackLayout
      {
        Children = { grid }
      };


      Content = layout;
    }
    /// <summary>
    /// 获取操作权限
    /// </summary>
    /// <returns></returns>
    public  async Task<bool> GetPermission(string PermissionName)
    {
      try
      {
        if (!SaaSPermissionService.GetUserPermissionByModuleName(PermissionName))
        {
          // DisplayAlert returns true only when the accept button "购买／续费" is chosen.
          if (await DisplayAlert("提示", "需升级权限，请购买／续费VIP", "购买／续费", "取消"))
          {
            await Navigation.PushAsync(new UploadVip(Globe._Account));
          }
          return false;
        }
        return true;
      }
      catch (Exception ex)
      {
        await DisplayAlert("出错啦", "获取操作权限失败" + Globe.MessageFormat(ex.Message), "确定");
        Globe.Login(ex.Message);
        return false;
      }
    }
  }
}
