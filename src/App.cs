/*
 * Starts the app on a login page, then OnStart tries to restore a saved session. A stored user key
 * loads that user's profile and fills the shared currency and precision settings in Normal.Globe.
 * A stored key plus a password from secure storage logs in again and replaces the root page with
 * the tabbed Main page. Each step has its own try block, so a failed profile load is only logged
 * and the login attempt still runs.
 */
using System;

using Xamarin.Forms;

namespace CYRAFEN
{
    public class App : Application
    {
        public static byte[] CroppedImage;

 

        public App()
        {
            // Login stays the root until OnStart finds saved credentials, so a first launch or a
            // failed restore stays here.
            MainPage = new NavigationPage(new Login())
            {
                BarBackgroundColor = Normal.StyleKit.BarBackgroundColor
            };
        }

        protected override void OnStart()
        {
            try
            {
                if (Current.Properties.ContainsKey(Normal.Globe.LoginUserKey))
                {
                    Normal.Globe.UserInfo = Service.UserService.GetUserInfo((string)Current.Properties[Normal.Globe.LoginUserKey]);
                }

                if (Normal.Globe.UserInfo != null)
                {

                    // A Currency value of 10 selects ￥ and 元, and any other value gives HK$ and
                    // 港元.
                    Normal.Globe.MoneyUnit = Normal.Globe.UserInfo.AccountProfile.Currency == 10 ? "￥" : "HK$";
                    Normal.Globe.MoneyName = Normal.Globe.UserInfo.AccountProfile.Currency == 10 ? "元" : "港元";
                    Normal.Globe.MoneyCount = Normal.Globe.UserInfo.AccountProfile.CurrencyAccuracy;
                    Normal.Globe.QuantityCount = Normal.Globe.UserInfo.AccountProfile.QuantityAccuracy;
                    Normal.Globe.AccountID = Normal.Globe.UserInfo.UserInfo.AccountID;
                }
            }
            catch (Exception e)
            {
                Normal.Globe.LogDebugError("获取系统设置：获取系统设置失败" + e.Message, "App/OnStart");

            }

            try
            {
                // Blocks until the async read finishes; a missing entry yields null, which skips
                // the automatic login below.
                var password = Xamarin.Essentials.SecureStorage.GetAsync(Normal.Globe.LoginPasswordKey).Result;
                if (Current.Properties.ContainsKey(Normal.Globe.LoginUserKey) && password != null)
                {
                    Normal.Globe.list.Add((string)Current.Properties[Normal.Globe.LoginUserKey]);
                    var userinfo = Api.ApiClient.Instance.Login
					(
                        (string)Current.Properties[Normal.Globe.LoginUserKey],
                        password
                    );
                    Normal.Globe.UserID = userinfo.id;
                    Normal.Globe.UserName = userinfo.name;
                    // Replacing MainPage drops the Login stack, so back navigation cannot return
                    // to it.
                    MainPage = new NavigationPage(new Main())
                    {
                        BarBackgroundColor = Normal.StyleKit.BarBackgroundColor
                    };
                }
            }
            catch (Exception e)
            {
                Normal.Globe.LogDebugError("登录：登录失败" + e.Message, "App/OnStart");

            	// Any error from the storage read or the login call ends here and puts a fresh
            	// Login page back as root.
            	MainPage = new NavigationPage(new Login())
            	{
                	BarBackgroundColor = Normal.StyleKit.BarBackgroundColor
            	};
            }
        }


        protected override void OnSleep()
        {
            // Only sets the shared flag; OnResume does nothing with it.
            Normal.Globe.IsSleep = true;
        }

        protected override void OnResume()
        {
        }
    }
}
