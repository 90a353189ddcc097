/*
 * Shows a caller-supplied StackLayout and can lay a hidden advanced-query popup for waybills over
 * it. The popup has a waybill number entry, a creation date range, a state picker and a query
 * button. The popup lives in lyout, which holds a half-transparent black backdrop and a framed
 * panel. relativeLayout stacks the wrapped content and lyout at the top-left corner. The view
 * starts out showing only the wrapped content, and tapping the backdrop or the close icon restores
 * that state with lyout hidden. The layouts, date range, number entry, search icon and activity
 * indicator are static, so each new instance replaces the ones other code reads.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class StockInT_DialogView : ContentView
	{
        /// <summary>
        /// Static: each constructor call replaces it, so readers get the popup of the last instance
        /// built.
        /// </summary>
        public static RelativeLayout lyout;
        public static RelativeLayout relativeLayout;//接Content的相对布局

        Button btnOK;//查询
        DatePicker startDate;//开始时间
        DatePicker endDate;//结束时间
        Picker pkState;//运单状态
        int state;//运单状态

        /// <summary>
        /// Day of the month at construction, used below to step back to the 1st.
        /// </summary>
        int now;//当前日期
        public static DateTime _startDate;
        public static DateTime _endDate;
        public static Entry etTaskNo;//运单号
        public static Image imgSearch;//搜索图标

        public static ActivityIndicator _activityIndicator;//正在请求数据...

        public StockInT_DialogView(StackLayout cellwap)
		{
            now = DateTime.Now.Day;
            // Steps back now-1 days to the first day of the current month, keeping the time of
            // day; on the 17th, now is 17 and AddDays(-16) lands on the 1st.
            _startDate = DateTime.Now.AddDays(-(now - 1));
            _endDate = DateTime.Now;
            etTaskNo = new Entry();
            Image imgClose = new Image
            {
                Source = "close.png"
            };
            imgClose.WidthRequest = 12;
            imgClose.HeightRequest = 12;

            imgSearch = new Image
            {
                Source = "search.png"
            };
            imgSearch.WidthRequest = 12;
            imgSearch.HeightRequest = 12;
           
            btnOK = new Button
            {
                Text = "查询",
                BackgroundColor = Color.Red,
                TextColor = Color.White,
                WidthRequest = Normal.Globe.ScreenWidth / 3,
                BorderRadius = 5,
                Opacity = 0.8
            };

            // Full-screen backdrop at half opacity that dims whatever is under the popup; tapping
            // it closes the popup.
            StackLayout tbg = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                WidthRequest = Normal.Globe.ScreenWidth,
                HeightRequest = Normal.Globe.ScreenHeight
            };

            // Opens on the same first-of-month date as _startDate, computed the same way.
            startDate = new DatePicker { WidthRequest=CYRAFEN.Normal.Globe.ScreenWidth/3,Date=DateTime.Now.AddDays(-(now - 1))};
            
            endDate = new DatePicker { WidthRequest=CYRAFEN.Normal.Globe.ScreenWidth/3};
            
            pkState = new Picker { Title = "请选择运单状态" };
            //加载运单类型
            var Arr = new List<string>();
            // Arr is created empty just above, so the picker's items come only from the blank
            // entry added next.
            foreach (var item in Arr)
                pkState.Items.Add(item);
            pkState.Items.Add("");//加空行菜单上移动的bug
            

            StackLayout btnbox = new StackLayout
            {
                BackgroundColor = Color.White,
                WidthRequest = Normal.Globe.ScreenWidth - 20,
                Children = {
                    new StackLayout{
                        // Header row: the title is sized to screen width minus 44 so the 12-wide
                        // close icon still fits to its right.
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start,
                        Padding= new Thickness(2,2,2,0),
                        Children ={
                            new Label{Text="高级查询",FontSize=0.6*Normal.Globe.Rem,WidthRequest=CYRAFEN.Normal.Globe.ScreenWidth-44,TextColor=Color.Black,Style=Device.Styles.TitleStyle, },
                            imgClose
                        }
                    },
                    new BoxView(){BackgroundColor=Color.Silver,HeightRequest=1},
                    new StackLayout{
                        Padding= new Thickness(8,0,8,0),
                        Children = {
                            new Label{ Text="运单号",FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Black},
                            etTaskNo,
                            new Label{ Text="创建时间：",FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Black},
                            new StackLayout
                            {
                                Orientation=StackOrientation.Horizontal,
                                HorizontalOptions=LayoutOptions.Start,
                                Children =
                                {
                                    startDate,//开始时间
                                    new Label{ Text="~",FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Black},
                                    endDate//endDate,结束时间
                                }
                            },
                            new Label{ Text="运单状态",FontSize=0.4*Normal.Globe.Rem,TextColor=Color.Black},
                            pkState,
                        }
                    },
                    btnOK//查询按钮
                }
            };
            var cellboxSlide = new Frame
            {
                Content = btnbox,
                HasShadow = true,
                OutlineColor = Color.Silver,
                CornerRadius = 5,
                Padding = new Thickness(1, 1, 1, 1),
                Margin = new Thickness(10,0,0,10)
            };
            // The backdrop gets only an x constraint of 0, so it starts at the left edge at its
            // requested full-screen size.
            lyout = new RelativeLayout
            {
                IsVisible = false,//自定义弹出框不显示
                Children ={
                        {tbg,
                            Constraint.RelativeToParent(parent => {
                                return 0;
                            })
                        },
                        {
                        cellboxSlide,
                            Constraint.RelativeToParent(parent => {
                                // Width divided by itself gives 1 for any non-zero width, so the
                                // panel's x is 1 and its left margin of 10 sets the visible inset.
                                return parent.Width / parent.Width;
                            }),
                            Constraint.RelativeToParent(parent => {
                                // The panel's top is a tenth of the parent height, e.g. 60 on a
                                // 600-high parent.
                                return parent.Height / 10;
                            })
                        }
                    }
            };
            // Created already spinning and kept in a static field, so wherever it is placed it
            // shows as busy until IsRunning is turned off.
            _activityIndicator = new ActivityIndicator
            {
                Color = Color.Red,//指示器颜色
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsRunning = true
            };

            // Both children are pinned at x 0 and lyout is added last, so when visible the popup
            // draws over the wrapped content.
            relativeLayout = new RelativeLayout
            {
                WidthRequest = CYRAFEN.Normal.Globe.ScreenWidth,
                Children = {
                      {cellwap,//接上面的CONTENT
                            Constraint.RelativeToParent(parent => {
                                return 0;
                            })
                        },
                     {lyout,//绝对布局，弹出输入框
                            Constraint.RelativeToParent(parent => {
                                return 0;
                            })
                        }
                    }
            };
            base.Content = cellwap;//默认含有scrollView 的StackLayout

            #region 事件
            TapGestureRecognizer clickTapGesture2 = new TapGestureRecognizer();
            // Both close taps do the same two steps, so the popup ends up hidden and the wrapped
            // content shown whichever way it is dismissed.
            clickTapGesture2.Tapped += (s, e) =>
            {
                this.Content = cellwap;
                
                lyout.IsVisible = false;

            };
            tbg.GestureRecognizers.Add(clickTapGesture2);
            TapGestureRecognizer clickTapGesture3 = new TapGestureRecognizer();
            clickTapGesture3.Tapped += (s, e) =>
            {
                this.Content = cellwap;
                
                lyout.IsVisible = false;

            };
            imgClose.GestureRecognizers.Add(clickTapGesture3);



            #endregion
        }
	}
}
