/*
 * Builds a page that either registers a new account or changes a password, depending on the
 * constructor flag, from a phone number, an SMS code and a password typed twice. Tapping the
 * rounded code frame calls GetCodeMethod, which checks the phone field, asks UserService for a
 * code for the current mode, and then runs CountDown to lock the frame for sixty one-second ticks.
 * The confirm button runs CommitRegister, which validates the fields in a fixed order, calls the
 * register or modify-password service and pops the page on success. On iOS the page hides the
 * system bar and draws its own bar with a back tap, while on Android it relies on the page Title.
 */
using System;
using System.Threading.Tasks;
using ZALNOVEX.Trans.Trans_Layout;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;

namespace CYRAFEN.Views.Register
{
    public class Register : ContentPage
    {
        /// <summary>
        /// The four entries are read by CommitRegister and GetCodeMethod, and phone may also be
        /// prefilled by OnAppearing.
        /// </summary>
        public Layout_StyleNoneEntry phone, code, pwd, rpwd;
        public Button btnCode;
        public Frame codeFrm;
        public Label codeLab;
        /// <summary>
        /// Set by GetCodeMethod from the value returned by the service's code request.
        /// </summary>
        public string Code;
        /// <summary>
        /// The mode flag decides the title, which service calls run, the success and failure texts,
        /// and whether OnAppearing prefills the phone.
        /// </summary>
        public bool _isNew;

        public Register(bool IsNew)
        {
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            _isNew = IsNew;
            if (IsNew == true)
            {
                Title = "注册";
            }
            else
            {
                Title = "修改密码";
            }
            // This overrides the background set above, so the page itself is white while the grids
            // and stacks below still paint the table background colour.
            BackgroundColor = Color.White;

            var singleClick = new Layout_BackBarButton();
            var codeButton = new Button()
            {
                Text = "获取验证码",
                TextColor = StyleKit.BarBackgroundColor,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
            };
            codeButton.Clicked += (sender, e) =>
            {
                GetCodeMethod();
            };
            codeLab = new Label()
            {
                Text = "获取验证码",
                TextColor = StyleKit.BarBackgroundColor,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center

            };
            // The code control sits at the end of the phone cell; CountDown disables it and swaps
            // its colours while the countdown runs.
            codeFrm = new Frame()
            {
                Content = new StackLayout()
                {
                    Children = { codeLab },
                    VerticalOptions = LayoutOptions.Center
                },
                HasShadow = false,
                CornerRadius = 20,
                HeightRequest = 20,
                WidthRequest = 120,
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.White,
            };


            phone = new Layout_StyleNoneEntry
            {
                Keyboard = Keyboard.Numeric
            };
            // The phone cell receives codeFrm as its extra trailing element, so the code control
            // sits on the same row as the number.
            var phoneCell = new Layout_CustomizeButtonCell("手 机 号:", phone, true, codeFrm);
            code = new Layout_StyleNoneEntry
            {
                Keyboard = Keyboard.Numeric
            };
            var codeCell = new Layout_CustomizeOtherCell("验 证 码:", code, true);
            pwd = new Layout_StyleNoneEntry
            {
                IsPassword = true
            };
            var pwdCell = new Layout_CustomizeOtherCell("密      码:", pwd, true);
            rpwd = new Layout_StyleNoneEntry
            {
                IsPassword = true
            };
            var rpwdCell = new Layout_CustomizeOtherCell("确认密码:", rpwd, true);
            // A single column as wide as the screen, with one auto-height row per cell; rows 0 to
            // 3 are filled below.
            var content = new Grid()
            {
                Padding = 0,
                BackgroundColor = StyleKit.TableViewBackgroundColor,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
            };

            content.Children.Add(phoneCell, 0, 0);
            content.Children.Add(codeCell, 0, 1);
            content.Children.Add(pwdCell, 0, 2);
            content.Children.Add(rpwdCell, 0, 3);

            var img = new Image()
            {
                Source = StyleKit.LargeIcons.RegisterIcon,
                HeightRequest = 80,
                WidthRequest = 80,
                Margin = new Thickness(0, 30, 0, 0)
            };

            // The shadow is shown for 100 ms as tap feedback before the code request starts.
            var TapCode = new TapGestureRecognizer();
            TapCode.Tapped += async (sender, e) =>
            {
                codeFrm.HasShadow = true;
                await Task.Delay(100);
                codeFrm.HasShadow = false;
                GetCodeMethod();
            };
            codeFrm.GestureRecognizers.Add(TapCode);


            var RegisterBtn = new Layout_BottomButton("确 认");
            RegisterBtn.Clicked += CommitRegister;

            var registerLayout = new ContentView() { Content = content };

            // The custom back control pops this page and then sets the back-button title on it.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this, "返回");
            };
            singleClick.GestureRecognizers.Add(tap);

            // On iOS the system navigation bar is hidden and a two-row grid stacks the custom bar,
            // which shows this.Title, above the form.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // When ScreenHeight equals 812, the button is narrowed by 10 and gets 5 on each
                // side and 20 at the bottom as margins, plus rounded corners.
                if (Globe.ScreenHeight == 812)
                {
                    RegisterBtn.WidthRequest = Globe.ScreenWidth - 10;
                    RegisterBtn.Margin = new Thickness(5, 0, 5, 20);
                    RegisterBtn.CornerRadius = 22;
                }
                NavigationPage.SetHasNavigationBar(this, false);
                var barContent = new Grid()
                {
                    Padding = 0,
                   
                    Margin = 0,
                    RowSpacing = 1,
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto}
                    },
                    ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
                };
