/*
 * Builds the tabbed main screen with home, records, inventory and user tabs. Each time the page
 * appears it reloads the user profile, account and edition data into Normal.Globe and resets the
 * shared currency and precision settings. IsMainPage is true only while this page is shown.
 */
using System;
using Xamarin.Forms;

namespace CYRAFEN
{ 
    public class Main : TabbedPage
    {

        public Main()
        { 
            Title = "返回";
            // Hides the bar of the NavigationPage that App wraps this page in.
            NavigationPage.SetHasNavigationBar(this, false);
            Children.Add(new View_Home
            {
                Title = "首页",
                Icon = Normal.StyleKit.TabImages.Home
            });
            Children.Add(new View_Records
            {
                Title = "记录",
                Icon = Normal.StyleKit.TabImages.Record
            });
            Children.Add(new View_Inventory
            {
                Title = "库存",
                Icon = Normal.StyleKit.TabImages.Inventory
            });
            Children.Add(new View_Personal
            {
                Title = "用户",
                Icon = Normal.StyleKit.TabImages.User
            });
        }
		protected override void OnAppearing()
		{
			base.OnAppearing();

            Normal.Globe.IsMainPage = true;
            try
            {
                // Reads the stored user key directly, so a missing key throws and is handled by
                // the catch below.
                Normal.Globe.UserInfo = Service.UserService.GetUserInfo((string)Application.Current.Properties[Normal.Globe.LoginUserKey]);
                Normal.Globe._Account = Service.SaaSSystemService.GetUserByID(Normal.Globe.UserID);
                Normal.Globe.edition = Service.EditionOrder.EditionService.GetEditionEntities(Normal.Globe.EditionID);

                if (Normal.Globe.UserInfo != null)
                {

                    Normal.Globe.MoneyUnit = Normal.Globe.UserInfo.AccountProfile.Currency == 10 ? "￥" : "HK$";
                    Normal.Globe.MoneyName = Normal.Globe.UserInfo.AccountProfile.Currency == 10 ? "元" : "港元";

                    Normal.Globe.MoneyCount = Normal.Globe.UserInfo.AccountProfile.CurrencyAccuracy;
                    Normal.Globe.QuantityCount = Normal.Globe.UserInfo.AccountProfile.QuantityAccuracy;
                    Normal.Globe.AccountID = Normal.Globe.UserInfo.UserInfo.AccountID;
                }

                // With no profile, this sets ￥, two money decimals and whole quantities; MoneyName
                // keeps its earlier value.
                if (Normal.Globe.UserInfo == null)
                {
                    Normal.Globe.MoneyUnit = "￥";
                    Normal.Globe.MoneyCount = 2;
                    Normal.Globe.QuantityCount = 0;
                }

            }
            catch (Exception e) {

                // Any load failure passes the message to Normal.Globe.Login and skips the
                // remaining setup.
                Normal.Globe.Login(e.Message);
                return; 
            }

		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
            Normal.Globe.IsMainPage = false;
		}
    }
}
