/*
 * Builds a page for creating or editing a storage bin, with a name entry, a warehouse picker (or a
 * read-only warehouse name in stock-in mode) and a locked "disabled" switch. On appearing it fills
 * the picker from PurchaseSIService, copies the passed bin's name, disabled flag and warehouse
 * selection into the controls, and then loads the bin entity by ID. Saving happens either from the
 * confirm button or, in second mode, automatically when the page disappears. Both save paths copy
 * the name, warehouse ID and disabled flag into the entity, call BinService.Save, and write the
 * name into StockInC._binname and StockInT_TH.binname.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Normal;
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Data;

namespace CYRAFEN.Views.Bin
{
    public class BinAdd : ContentPage
    {
        /// <summary>
        /// Loaded by GetEntity and changed by both save paths; either save path creates a new Bin
        /// when it is still null.
        /// </summary>
        public Data.Bin entity;
        public Layout_StyleNoneEntry binname;
        public Layout_StyleNonePicker warehouse;
        public Switch switchs;
        public BinService_BinList _data;
        /// <summary>
        /// Filled by GetWarehouse in the same order as warehouse.Items, so a picker index maps
        /// directly to a position in this list.
        /// </summary>
        List<PurchaseSIService_Warehouse> warehouseList;
        /// <summary>
        /// When true, the warehouse comes from StockInC._warehousename instead of the picker, and
        /// the picker check in SaveCustomer is skipped.
        /// </summary>
        public bool _isStockIn;
        /// <summary>
        /// When true, the confirm button is not added, and OnDisappearing saves the bin instead.
        /// </summary>
        public bool _isSecond;
        /// <summary>
        /// A null data means a new bin; Title is used as the page or navigation bar title and is
        /// compared with the edit label.
        /// </summary>
        public BinAdd(BinService_BinList data,string Title,bool isStockIn,bool isSecond)
        {
            _isSecond = isSecond;
            _data = data;
            _isStockIn = isStockIn;
            var backLayout = new Layout_BackBarButton();

            BackgroundColor = StyleKit.TableViewBackgroundColor;
            binname = new Layout_StyleNoneEntry();
            var name = new Layout_CustomizeCell("库位名称:", binname, true);
            warehouse = new Layout_StyleNonePicker("请选择");
            Layout_CustomizeCell warh = new Layout_CustomizeCell("选择仓库:", warehouse, true);
            // In edit mode the picker cell is disabled and greyed, so an existing bin's warehouse
            // cannot be changed from here; this only affects the non-stock-in layout.
            if (Title == "编辑")
            {
                warh.IsEnabled = false;
                warh.BackgroundColor = Color.FromHex("f5f5f5");
            }
            // This read-only cell shows the current stock-in warehouse name and is only placed in
            // the grid when isStockIn is true.
            Layout_StyleNoneEntry warehouse1 = new Layout_StyleNoneEntry();
            warehouse1.Text = StockInC._warehousename;
            Layout_CustomizeCell warh1 = new Layout_CustomizeCell("所属仓库:", warehouse1, false);
            warh1.IsEnabled = false;
            warh1.BackgroundColor = CYRAFEN.Normal.StyleKit.BackgroundColor;
            // The switch cell is disabled, so its value only comes from _data in OnAppearing.
            switchs = new Switch();
            var switchCell = new Layout_CustomizeSwitchCell("是否禁用:", switchs, false);
            switchCell.IsEnabled = false;
            switchCell.BackgroundColor = Color.FromHex("f5f5f5");
            Grid grid = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth }}
            };
            grid.Children.Add(name, 0, 0);
            grid.Children.Add(isStockIn ? warh1 : warh, 0, 1);
            grid.Children.Add(switchCell, 0, 2);
            var confirmbutton = new Layout_BottomButton("确 认");
            confirmbutton.Clicked += SaveCustomer;
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };
            backLayout.GestureRecognizers.Add(gestureRecognizer);
            // On iOS the native bar is hidden and a custom bar with a back tap is built; on
            // Android the page Title and the native bar are used instead.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                // When the screen height equals 812, the button is made 10 narrower than the
                // screen, given a bottom margin of 20 and rounded corners.
                if (Globe.ScreenHeight == 812)
                {
                    confirmbutton.WidthRequest = Globe.ScreenWidth - 10;
                    confirmbutton.Margin = new Thickness(5,0,5,20);
                    confirmbutton.CornerRadius = 22;
                }

                NavigationPage.SetHasNavigationBar(this, false);
                Grid gridi = new Grid
                {
                    Padding = 0,
                    Margin = 0,
                    RowSpacing = 1,
                    BackgroundColor = StyleKit.TableViewBackgroundColor,
                    RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto }
                },
                    ColumnDefinitions = { new ColumnDefinition { Width = Globe.ScreenWidth } }
                };
                gridi.Children.Add((new Layout_ComplexNavigationBar(backLayout, Title, new StackLayout())), 0, 0);
                gridi.Children.Add((new ScrollView { Content = grid }), 0, 1);

                StackLayout stackLayout = new StackLayout();
                stackLayout.Children.Add(gridi);
                // This expanding empty view sits between the form and the button and pushes the
                // button toward the bottom.
                stackLayout.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                Content = stackLayout;
                if (!_isSecond)
                {
                    stackLayout.Children.Add(confirmbutton);
                }
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                base.Title = Title;
                StackLayout stackLayout = new StackLayout();
                stackLayout.Children.Add(new ScrollView { HeightRequest = Globe.ScreenHeight, VerticalOptions = LayoutOptions.CenterAndExpand, Content = grid });
                Content = stackLayout;
                if (!_isSecond)
                {
                    stackLayout.Children.Add(confirmbutton);
                }
            }
        }

        /// <summary>
        /// GetWarehouse must run before the matching loop because it fills warehouseList and the
        /// picker items. For example, with warehouses A, B, C and _data.Warehouse "B", warehouseNum
        /// is 2 at the match, so SelectedIndex becomes 1. A later match with the same name
        /// overwrites an earlier one.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetWarehouse();
            #region 修改赋值
            if (_data!=null)
            {
                binname.Text = _data.Name;
                switchs.IsToggled = _data.Disabled;
                int warehouseNum = 0;
                foreach (var warehousei in warehouseList)
                {
                    warehouseNum++;
                    if (warehousei.Name == _data.Warehouse)
                    {
                        warehouse.SelectedIndex = warehouseNum -1;
                    }
                }
            }
            #endregion
            GetEntity();
        }
        /// <summary>
        /// Passes Guid.Empty when there is no bin. On failure it shows an alert, logs, and hands
        /// the message to Globe.Login, and entity keeps its previous value.
        /// </summary>
        public void GetEntity()
        {
            try
            {
                entity = BinService.GetByID(_data == null ? Guid.Empty : _data.ID);
            }
            catch (Exception e)
            {
                DisplayAlert("出错啦", Globe.MessageFormat(e.Message), "确定");
                Globe.LogDebugError("库位管理：获取库位实体失败" + e.Message, "BinAdd/GetEntity");
                Globe.Login(e.Message);
            }

        }
        /// <summary>
        /// Each warehouse name is appended to the picker in list order. A null list leaves the
        /// picker unchanged.
        /// </summary>
        public void GetWarehouse()
        {
            try
            {
                warehouseList = PurchaseSIService.GetWarehouse();
                if (warehouseList != null)
                {
                    foreach (var warehousei in warehouseList)
                    {
                        warehouse.Items.Add(warehousei.Name);
                    }
                }
                
            }
            catch (Exception e)
            {
                DisplayAlert("出错啦", "查询商品仓库信息失败" + e.Message, "确定");
                Globe.Login(e.Message);
            }
        }
        /// <summary>
        /// Requires a non-blank name and, outside stock-in mode, a picked warehouse before anything
        /// is saved.
        /// </summary>
        public void SaveCustomer(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(binname.Text))
            {
                DisplayAlert("提示", "请填写库位名称", "确定");
                return;
            }
            if (_isStockIn == false)
            {
                if (warehouse.SelectedIndex == -1)
                {
                    DisplayAlert("提示", "请选择所属仓库", "确定");
                    return;
                }
            }
            try
            {
                if (entity == null)
                {
                     entity = new Data.Bin();
                }
                    entity.Name = binname.Text;
                if (_isStockIn == false)
                {
                    // The picker only holds names, so the ID is found by matching the selected
                    // name; with duplicate names the last match's ID is used.
                    foreach (PurchaseSIService_Warehouse warehousei in warehouseList)
                    {
                        if(warehousei.Name == warehouse.Items[warehouse.SelectedIndex])
                        {
                            entity.WarehouseID = warehousei.ID;
                        }
                    }
                }
                else
                {
                    // If no warehouse matches StockInC._warehousename, WarehouseID keeps whatever
                    // value the entity already had.
                    if (warehouseList.FirstOrDefault(t=>t.Name==StockInC._warehousename)!=null)
                    {
                        entity.WarehouseID = warehouseList.FirstOrDefault(t => t.Name == StockInC._warehousename).ID;
                    }
                }
                    entity.Disabled = switchs.IsToggled;
                    BinService.Save(entity);
                    DisplayAlert("提示", "保存库位信息成功", "确定");
                    // Shares the saved name with the stock-in screens through their static fields
                    // before popping back.
                    StockInC._binname = binname.Text;
                    StockInT_TH.binname = binname.Text;
                    Navigation.PopAsync();
                
            }
            catch (Exception ex)
            {
                // Any save failure shows an alert, logs, and passes the message to Globe.Login;
                // the page stays open.
                DisplayAlert("出错啦", "保存库位信息出错" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("库位新增：保存库位信息失败【" + ex.Message + "】", "BinAdd／SaveCustomer");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// Saves automatically only in second mode and only with a non-blank name; in every other
        /// case it returns immediately.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!_isSecond)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(binname.Text))
            {
                return;
            }
            try
            {
                if (entity == null)
                {
                    entity = new Data.Bin();
                }
                entity.Name = binname.Text;
                var item = warehouseList.FirstOrDefault(t => t.Name == StockInC._warehousename);
                if (item != null)
                {
                    entity.WarehouseID = warehouseList.FirstOrDefault(t => t.Name == StockInC._warehousename).ID;
                }
                // If the warehouse already has a bin with exactly this name, it returns without
                // saving, so the same name is not saved again on each exit.
                if (BinService.GetBinOption(item.ID).Where(t => t.Name == binname.Text).Any() != false)
                {
                    return;
                }
                // Outside stock-in mode, the picker selection replaces the ID taken from
                // StockInC._warehousename.
                if (_isStockIn == false)
                {
                    foreach (PurchaseSIService_Warehouse warehousei in warehouseList)
                    {
                        if (warehousei.Name == warehouse.Items[warehouse.SelectedIndex])
                        {
                            entity.WarehouseID = warehousei.ID;
                        }
                    }
                }
                else
                {
                    if (item != null)
                    {
                        entity.WarehouseID = item.ID;
                    }
                }
                entity.Disabled = switchs.IsToggled;
                BinService.Save(entity);
                StockInC._binname = binname.Text;
                StockInT_TH.binname = binname.Text;
            }
            catch (Exception ex)
            {
                // Failures here are only logged; no alert is shown.
                Globe.LogDebugError("库位管理：保存库位失败【" + ex.Message + "】", "BinAdd/OnDisappearing");
            }
        }
    }
}