#pragma warning disable CS0618
                barContent.BackgroundColor = StyleKit.TableViewBackgroundColor;
#pragma warning restore CS0618
                barContent.Children.Add(new Layout_ComplexNavigationBar(singleClick, this.Title, new StackLayout()), 0, 0);
                barContent.Children.Add(registerLayout, 0, 1);

                var finalStack = new StackLayout();
#pragma warning disable CS0618
                finalStack.BackgroundColor = StyleKit.TableViewBackgroundColor;
#pragma warning restore CS0618
                finalStack.Children.Add(barContent);
                // This empty expanding view takes up the leftover height, which pushes RegisterBtn
                // to the bottom of the stack.
                finalStack.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                finalStack.Children.Add(RegisterBtn);
                Content = finalStack;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the form requests the full screen height and expands, so the button
                // follows below it.
                registerLayout.HeightRequest = Globe.ScreenHeight;
                registerLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                var finalStack = new StackLayout();
#pragma warning disable CS0618
                finalStack.BackgroundColor = StyleKit.TableViewBackgroundColor;
#pragma warning restore CS0618
                finalStack.Children.Add(registerLayout);
                finalStack.Children.Add(RegisterBtn);
                Content = finalStack;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only in password-change mode is the phone filled from Application.Current.Properties
            // under LoginUserKey, when that key exists; the stored value is cast to string. This
            // runs on every appearance, so it replaces whatever is in the field at that time.
            if (_isNew == false)
            {
                if (Application.Current.Properties.ContainsKey(Globe.LoginUserKey))
                {
                    phone.Text = (string)Application.Current.Properties[Globe.LoginUserKey];
                }
            }
        }

        /// <summary>
        /// 确认注册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommitRegister(object sender, EventArgs e)
        {
            // The checks run in order and the first failure shows its alert and returns, so only
            // one message appears per tap. Whitespace-only input counts as empty.
            if (String.IsNullOrWhiteSpace(phone.Text))
            {

                DisplayAlert("提示", "请填写手机号码", "确定");
                return;
            }
            if (String.IsNullOrWhiteSpace(code.Text))
            {
                DisplayAlert("提示", "请填写验证码", "确定");
                return;
            }
            if (String.IsNullOrWhiteSpace(pwd.Text))
            {
                DisplayAlert("提示", "请填密码", "确定");
                return;
            }
            if (String.IsNullOrWhiteSpace(rpwd.Text))
            {
                DisplayAlert("提示", "请确认密码", "确定");
                return;
            }
            // The comparison is exact, with no trimming, so "abc" and "abc " fail here even though
            // both pass the blank checks.
            if (pwd.Text != rpwd.Text)
            {
                DisplayAlert("提示", "两次密码输入不一致", "确定");
                return;
            }
            try
            {
                // Only the code is trimmed before sending, while the phone and password go as
                // typed. Register also passes a fixed 5 as its last argument.
                if (_isNew)
                {
                    UserService.Register(phone.Text, pwd.Text, code.Text.Trim(), 5);
                    DisplayAlert("提示", "注册成功", "确定");
                }
                else
                {
                    UserService.ModifyPassword(phone.Text, code.Text.Trim(), pwd.Text);
                    DisplayAlert("提示", "修改密码成功", "确定");
                }

                // This is reached only when the service call returns without throwing, so any
                // failure keeps the user on the page.
                Navigation.PopAsync();
            }
            catch (Exception e1)
            {
                // The prefix matches the mode. The alert shows the formatted message, the debug
                // log records the raw message in brackets tagged with this location, and the raw
                // message is then passed to Globe.Login.
                var txt = "";
                if (_isNew)
                {
                    txt = "注册失败";
                }
                else
                {
                    txt = "修改密码失败";
                }
                DisplayAlert("出错啦", txt + Globe.MessageFormat(e1.Message), "确定");
                Globe.LogDebugError(txt + "【" + e1.Message + "】", "Register/CommitRegister");
                Globe.Login(e1.Message);
            }
        }

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        public async Task GetCodeMethod()
        {
            // Only the phone is required here; a blank phone shows an alert without calling any
            // service.
            if (String.IsNullOrWhiteSpace(phone.Text))
            {
                await DisplayAlert("提示", "请填写手机号码", "确定");
                return;
            }
            try
            {
                // The code request matches the mode. CountDown starts only after the request
                // returns, so a thrown error skips it and leaves the control enabled.
                if (_isNew)
                {
                    Code = UserService.RegisterPhoneVcode(phone.Text);
                }
                else
                {
                    Code = UserService.ModifyPasswordPhoneVcode(phone.Text);
                }
                await CountDown();
            }
            catch (Exception ex)
            {
                await DisplayAlert("出错啦", "获取验证码失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("获取验证码失败:【" + ex.Message + "】", "Register/GetCodeMethod");
                Globe.Login(ex.Message);
            }
        }

        public async Task CountDown()
        {
            // The frame is disabled and greyed with white text for the whole countdown.
            codeFrm.IsEnabled = false;

            codeFrm.BackgroundColor = Color.Gray;
            codeLab.TextColor = Color.White;

            // The label goes from "59S" down to "0S", and each value holds for one second, so the
            // lock lasts about sixty seconds.
            for (int i = 59; i >= 0; i--)
            {
                codeLab.Text = i.ToString() + "S";
                
                await Task.Delay(1000);
            }
            // This restores the label text and the colours set in the constructor and enables the
            // frame again.
            codeLab.Text = "获取验证码";
            codeFrm.IsEnabled = true;
            codeLab.TextColor = StyleKit.BarBackgroundColor;
            codeFrm.BackgroundColor = Color.White;
        }
    }
}
