/*
 * Builds the login screen in code and handles sign-in. It puts icon entries in the form on iOS and
 * bordered entries on Android. When the page appears, both pairs of entries are filled from the
 * saved user name in application properties and from the password in secure storage. Clicking the
 * button sends the chosen pair to the shared API client, copies the returned id and name into
 * Globe, saves the credentials and replaces the app's root page with a navigation page for Main. A
 * failed login shows an alert and a log entry instead.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Api;
using CYRAFEN.Api.Controls;
using System.Threading.Tasks;
using CYRAFEN.Service.EditionOrder;

namespace CYRAFEN
{
    using IconEntry.FormsPlugin.Abstractions;

    public class Login : ContentPage
    {
        Switch cbSaveLoginInfo;
        IconEntry tbUser;
        IconEntry tbPassword;
        BorderEntry tbUser_Android;
        BorderEntry tbPwd_Android;
        Button btLogin;

        string _Authentication_String;
        /// <summary>
        /// Scheme name that SetAuthentication puts in front of the encoded credential in the
        /// Authorization header.
        /// </summary>
        string _Authentication_Scheme = "wx";

        public Login()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            cbSaveLoginInfo = new Switch { IsToggled = true };

            // Entry widths are in Globe.Rem units, so the form scales with the screen; the login
            // button below is one Rem wider at 8.
            tbUser = new IconEntry { WidthRequest = 7 * Globe.Rem, Icon = "User_Icon.png" };
            tbPassword = new IconEntry { WidthRequest = 7 * Globe.Rem, Icon = "Pwd_Icon.png", IsPassword = true };

            tbUser_Android = new BorderEntry { WidthRequest = 7 * Globe.Rem };
            tbPwd_Android = new BorderEntry { WidthRequest = 7 * Globe.Rem, IsPassword = true };
            var updatelab = new Label
            {
                Text = "忘记密码",
                FontSize = 0.36 * Globe.Rem,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.End
            };

            var updateTap = new TapGestureRecognizer();
            // Turns the label black for 100 ms as press feedback, restores gray, then pushes the
            // Register page with false; the register link below does the same with true.
            updateTap.Tapped += async (object sender, EventArgs e) => {
                updatelab.TextColor = Color.Black;
                await Task.Delay(100);
                updatelab.TextColor = Color.Gray;
                await Navigation.PushAsync(new Views.Register.Register(false));
            };
            updatelab.GestureRecognizers.Add(updateTap);

            var regist = new Label
            {
                Text = "新用户注册",
                FontSize = 0.36 * Globe.Rem,
                TextColor = StyleKit.BarBackgroundColor,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            var registerTap = new TapGestureRecognizer();
            registerTap.Tapped += async (object sender, EventArgs e) => {
                regist.TextColor = Color.FromHex("4169E1");
                await Task.Delay(100);
                regist.TextColor = StyleKit.BarBackgroundColor;
                await Navigation.PushAsync(new Views.Register.Register(true));
            };
            regist.GestureRecognizers.Add(registerTap);

            btLogin = new Button
            {
                Text = "登  录",
                WidthRequest = 8 * Globe.Rem,
                FontSize = 0.4 * Globe.Rem,
                TextColor = Color.White,
                BackgroundColor = StyleKit.BarBackgroundColor,
                CornerRadius = 23,
                Opacity = 0.8
            };
            btLogin.Clicked += OnLogin;

            var img_user = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    new Image
                    {
                        WidthRequest = 0.8 * Globe.Rem,
                        Source = StyleKit.Icons.UserIcon
                    }
                }
            };
            var img_pwd = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    new Image
                    {
                        WidthRequest = 0.8 * Globe.Rem,
                        Source = StyleKit.Icons.PwdIcon
                    }
                }
            };

            // Only the current platform's entry pair is placed in the layout. On any other
            // platform the rows hold just the icons, yet OnLogin still reads the Android pair
            // there.
            if (Device.RuntimePlatform == Device.iOS)
            {
                img_user.Children.Add(tbUser); img_pwd.Children.Add(tbPassword);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                img_user.Children.Add(tbUser_Android); img_pwd.Children.Add(tbPwd_Android);
            }

            var img = new Image { Source = "bg_and_logo.png" };
            // On iOS the banner stretches (Fill) only when width is 414 or height is 812. On
            // Android it fills and crops (AspectFill) when width is above 400. Otherwise the image
            // keeps its default aspect.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Globe.ScreenWidth == 414 || Globe.ScreenHeight == 812)
                    img.Aspect = Aspect.Fill;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                if (Globe.ScreenWidth > 400)
                    img.Aspect = Aspect.AspectFill;
            }

            var bot = new StackLayout
            {
                Margin = new Thickness(Globe.Rem, 0, Globe.Rem, 0.5 * Globe.Rem),
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    img_user,
                    img_pwd,
                    new StackLayout
                    {
                        WidthRequest = 8 * Globe.Rem,
                        Children =
                        {
                            updatelab
                        }
                    },
                    new StackLayout
                    {
                        Margin = new Thickness(0,10,0,0),
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            btLogin
                        }
                    },
                    regist
                }
            };

            // The page is a single vertical stack with the banner image above the form.
            this.Content = new StackLayout {
                Children =
                {
                    img,
                    bot
                }
            };

        }

        #region 登录

        /// <summary>
        /// 设置 请求中的认证信息
        /// </summary>
        /// <param name="client"> </param>
        /// <param name="str"> </param>
        public void SetAuthentication(HttpClient client, string str)
        {
            // Null, empty or whitespace input leaves any existing Authorization header untouched.
            // For "ab", the UTF-8 bytes are Base64-encoded to "YWI=", so the header becomes "wx
            // YWI=".
            if (!string.IsNullOrWhiteSpace(str))
            {
                string param = Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(_Authentication_Scheme, param);
            }
        }

        /// <summary>
        /// 从Properties中读取用户信息，从安全存储中读取密码
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Globe.IsMainPage stays true only while this page is shown; OnDisappearing sets it
            // back to false.
            Globe.IsMainPage = true;
            // The indexer is read only after ContainsKey succeeds. The value is cast to string
            // because OnLogin stores entry text under this key. Both entries get the name,
            // whichever pair is on screen.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(Globe.LoginUserKey))
            {
                tbUser.Text = (string)Xamarin.Forms.Application.Current.Properties[Globe.LoginUserKey];
                tbUser_Android.Text = (string)Xamarin.Forms.Application.Current.Properties[Globe.LoginUserKey];
            }
            // Blocks until secure storage answers. Null means no password was saved, so both
            // password entries keep their current text.
            var password = Xamarin.Essentials.SecureStorage.GetAsync(Globe.LoginPasswordKey).Result;
            if (password != null)
            {
                tbPassword.Text = password;
                tbPwd_Android.Text = password;
            }
        }

        /// <summary>
        /// 消失时将登陆登陆变量还原
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Globe.IsMainPage = false;
        }
        #endregion


        #region 事件

        /// <summary>
        /// 登陆事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLogin(object sender, EventArgs e)
        {
            try
            {
                // A non-iOS platform reads the Android entries. If the API call throws, nothing
                // below runs, so nothing is stored and the page stays.
                var userInfo = ApiClient.Instance.Login(Device.RuntimePlatform == Device.iOS ? tbUser.Text : tbUser_Android.Text, Device.RuntimePlatform == Device.iOS ? tbPassword.Text : tbPwd_Android.Text);
                // Other pages can read the logged-in user from these Globe statics.
                Globe.UserID = userInfo.id;
                Globe.UserName = userInfo.name;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    //将信息存至Properties
                    Xamarin.Forms.Application.Current.Properties[Globe.LoginUserKey] = tbUser.Text;
                    // The password goes to secure storage, where OnAppearing reads it on the next
                    // visit; only the user name stays in Properties.
                    Xamarin.Essentials.SecureStorage.SetAsync(Globe.LoginPasswordKey, tbPassword.Text);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    //将信息存至Properties
                    Xamarin.Forms.Application.Current.Properties[Globe.LoginUserKey] = tbUser_Android.Text;
                    Xamarin.Essentials.SecureStorage.SetAsync(Globe.LoginPasswordKey, tbPwd_Android.Text);
                }
                //密码只存在安全存储里，不再明文留在 Properties 中
                Xamarin.Forms.Application.Current.Properties.Remove(Globe.LoginPasswordKey);
                // Replacing MainPage removes this login page from the root, so Back cannot return
                // to it after a successful sign-in.
                Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Main()) { BarBackgroundColor=StyleKit.BarBackgroundColor};
            }
            catch (Exception ee)
            {
                // The alert text joins a fixed prefix with the exception message after
                // Globe.MessageFormat. The raw message is logged with the "Login/OnLogin" location
                // tag.
                DisplayAlert("出错啦", "登陆失败," + Globe.MessageFormat(ee.Message), "确定");
                Globe.LogDebugError("登录：登录失败" + ee.Message, "Login/OnLogin");
            }
        }

        /// <summary>
        /// 判断当前登录者是否是web端的vip
        /// ，如果是的话，将不允许登陆
        /// </summary>
        /// <returns></returns>
        public static bool CanLogin()
        {
            try
            {
                // Returns false only when the Channel reported by EditionService.GetVipStateByApp
                // equals 4; any other value returns true.
                var vipStateViewModel = EditionService.GetVipStateByApp();
                if (vipStateViewModel.Channel == 4)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and treated as allowed, so login is not blocked when
                // the edition state cannot be read.
                Globe.LogDebugError("登录判断：登录后获取当前人是否是web用户失败" + ex.Message, "Login/CanLogin");
                return true;
            }
        }

        #endregion

        #region vip判断

        public class Tags
        {
            public string Name;
        }

        #endregion
    }
}
