/*
 * Builds a page that moves one stock record to a chosen warehouse and bin. The selected stock
 * items live in the shared Globe.inventoryData list. The constructor resets that list, and it is
 * filled either by the InventorySelect page or by GetInventoryByQRCode; only its first entry is
 * shown and transferred. OnAppearing fills the warehouse and bin pickers on the first showing and
 * refreshes the labels from that list on every showing. Changing the warehouse reloads the bin
 * picker, and OnCommit checks the choices and quantity, turns picker names back into IDs and calls
 * TransferService.SaveAllocation_App.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN.Views.Inventory
{
    public class WarehouseTransfer : ContentPage
    {
        /// <summary>
        /// The four labels show the first selected item's goods, source warehouse, source bin and
        /// formatted quantity. Each starts with the same placeholder text until OnAppearing or
        /// GetInventoryByQRCode fills it.
        /// </summary>
        Label lbName, lbWarehouse, lbBin, lbQuantity;
        Layout_StyleNonePicker pkWareHouse, pkBin;
        Layout_StyleNoneEntry etQuantity;
        Button btnCommit;

        /// <summary>
        /// Becomes true at the end of the first OnAppearing. Until then OnWareHouseSelectChanged
        /// ignores changes, so the SelectedIndex = 0 set inside GetWarehouse does not load bins
        /// ahead of OnAppearing's own GetBin call.
        /// </summary>
        bool HasLoad;

        /// <summary>
        /// These two strings are both the action sheet button texts and the values QrCode compares
        /// the chosen action against, so editing one changes both what is shown and what matches.
        /// </summary>
        public string QRCODE = "扫码添加";
        public string ADD = "手动添加";

        public WarehouseTransfer()
        {
            // A fresh list is made for each new page, so items picked for an earlier transfer are
            // not carried over. InventorySelect and the scan handler add to this same shared
            // instance.
            Globe.inventoryData = new List<InventoryService_InventoryForStockOut>();

            BackgroundColor = StyleKit.TableViewBackgroundColor;

            lbName = new Label
            {
                Text = "未选择商品",
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 0, 0),
                WidthRequest = 100,
            };

            lbWarehouse = new Label
            {
                Text = "未选择商品",
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 0, 0),
                WidthRequest = 100,
            };

            lbBin = new Label
            {
                Text = "未选择商品",
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 0, 0),
                WidthRequest = 100,
            };

            lbQuantity = new Label
            {
                Text = "未选择商品",
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 0, 0),
                WidthRequest = 100,
            };

            pkWareHouse = new Layout_StyleNonePicker("")
            {
                WidthRequest = 100,
            };
            pkWareHouse.SelectedIndexChanged += OnWareHouseSelectChanged;
            pkBin = new Layout_StyleNonePicker("")
            {
                WidthRequest = 100,
            };
            pkBin.SelectedIndexChanged += OnBinSelectChanaged;
            etQuantity = new Layout_StyleNoneEntry
            {
                WidthRequest = 100,
                Keyboard = Keyboard.Numeric,
            };
            etQuantity.Text = "0";
            // Normalises the text on each edit. Blank text becomes "0". Text with more than one
            // dot goes back to the old value, so typing "2.5.1" splits into three parts and
            // restores "2.5". A whole number is passed through decimal, so "007" becomes "7".
            // Setting Text here raises TextChanged again, and this repeats until the text stops
            // changing.
            etQuantity.TextChanged += (sender, e) =>
            {
                if (string.IsNullOrWhiteSpace(etQuantity.Text))
                {
                    etQuantity.Text = "0";
                }
                if (e.NewTextValue.Split('.').ToList().Count > 2)
                {
                    etQuantity.Text = e.OldTextValue;
                }
                if (Globe.IsDecimal(etQuantity.Text) == true)
                {
                    decimal p = Convert.ToDecimal(etQuantity.Text);
                    if (!etQuantity.Text.Contains("."))
                    {
                        etQuantity.Text = p.ToString();
                    }
                }
            };

            // Full-width button that runs OnCommit; iOS may resize and round it further down.
            btnCommit = new Button
            {
                Text = "确 认",
                TextColor = Color.White,
                BackgroundColor = StyleKit.BarBackgroundColor,
                CornerRadius = 0,
                WidthRequest = Globe.ScreenWidth,
                HeightRequest = 46,
                FontSize = 0.4 * Globe.Rem,
                Margin = 0,
            };
            btnCommit.Clicked += OnCommit;

            // Add icon for the custom iOS bar; its container rightBar gets the tap that opens the
            // add chooser.
            var ic_add = new Image
            {
                Source = StyleKit.Icons.NavigationBar_Add,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 18,
                WidthRequest = 18,
            };
            // Left element of the custom iOS bar; a tap on it pops this page.
            var backRight = new Layout_BackBarButton();
            var rightBar = new StackLayout
            {
                Children = { ic_add },
            };
            var backBarButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    lbName
                },
            };

            // First of the four table rows; it holds only the goods name label.
            var cel_name = new ViewCell { View = backBarButton };

            var backWarehouse = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    lbWarehouse,
                    new Label
                    {
                        Text = "调拨至:",
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(20, 0, 0, 0),
                    },
                    pkWareHouse
                },
            };

            var cel_Warehouse = new ViewCell { View = backWarehouse };

            var backBin = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    lbBin,
                    new Label
                    {
                        Text = "调拨至:",
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(20, 0, 0, 0),
                    },
                    pkBin
                },
            };

            var cel_bin = new ViewCell { View = backBin };

            var backQuantity = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    lbQuantity,
                    new Label
                    {
                        Text = "调拨量:",
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(20, 0, 0, 0),
                    },
                    etQuantity,
                },
            };

            var cel_quantity = new ViewCell { View = backQuantity };

            // Row order is goods, warehouse, bin, quantity; each row after the first pairs a
            // source label with its target control.
            var tableView = new Layout_TableView(new List<Cell>() { cel_name, cel_Warehouse, cel_bin, cel_quantity });

            var Layout = new StackLayout
            {
                HeightRequest = Globe.ScreenHeight,
                Children = { tableView },
            };

            //返回箭头
            var NavigationIcon_leftTap = new TapGestureRecognizer();
            //添加商品
            var NavigationIcon_rightTap = new TapGestureRecognizer();

            NavigationIcon_leftTap.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
            };

            // The right bar tap and the Android toolbar item both lead to the same chooser in
            // QrCode.
            NavigationIcon_rightTap.Tapped += async (object sender, EventArgs e) =>
            {
                await QrCode();
            };

            //箭头
            backRight.GestureRecognizers.Add(NavigationIcon_leftTap);
            //添加商品
            rightBar.GestureRecognizers.Add(NavigationIcon_rightTap);

            //初始化导航栏
            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS hides the system navigation bar and stacks its own bar, holding the back and
                // add taps, above the table and the button.
                Title = "返回";

                //全面屏适配
                if (Globe.ScreenHeight == 812)
                {
                    // When the reported screen height is exactly 812, the button is inset by 5 on
                    // each side, lifted 20 from the bottom and given rounded corners.
                    btnCommit.WidthRequest = Globe.ScreenWidth - 10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }

                NavigationPage.SetHasNavigationBar(this, false);
                Content = new StackLayout
                {
                    Children = {
                        new Layout_ComplexNavigationBar(backRight, "仓库调拨", rightBar),
                        Layout,
                        btnCommit,
                    },
                };
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android keeps the system bar and adds a toolbar item with the add icon in place
                // of the custom bar.
                Title = "仓库调拨";
                var complexBar = new ToolbarItem
                {
                    Icon = StyleKit.Icons.NavigationBar_Add,
                };
                ToolbarItems.Add(complexBar);
                complexBar.Clicked += async (sender, e) =>
                {
                    await QrCode();
                };
                Content = new StackLayout
                {
                    Children = {
                        Layout,
                        btnCommit,
                    },
                };
            }
        }

        private void OnBinSelectChanaged (object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Counts calls to OnAppearing. The pickers are filled only on the first call, so coming
        /// back from InventorySelect or the scanner does not append the warehouse names a second
        /// time.
        /// </summary>
        int index = 0;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            index = index + 1;
            if(index == 1)
            {
                GetWarehouse();
                GetBin();
            }

            // Runs on every appearance, because InventorySelect may have added items to the shared
            // list while this page was hidden.
            if (Globe.inventoryData != null && Globe.inventoryData.Count != 0)
            {
                lbName.Text = Globe.inventoryData[0].Goods;
                lbWarehouse.Text = Globe.inventoryData[0].Warehouse;
                lbBin.Text = Globe.inventoryData[0].Bin;
                lbQuantity.Text = Globe.QuantityAccuracyFormat(Globe.inventoryData[0].Quantity);
            }
            HasLoad = true;
        }

        #region 扫码
        /// <summary>
        /// On iOS, QRCODE goes in the destructive-button slot; on Android, that slot is null and
        /// both texts are ordinary buttons. Cancel or dismissal matches neither text, so nothing
        /// happens.
        /// </summary>
        public async Task QrCode()
        {
            string action = "";


            if(Device.RuntimePlatform == Device.iOS)
            {
                action = await DisplayActionSheet(null, "取消", QRCODE, ADD);
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                action = await DisplayActionSheet(null, "取消", null, QRCODE, ADD);
            }

            if (action == ADD)
            {
                // Manual add opens InventorySelect with empty search text.
                await Navigation.PushAsync(new InventorySelect(false, "", new Page()));
            }
            if (action == QRCODE)
            {
                // Counts handled scan results. The scanner can report more than one result before
                // IsScanning = false takes effect, and only the first result pops the scanner and
                // is acted on.
                int a;
                a = 0;
                //创建一个扫描页面;
                var ScannerPage = new ZXingScannerPage();
                ScannerPage.Title = "二维码／条码";

                //开始扫描
                ScannerPage.OnScanResult += (result) =>
                {
                    ScannerPage.IsScanning = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        a = a + 1;
                        if (a == 1)
                        {
                            Navigation.PopAsync();
                            // With no comma, the first part equals the whole text, which goes to
                            // InventorySelect as search text. For "abc,1" the first part "abc" is
                            // taken as an inventory ID and looked up directly.
                            string compare = result.Text.Split(',')[0];
                            if (compare == result.Text)
                            {
                                Navigation.PushAsync(new InventorySelect(false, result.Text, new Page()));                                
                            }
                            else
                            {
                                GetInventoryByQRCode(compare);
                            }
                        }
    
                    });
                };

                //将扫描界面显示出来
                await Navigation.PushAsync(ScannerPage);
            }
        }

        /// <summary>
        /// 通过扫描二维码添加库存
        /// </summary>
        public void GetInventoryByQRCode(string QRCode)
        {
            try
            {
                // A blank ID returns without adding anything or showing a message.
                if (string.IsNullOrWhiteSpace(QRCode))
                {
                    return;
                }

                // new Guid throws on text not in GUID format. That error and any service failure
                // end in the catch below.
                var model = InventoryService.GetQRCodeInventory(new Guid(QRCode));
                //判断是否为空
                if (Globe.inventoryData == null && Globe.inventoryData.Count == 0)
                {
                    Globe.inventoryData.Add(model);
                }
                else
                {
                    //判断是否和之前添加过的库存相同
                    if (Globe.inventoryData.Where(t => t.ID == model.ID)
                    .Any())
                    {
                        // An item whose ID is already in the list is not added again, and the
                        // labels are left as they are.
                        return;
                    }
                    Globe.inventoryData.Add(model);
                }
                // The labels always show entry 0, so a second, different scanned item is stored
                // but not displayed.
                if (Globe.inventoryData != null && Globe.inventoryData.Count != 0)
                {
                    lbName.Text = Globe.inventoryData[0].Goods;
                    lbWarehouse.Text = Globe.inventoryData[0].Warehouse;
                    lbBin.Text = Globe.inventoryData[0].Bin;
                    lbQuantity.Text = Globe.QuantityAccuracyFormat(Globe.inventoryData[0].Quantity);
                }
            }
            catch (Exception error)
            {
                // Every failure shows an alert, logs the message with a method tag and passes the
                // message to Globe.Login; the same pattern is used in GetBin, GetWarehouse and
                // OnCommit.
                DisplayAlert("出错啦", "查询库存信息失败" + Globe.MessageFormat(error.Message), "确定");
                Globe.LogDebugError("库存管理：扫描二维码添加库存【" + error.Message + "】", "InventoryManage/GetInventoryByQRCode");
                Globe.Login(error.Message);
            }

        }
        #endregion

        /// <summary>
        /// 仓库选择更改
        /// </summary>
        private void OnWareHouseSelectChanged(object sender, EventArgs e)
        {
            if (HasLoad)
            {
                // Clears the old bins first, because GetBin only appends to the picker.
                pkBin.Items.Clear();
                GetBin();
            }
        }

        /// <summary>
        /// Kept to turn picker names back into IDs in GetBin and OnCommit. The lookup takes the
        /// first entry with a matching Name, so two warehouses or bins with the same name resolve
        /// to the first one's ID.
        /// </summary>
        List<PurchaseSIService_Warehouse> warehouseList;
        List<BinService_BinOption> binList;
        //获取库位
        void GetBin()
        {
            try
            {
                // With no warehouse chosen, the bin picker is left unchanged.
                if (pkWareHouse.SelectedIndex == -1)
                {
                    return;
                }
                if (warehouseList.Count == 0|| warehouseList == null)
                {
                    return;
                }
                Guid warehouseID = warehouseList.FirstOrDefault(t => t.Name == pkWareHouse.Items[pkWareHouse.SelectedIndex]).ID;
                // Replaces binList on every call, so OnCommit resolves bin names against the
                // warehouse currently selected.
                binList = BinService.GetBinOption(warehouseID);
                if (binList.Count == 0 || binList == null)
                {
                    return;
                }
                foreach (var l in binList)
                {
                    pkBin.Items.Add(l.Name);
                }
                // Preselects the first bin so a transfer can be committed without touching the bin
                // picker.
                pkBin.SelectedIndex = 0;
            }
            catch (Exception error)
            {
                DisplayAlert("出错啦", "查询商品库位信息失败" + Globe.MessageFormat(error.Message), "确定");
                Globe.LogDebugError("库存管理：获取库位【" + error.Message + "】", "InventoryManage/GetBin");
                Globe.Login(error.Message);
            }
        }
        //获取仓库

        public void GetWarehouse()
        {
            try
            {
                // The warehouse list is loaded once per page; the bin list is loaded again for
                // each warehouse.
                warehouseList = PurchaseSIService.GetWarehouse();
                if (warehouseList != null)
                {
                    foreach (var l in warehouseList)
                    {
                        pkWareHouse.Items.Add(l.Name);
                    }
                }
                // Setting index 0 raises SelectedIndexChanged. Before HasLoad is set the handler
                // ignores it, and OnAppearing calls GetBin right after this.
                pkWareHouse.SelectedIndex = 0;
            }
            catch (Exception error)
            {
                DisplayAlert("出错啦", "查询商品仓库信息失败" + Globe.MessageFormat(error.Message), "确定");
                Globe.LogDebugError("库存管理：获取仓库失败【" + error.Message + "】", "WarehouseTransfer/GetWarehouse");
                Globe.Login(error.Message);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure with an alert: item picked, warehouse,
        /// bin, blank quantity, number format, size limit, then the available amount. Nothing is
        /// sent until all of them pass.
        /// </summary>
        void OnCommit(object sender, EventArgs e)
        {
            if (Globe.inventoryData.Count == 0 || Globe.inventoryData == null)
            {
                DisplayAlert("提示", "请选择商品", "确定");
                return;
            }
            if (pkWareHouse.SelectedIndex == -1)
            {
                DisplayAlert("提示", "请选择仓库", "确定");
                return;
            }
            if (pkBin.SelectedIndex == -1)
            {
                DisplayAlert("提示", "请选择库位", "确定");
                return;
            }
            if (string.IsNullOrWhiteSpace(etQuantity.Text))
            {
                DisplayAlert("提示", "请填写数量", "确定");
                return;
            }
            if (Globe.IsDecimal(etQuantity.Text) == false)
            {
                DisplayAlert("提示", "数量格式不正确", "确定");
                return;
            }
            // The quantity scaled by Globe.QuantityAccuracy must fit in an int. With a multiplier
            // of 100, entering 30000000 gives 3000000000, which is above 2147483647 and is
            // rejected.
            if (Convert.ToDecimal(etQuantity.Text) * Globe.QuantityAccuracy > int.MaxValue)
            {
                DisplayAlert("提示", "数量超过最大限额", "确定");
                return;
            }
            // Rejects an amount larger than the Quantity field of the first selected item.
            if (Convert.ToDecimal(etQuantity.Text) > Globe.inventoryData[0].Quantity)
            {
                DisplayAlert("提示", "调拨量溢出", "确定");
                return;
            }
            try
            {
                // The formatted amount is written to the shared item's SaleQuantity and also
                // passed to the service as its own argument.
                Globe.inventoryData[0].SaleQuantity = Globe.QuantityFormat(etQuantity.Text);

                // Warehouse and bin names are mapped back to IDs through the lists loaded by
                // GetWarehouse and GetBin.
                Guid warehouseID = warehouseList.FirstOrDefault(t => t.Name == pkWareHouse.Items[pkWareHouse.SelectedIndex]).ID;
                Guid binID = binList.FirstOrDefault(t => t.Name == pkBin.Items[pkBin.SelectedIndex]).ID;
                TransferService.SaveAllocation_App(Globe.inventoryData[0], warehouseID, binID, Globe.QuantityFormat(etQuantity.Text));

                DisplayAlert("提示", "调拨成功", "确定");
                // DisplayAlert is not awaited, so the page pops without waiting for the alert to
                // be dismissed.
                Navigation.PopAsync();

            }
            catch (Exception error)
            {
                // On failure the page stays open with its inputs, so the user can try again.
                DisplayAlert("出错啦", "调拨失败" + Globe.MessageFormat(error.Message), "确定");
                Globe.LogDebugError("仓库调拨：仓库调拨失败【" + error.Message + "】", "WarehouseTransfer/OnCommit");
                Globe.Login(error.Message);
            }
        }
    }
}
