/*
 * Shows an order's number, membership length and amount with a single Alipay option, and on
 * confirmation gets a signed payment string from EditionService, hands it to the platform
 * ALiPayService and polls for the outcome. The constructor keeps the order number, months and
 * amount in fields that Pay and GetOrderState read later. Pay clears the shared
 * Globe.ALiPayResponse, shows Globe.loadingPage, then awaits GetOrderState, which checks that
 * string about once a second and asks the server whether the order is paid once an accepted status
 * appears. Errors from either method end in Pay's catch, which shows an alert, removes the loading
 * popup, logs and calls Globe.Login.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using CYRAFEN.Api.Controls;

using CYRAFEN.Normal;
using CYRAFEN.Service.EditionInfo;
using CYRAFEN.Service.EditionOrder;
using CYRAFEN.Trans.Trans_Format.Format_OrderPayInfo;

namespace CYRAFEN.Views
{
    public class OrderPayInfo:ContentPage
    {
        /// <summary>
        /// Order number sent both to the signing request and to the server state query during
        /// polling.
        /// </summary>
        public string _orderNo;
        public int _timeLine;
        public string _free;
        public OrderPayInfo(string OrderNo,int TimeLine,string Free)
        {
            _orderNo = OrderNo;
            _timeLine = TimeLine;
            _free = Free;
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            //设置去除自带导航栏
            NavigationPage.SetHasNavigationBar(this, false);
            Layout_BackBarButton backBarButton = new Layout_BackBarButton();
            OrderPayInfo_OrderInfo orderNo = new OrderPayInfo_OrderInfo("订单编号", OrderNo);
            // Months are appended as text, so for example 12 shows as "12个月会员".
            OrderPayInfo_OrderInfo timeLine = new OrderPayInfo_OrderInfo("套餐", TimeLine+ "个月会员");
            OrderPayInfo_OrderInfo priceInfo = new OrderPayInfo_OrderInfo("金额", Free+"元");

            Grid paymessage = new Grid
            {
                ColumnSpacing = 1,
                RowSpacing = 1,
                Padding = 0,
            };
            // The grid and its single column both take the full screen width, so each info row
            // spans the page.
            paymessage.WidthRequest = Globe.ScreenWidth;

            paymessage.BackgroundColor = Color.FromHex("f5f5f5");
            // Three auto-height rows, one for each of the order number, plan and amount rows added
            // below.
            paymessage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymessage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymessage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymessage.ColumnDefinitions.Add(new ColumnDefinition { Width = Globe.ScreenWidth });
            paymessage.Children.Add(orderNo, 0, 0);                                  //0行0列
            paymessage.Children.Add(timeLine, 0, 1);                          //1行0列
            paymessage.Children.Add(priceInfo, 0,2);

            StackLayout payType = new StackLayout()
            {
                Padding = new Thickness(20, 10, 10, 10)
            };
            payType.BackgroundColor = Color.White;
            payType.Orientation = StackOrientation.Horizontal;
            payType.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                        {
                            new Image()
                            {
                                HeightRequest=50,
                                WidthRequest=50,
                                Source=StyleKit.LargeIcons.ALLogo,
                            },
                            new StackLayout()
                            {
                                Margin=new Thickness(20, 0, 0, 0),
                                Children=
                                {
                                    new StackLayout()
                                    {
                                        Orientation=StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Label()
                                            {
                                                Text="支付宝",
                                                FontSize=Globe.Rem/2,
                                                HorizontalOptions=LayoutOptions.Start,
                                            },
                                            new Image()
                                            {
                                                Source=StyleKit.LargeIcons.ALTab,
                                                WidthRequest=40,
                                                HeightRequest=17
                                            }
                                        }
                                    },
                                    new Label()
                                    {
                                        Text="数亿用户都在用，安全可托付",
                                        TextColor=Color.Gray,
                                        FontSize=Globe.Rem*3/10,
                                    }
                                }
                            }
                        }
            });



            // Empty label that expands to take the free space, pushing the check image to the
            // right edge of the row.
            payType.Children.Add(new Label() { Text = "", HorizontalOptions = LayoutOptions.CenterAndExpand });
            payType.Children.Add(new Image
            {
                Source = StyleKit.Icons.SelectOK,
                IsVisible = true
            });

            StackLayout PayPanel = payType;

            // The confirm button is the only way to start payment; Pay is attached to its click.
            Layout_BottomButton BottomButton = new Layout_BottomButton("确 认 支 付");
            BottomButton.Clicked += Pay;

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                // Not awaited; the back tap just starts the pop.
                this.Navigation.PopAsync();
            };

            backBarButton.GestureRecognizers.Add(tapGesture);
            #region 搭建页面
            Content = new StackLayout()
            {
                Children = {
                    new Layout_ComplexNavigationBar(backBarButton, "订单详情"
                        ,new StackLayout()
                    )
                    ,
                    new ScrollView()
                    {
                        VerticalOptions=LayoutOptions.CenterAndExpand,
                        HeightRequest=Globe.ScreenHeight,
                        Content=new StackLayout{
                            Children={
                                paymessage,
                                PayPanel
                            }
                        }
                    },
                        BottomButton
                }
            };
            #endregion
        }
        /// <summary>
        /// 充值会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Pay(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so polling sees no response left from an earlier attempt;
                // GetOrderState waits for this string to become non-blank.
                Globe.ALiPayResponse = "";
                await Navigation.PushPopupAsync(Globe.loadingPage);//开始loding

                // A returned string containing "ERROR" is treated as a failure rather than as a
                // payment string.
                string AliAppPaySignString = EditionService.GetAliAppPaySignString(_orderNo, Convert.ToDouble(_free), "充值会员", "忆酷宝一个月会员");

                if (AliAppPaySignString.Contains("ERROR"))
                {
                    // Keeps only the text after the last colon, so "ERROR:abc" becomes the message
                    // ",abc".
                    throw new Exception(","+ AliAppPaySignString.Substring(AliAppPaySignString.LastIndexOf(":") + 1));
                }
                //开始支付
                DependencyService.Get<ALiPayService>().ALiPay_ForAndroid(AliAppPaySignString);
               
                // Awaited so that exceptions thrown during polling reach this catch, which also
                // removes the loading popup on those paths.
                await GetOrderState();
                
                 
            }
            catch (Exception ex)
            {
                await DisplayAlert("出错啦", "会员充值失败," + Globe.MessageFormat(ex.Message), "确定");
                await Navigation.RemovePopupPageAsync(Globe.loadingPage);
                Globe.LogDebugError("Android充值会员失败,【" + ex.Message + "】", "OrderPayInfo/GetOrderState");
                // Runs after every failure, with the raw exception message.
                Globe.Login(ex.Message);
            }

        }

        /// <summary>
        /// 轮训支付状态
        /// </summary>
        /// <returns></returns>
        public async Task GetOrderState()
        {
            try
            {
                // Counter runs 0 to 30 inclusive with a one-second wait each pass, so with no
                // response at all the loop gives up after about 31 seconds.
                for (int n = 0; n <= 30; n++)
                {
                    await Task.Delay(1000);
                    if (!string.IsNullOrWhiteSpace(Globe.ALiPayResponse))
                    {
                        // Only these three statuses lead to a server check; whether payment
                        // succeeded is decided by the order state returned from EditionService,
                        // not by the status text.
                        if (Globe.ALiPayResponse.Contains("resultStatus={9000}") || Globe.ALiPayResponse.Contains("resultStatus={8000}") || Globe.ALiPayResponse.Contains("resultStatus={6004}"))
                        {
                            //==========向服务器获取支付结果
                            n = n + 1;
                            if (EditionService.GetEditionOrderState(_orderNo) == (int)EditionOrderState.Payed)
                            {
                                // Success path removes the loading popup itself, since Pay's catch
                                // runs only on failure.
                                await Navigation.RemovePopupPageAsync(Globe.loadingPage);//结束loding
                                await DisplayAlert("恭喜您", "会员充值成功", "确定");
                                // Stores 10 in Globe.PayState before leaving the page.
                                Globe.PayState = 10;
                                await Navigation.PopAsync();
                                return;
                            }

                            // Fires only if the counter equals exactly 30 here; otherwise the loop
                            // ends through its own condition.
                            if (n == 30)
                            {
                                break;
                            }

                            await Task.Delay(1000);
                        }
                        else if (Globe.ALiPayResponse.Contains("resultStatus={4000}"))
                        {
                            // Statuses 4000, 6001 and 6002 each throw a message that Pay shows to
                            // the user.
                            throw new Exception("支付失败");

                        }
                        else if (Globe.ALiPayResponse.Contains("resultStatus={6001}"))
                        {
                            throw new Exception("用户中途取消");
                        }
                        else if (Globe.ALiPayResponse.Contains("resultStatus={6002}"))
                        {
                            throw new Exception("网络连接出错");
                        }
                        else
                        {
                            // Any status not matched above also throws, so an unknown response
                            // stops polling at once.
                            throw new Exception("其他支付错误，如需查看订单支付状态，请联系客服");
                        }
                    }

                }
                //轮询结束仍未得到支付结果
                await Navigation.RemovePopupPageAsync(Globe.loadingPage);//结束loding
                // Reached when the loop ends without a paid order or any thrown status, including
                // after repeated server checks that never return Payed.
                await DisplayAlert("提示", "支付超时，请稍后查询支付状态", "确定");
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Rewraps every failure with a formatted message; Pay formats the message again
                // before showing it.
                throw new Exception(Globe.MessageFormat(ex.Message));
            }
        }
    }
}
