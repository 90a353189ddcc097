/*
 * Shows and edits one warehouse record. The constructor builds the name, region and address fields
 * and a read-only disabled switch. OnAppearing fills these from the passed item on first show,
 * takes the region from Globe.Region after the region picker returns, and calls GetEntity to
 * reload the stored entity by ID each time. Changes are written back either by the confirm button
 * (SaveCustomer) or, in second mode, automatically in OnDisappearing when the name is new. Both
 * save paths copy the same four fields into entity and publish the name to static fields of the
 * stock-in pages.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using System.Linq;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Trans.Trans_Views;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;

namespace CYRAFEN.Views.Warehouse
{
    /// <summary>
    /// 仓库详情
    /// </summary>
    public class WarehouseDetails : ContentPage
    {
        /// <summary>
        /// Stored record fetched by GetEntity on every appearance. Both save paths overwrite its
        /// name, region, address and disabled flag before saving, so it must be loaded before
        /// either of them runs.
        /// </summary>
        public Data.Warehouse entity;
        public Layout_StyleNoneEntry warehousename, region, address;                      //仓库名称，仓库区域，仓库地址 输入框
        public Xamarin.Forms.Switch switchs;                                                            // 是否禁用开关
        public Label lbtag, regionLab;
        /// <summary>
        /// Counts OnAppearing calls. Only the first call copies _data into the controls, so later
        /// appearances keep what the user typed.
        /// </summary>
        public int index;
        public WarehouseService_Warehouse _data;
        /// <summary>
        /// When true, the confirm button is left out and OnDisappearing saves instead.
        /// </summary>
        public bool _isSrcond;
        bool _regionPicking;                                                            //正在选择区域（页面被区域选择页盖住）

        public WarehouseDetails(WarehouseService_Warehouse data,bool isSecond)
        {
            _isSrcond = isSecond;
            // Clears the shared region before the first OnAppearing, so that call does not replace
            // _data.Region with a region left over from an earlier page.
            Globe.Region = "";
            _data = data;
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            //导航条
            var backBarButton = new Layout_BackBarButton();
            //仓库名称 输入框
            warehousename = new Layout_StyleNoneEntry();                   //仓库名称 输入框
            var layoutWarehouse_name = new Layout_CustomizeCell("仓库名称:", warehousename, true);

            //仓库区域 选择框
            regionLab = new Label
            {
                Margin = new Thickness(20,0,0,0),
                FontSize=0.4*Globe.Rem,
                FontFamily= Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions=LayoutOptions.Center
            };

            region = new Layout_StyleNoneEntry();
            region.IsEnabled = false;
            var warehouse_regionLabel = "所在区域:";
            var showRegion = new StackLayout
            {
                HeightRequest = 46,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    regionLab,
                }
            };
            var layoutRegion= new Layout_CustomizeCell(warehouse_regionLabel,showRegion,false);

            //仓库地址 输入框
            address = new Layout_StyleNoneEntry();                         //仓库地址
            var layoutAddress= new Layout_CustomizeCell("所在地址:", address, false);

            // 仓库禁用 开关
            switchs = new Xamarin.Forms.Switch();                                    // 仓库禁用开关
            var layoutDisable= new Layout_CustomizeSwitchCell("是否禁用:", switchs, false);
            // Disabling the cell keeps the switch read-only, so both saves write back the disabled
            // value loaded from _data.
            layoutDisable.IsEnabled = false;
            layoutDisable.BackgroundColor = Color.FromHex("f5f5f5");

            // 总布局
            var grid = new Grid()
            {
                Padding = 0,
                Margin =0,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto}
                },
                ColumnDefinitions = {
                     new ColumnDefinition {Width=Globe.ScreenWidth}
                }
            };
            grid.Children.Add(layoutWarehouse_name, 0, 0);
            grid.Children.Add(layoutRegion, 0, 1);
            grid.Children.Add(layoutAddress, 0, 2);
            grid.Children.Add(layoutDisable, 0, 3);

            // 底部确定按钮
            Layout_BottomButton confirmButton = new Layout_BottomButton("确 认");
            confirmButton.Clicked += SaveCustomer;

            TapGestureRecognizer returnTap = new TapGestureRecognizer();                //返回按钮
            TapGestureRecognizer regionTap = new TapGestureRecognizer();                //所在区域
            returnTap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            regionTap.Tapped += (object sender, EventArgs e) =>
            {
                // Set before pushing so that the OnDisappearing fired when the picker page covers
                // this one skips the automatic save. OnAppearing clears it when the page shows
                // again.
                _regionPicking = true;
                Navigation.PushAsync(new CustomerRegion());
            };
            backBarButton.GestureRecognizers.Add(returnTap);
            layoutRegion.GestureRecognizers.Add(regionTap);

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On screens whose height is exactly 812, the button is narrowed by 10, inset 20
                // from the bottom and rounded.
                if (Globe.ScreenHeight == 812)
                {
                    confirmButton.WidthRequest = Globe.ScreenWidth - 10;
                    confirmButton.Margin = new Thickness(5, 0, 5, 20);
                    confirmButton.CornerRadius = 22;
                }
                // iOS hides the system bar and draws its own bar with the back button, whose tap
                // pops the page.
                NavigationPage.SetHasNavigationBar(this, false);
                this.Content = new StackLayout()
                {
                    Children = {
                       new Layout_ComplexNavigationBar(backBarButton,"详情",new StackLayout ()),
                       new ScrollView()
                       {
                            HeightRequest=Globe.ScreenHeight,
                            VerticalOptions=LayoutOptions.CenterAndExpand,
                            Content=grid,
                        },
                    }
                };
                // In second mode no confirm button is added, and saving happens when the page is
                // left.
                if (!isSecond)
                {
                    ((StackLayout)Content).Children.Add(confirmButton);
                }
               /// 安卓小端
            }
            else if(Device.RuntimePlatform == Device.Android)
            {
                Title = "详情";
                this.Content = new StackLayout()
                {
                    Children =
                    {
                        new ScrollView()
                        {
                             HeightRequest=Globe.ScreenHeight,
                             VerticalOptions=LayoutOptions.CenterAndExpand,
                             Content=grid
                        }
                    }
                };
                if (!isSecond)
                {
                    ((StackLayout)Content).Children.Add(confirmButton);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _regionPicking = false;
            index++;
            if(!string.IsNullOrWhiteSpace(Globe.Region))
            {
                // The last character of Globe.Region is dropped, so a 6-character value shows its
                // first 5.
                regionLab.Text = Globe.Region.Substring(0,Globe.Region.Length-1);
            }
            // Runs on the first appearance only. Because the constructor cleared Globe.Region, the
            // region shown at that point is _data.Region.
            if (_data!=null && index==1)
            {
                warehousename.Text = _data.Name;
                regionLab.Text = _data.Region;
                address.Text = _data.Address;
                switchs.IsToggled = _data.Disabled;
            }
            // Refetches on every appearance, so a save always starts from the current stored
            // record plus the fields on screen.
            GetEntity();
        }
        public void GetEntity()
        {
            try
            {
                entity = WarehouseService.GetByID(_data.ID);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("仓库详情：获取仓库实体失败【" + ex.Message + "】", "WarehouseDetails／GetEntity");
                Globe.Login(ex.Message);
            }
        }
        public void SaveCustomer(object sender,EventArgs e)
        {
            // A blank name blocks the save and leaves the page open.
            if(string.IsNullOrWhiteSpace(warehousename.Text))
            {
                DisplayAlert("提示", "请填写仓库名称", "确定");
                return;
            }
            try
            {
                entity.Name = warehousename.Text;
                entity.Region = regionLab.Text;
                entity.Address = address.Text;
                entity.Disabled = switchs.IsToggled;

                CYRAFEN.Service.WarehouseService.Save(entity);
                DisplayAlert("提示", "保存仓库信息成功", "确定");
                // The saved name is written into static fields of the stock-in pages so they pick
                // up this warehouse.
                StockInC._warehousename = warehousename.Text;
                StockInT_TH.warehousename=warehousename.Text;
                // The page is popped only after a save that did not throw. On failure it stays
                // open with the entered values.
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "保存仓库信息出错" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("编辑仓库：保存仓库信息失败【" + ex.Message + "】", "WarehouseDetails/SaveCustomer");
                Globe.Login(ex.Message);
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The automatic save applies only in second mode, and not while the region picker
            // covers the page.
            if (!_isSrcond || _regionPicking)
                return;
            if (string.IsNullOrWhiteSpace(warehousename.Text))
            {
                return;
            }
            try
            {
                var data = PurchaseSIService.GetWarehouse();
                // Nothing is saved when any warehouse from the purchase service already has
                // exactly this name (case-sensitive ==).
                if (data.Where(t => t.Name == warehousename.Text).Any())
                {
                    return;
                }
                entity.Name = warehousename.Text;
                entity.Region = regionLab.Text;
                entity.Address = address.Text;
                entity.Disabled = switchs.IsToggled;

                CYRAFEN.Service.WarehouseService.Save(entity);
                StockInC._warehousename = warehousename.Text;
                StockInT_TH.warehousename = warehousename.Text;
            }
            catch (Exception ex)
            {
                // Errors here are only logged, with no alert, unlike SaveCustomer.
                Globe.LogDebugError("编辑仓库：保存仓库信息失败【" + ex.Message + "】", "WarehouseDetails/OnDisappearing");
            }
        }
    }
}
