/*
 * Lets the user pick a region in four cascading levels, each with its own picker. OnAppearing
 * fills the first picker with GetRegion("ROOT"). Each selection loads the children of the chosen
 * name into the next picker, resets that picker, stores the name in a public field and rebuilds
 * Globe.Region from the names chosen so far. GetRegion turns RegionService.GetRegionByParentName
 * results into a list of names and returns null after an alert and a log entry when the lookup
 * throws.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using CYRAFEN;
using CYRAFEN.Normal;

using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class CustomerRegion : ContentPage
    {





        #region  页面控件
        public Xamarin.Forms.Picker pkSHENG;//省picker


        public Xamarin.Forms.Picker pkSHI;


        public Xamarin.Forms.Picker pkQU;

        public Xamarin.Forms.Picker pkJIEDAO;


        /// <summary>
        /// Names chosen at each level, read back when Globe.Region is rebuilt; a level's field is
        /// set to an empty string when its picker loses its selection.
        /// </summary>
        public string sheng;
        public string shi;
        public string qu;
        public string jiedao;

    

        #endregion

        public CustomerRegion()
        {
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            var BackBarButton = new Layout_BackBarButton();//返回按钮 

            this.pkSHENG = new Picker()
            {
                WidthRequest = 200
            };

            this.pkSHI = new Picker()
            {
                WidthRequest = 200,
            };

            this.pkQU = new Picker()
            {
                WidthRequest = 200,

            };

            this.pkJIEDAO = new Picker()
            {
                WidthRequest = 200,

            };

            


            #region 联动选择事件
            pkSHENG.SelectedIndexChanged += (sender, e) =>
            {
                // A cleared top-level picker returns without touching the lower levels or
                // Globe.Region.
                if (pkSHENG.SelectedIndex == -1)
                {
                    return;
                }
                Globe.Region = "";
                this.sheng = this.pkSHENG.Items[this.pkSHENG.SelectedIndex];

                // Loads the chosen province's children into the next picker. If the reset below
                // changes pkSHI's selection, its -1 branch clears shi and empties pkQU, and the
                // change passes on down the chain.
                this.pkSHI.ItemsSource = this.GetRegion(this.sheng);
                this.pkSHI.SelectedIndex = -1;
                // Globe.Region is cleared before the lookup and rebuilt after it. Names are joined
                // with no separator, with one trailing slash; picking A and then B gives "A/" and
                // then "AB/".
                Globe.Region = sheng + "/";

            };



            pkSHI.SelectedIndexChanged += (sender, e) =>
            {
                // Losing the city selection clears shi and empties the district picker, which in
                // turn can clear the street level.
                if (pkSHI.SelectedIndex == -1)
                {
                    this.shi = "";
                    this.pkQU.ItemsSource = null;
                    return;
                }
                Globe.Region = "";
                this.shi = this.pkSHI.Items[this.pkSHI.SelectedIndex];

                this.pkQU.ItemsSource = this.GetRegion(this.shi);
                this.pkQU.SelectedIndex = -1;
                Globe.Region = sheng + shi + "/";

            };

            pkQU.SelectedIndexChanged += (sender, e) =>
            {
                if (pkQU.SelectedIndex == -1)
                {
                    this.qu = "";
                    this.pkJIEDAO.ItemsSource = null;
                    return;
                }
                Globe.Region = "";
                this.qu = this.pkQU.Items[this.pkQU.SelectedIndex];
                this.pkJIEDAO.ItemsSource = this.GetRegion(this.qu);
                this.pkJIEDAO.SelectedIndex = -1;
                // Builds the three-level path; for A, B and C this gives "ABC/".
                Globe.Region = sheng + shi + qu + "/";

            };

            pkJIEDAO.SelectedIndexChanged += (sender, e) =>
            {
                if (pkJIEDAO.SelectedIndex == -1)
                {
                    this.jiedao = "";
                    return;
                }

                Globe.Region = "";
                this.jiedao = this.pkJIEDAO.Items[this.pkJIEDAO.SelectedIndex];
                // The last level loads nothing further and only completes the path, for example
                // "ABCD/".
                Globe.Region = sheng + shi + qu + jiedao + "/";

            };
            #endregion

            var layout = new StackLayout
            {
                Children = {
                   new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new StackLayout{WidthRequest=60, VerticalOptions=LayoutOptions.Center, Children={new Label{ Text="省", HorizontalOptions=LayoutOptions.End}}},
                            pkSHENG
                        }
                    },
                   new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new StackLayout{WidthRequest=60, VerticalOptions=LayoutOptions.Center, Children={new Label{ Text="市", HorizontalOptions=LayoutOptions.End}}},
                            pkSHI,
                        }
                    },
                    new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new StackLayout{WidthRequest=60, VerticalOptions=LayoutOptions.Center, Children={new Label{ Text="区", HorizontalOptions=LayoutOptions.End}}},
                            pkQU
                        }
                    },
                    new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                            Children={
                            new StackLayout{WidthRequest=60, VerticalOptions=LayoutOptions.Center, Children={new Label{ Text="街道", HorizontalOptions=LayoutOptions.End}}},
                            pkJIEDAO
                        }
                    },
              },
            };

            var tgrBack = new TapGestureRecognizer();
            tgrBack.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();


            };

            BackBarButton.GestureRecognizers.Add(tgrBack);

            // iOS hides the native bar and shows a custom one with the back button and an empty
            // right-hand area; Android uses the native title and back navigation, so tgrBack is
            // only reachable on iOS.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                var mainLayout = new StackLayout();
                mainLayout.Children.Add(new Layout_ComplexNavigationBar(BackBarButton, "区域选择", new StackLayout { }));

                mainLayout.Children.Add(layout);
                Content = mainLayout;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "区域选择";
                var mainLayout = new StackLayout();


                mainLayout.Children.Add(layout);
                Content = mainLayout;
            }
        }

        #region 方法   
        protected override void OnAppearing()
        {

            base.OnAppearing();
            // Reloads the top level each time the page appears, replacing the first picker's
            // items; on a lookup error GetRegion returns null, so the picker ends up with no
            // items.
            this.pkSHENG.ItemsSource = this.GetRegion("ROOT");
        }





        #region 获取区域列表项方法
        /// <param name="parent">上级区域名称</param>
        public List<string> GetRegion(string parent)
        {
            try
            {

                List<string> region = new List<string>();
                // Each returned item contributes only its Name, in the order the service returns
                // them.
                var list = RegionService.GetRegionByParentName(parent);
                foreach (var item in list)
                {
                    region.Add(item.Name);
                }
                return region;

            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "查询区域出错【" + ex.Message + "】", "确定");
                Globe.LogDebugError("选择区域：查询区域出错【" + ex.Message + "】", "CustomerRegion/GetRegion");
                // After the alert and the log entry, the error message is passed to Globe.Login,
                // and the caller receives null instead of a list.
                Globe.Login(ex.Message);
                return null;
            }


        }


        #endregion


        #endregion
    }
}
