/*
 * Shows a page for recording a return stock-in of one item, built from the return-detail model
 * passed to the constructor. The constructor lays out read-only cells for the item, its tags and
 * batch, editable cells for quantity and reference numbers, warehouse and bin pickers with "add"
 * buttons, and tappable thumbnails of attached images. Each time the page appears, OnAppearing
 * reloads the warehouse picker and reselects the warehouse named in the static warehousename,
 * whose selection handler then loads that warehouse's bins and preselects the one named in
 * binname. The confirm button checks the quantity, builds a ReturnSIService_StockInModel from the
 * form and the model, sends it through ReturnSIService.ReturnStockIn, adds the quantity to the
 * model and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using CYRAFEN.Views;
using CYRAFEN.Views.Warehouse;
using CYRAFEN.Views.Bin;
using System.IO;
using ZALNOVEX.Trans.Trans_Layout;
using ZALNOVEX.Views;

namespace CYRAFEN
{
    public class StockInT_TH : ContentPage
    {
        #region 声明变量
        /// <summary>
        /// goodsname shows the model's name, and the quantity, internalno, externalno and shipment
        /// entries are read back by OnReturnCommint when the form is submitted.
        /// </summary>
        public Layout_StyleNoneEntry goodsname, quantity,price,internalno,externalno,shipment;
        /// <summary>
        /// Both pickers hold names only, so the selected warehouse and bin IDs are recovered later
        /// by matching the name against warehouseList and bin.
        /// </summary>
        public Layout_StyleNonePicker warehouse, bins;
        private StackLayout btnLayout;
        /// <summary>
        /// labBin's text is refreshed from Globe.BinTag every time the page appears.
        /// </summary>
        private Label labBin, labName;
        /// <summary>
        /// Holds the last result of PurchaseSIService.GetWarehouse, in the same order as the picker
        /// items, which lets AddWarehouseAndBin use a list position as a picker index.
        /// </summary>
        private List<PurchaseSIService_Warehouse> warehouseList;//仓库
        private PurchaseSIService_GoodsInfo goodsInfo;
        /// <summary>
        /// Static, so the values are shared by every instance: warehousename is set when a
        /// warehouse is picked and used to restore that choice after returning from another page,
        /// and binname, when not blank, picks the bin to preselect.
        /// </summary>
        public static string warehousename, binname;
        /// <summary>
        /// Bin options of the currently selected warehouse, used at commit to turn the chosen bin
        /// name back into an ID.
        /// </summary>
        private List<BinService_BinOption> bin;
        private Button btnCommit;
        /// <summary>
        /// The return detail being stocked in; its Quantity is increased after a successful submit.
        /// </summary>
        private ReturnSIService_ReturnList.ReturnList_Detail data;
        /// <summary>
        /// Set when a warehouse is picked; stays Guid.Empty if none has been picked and is sent as
        /// it is.
        /// </summary>
        private Guid warehouseID;
        /// <summary>
        /// Counts how many times the page has appeared.
        /// </summary>
        private int index = 0;
        #endregion
        public StockInT_TH(ReturnSIService_ReturnList.ReturnList_Detail model)
        {
            // Clears the shared statics and Globe bin values so a selection left by an earlier
            // page is not restored here; new Guid() is Guid.Empty.
            warehousename = ""; binname = "";
            Globe.BinID = new Guid(); Globe.BinTag = "";
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            // The back control is placed only in the iOS custom navigation bar, where tapping it
            // pops the page.
            Layout_BackBarButton back = new Layout_BackBarButton();
            data = model;
            // Row that receives one coloured chip per tag of the model further down.
            btnLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 46,
            };
            goodsname = new Layout_StyleNoneEntry();
            goodsname.Text = model.Name;
            // Disabled cells show their value as read-only text.
            Layout_CustomizeCell GoodsName = new Layout_CustomizeCell(lab: "商品名称:", viw: goodsname, arrow: false)
            {
                IsEnabled = false,
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            Layout_CustomizeCell BillType = new Layout_CustomizeCell(lab: "商品标签:", viw: btnLayout, arrow: false)
            {
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            Layout_StyleNoneEntry batchName = new Layout_StyleNoneEntry();
            batchName.Text = model.BatchName;
            Layout_CustomizeCell BatchName = new Layout_CustomizeCell(lab: "批次时间:", viw: batchName, arrow: false)
            {
                IsEnabled = false,
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            // string.Format turns SequenceNO into text whatever its type.
            Layout_CustomizeCell BatchCode = new Layout_CustomizeCell(lab: "批  次  号:", viw: new Layout_StyleNoneEntry { Text = string.Format("{0}", model.SequenceNO) }, arrow: false)
            {
                IsEnabled = false,
                BackgroundColor = Color.FromHex("f5f5f5")
            };
            //入库数量
            quantity = new Layout_StyleNoneEntry();
            // Starts at "0" and the TextChanged handler keeps it from going blank.
            quantity.Text = "0";
            quantity.Keyboard = Keyboard.Numeric;
            Layout_CustomizeCell Quantity = new Layout_CustomizeCell(lab: "入库数量:", viw: quantity, arrow: true);
            // Setting Text inside this handler raises TextChanged again; the nested call sees
            // already normalized text and leaves it alone, so the recursion stops after one round.
            quantity.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                // A cleared entry is put back to "0".
                if (string.IsNullOrWhiteSpace(quantity.Text))
                {
                    quantity.Text = "0";
                }
                // More than two parts means two or more dots, e.g. "1.2." splits into three, so
                // the previous text is restored.
                List<string> re = e.NewTextValue.Split('.').ToList();
                if (re.Count > 2)
                {
                    quantity.Text = e.OldTextValue;
                }
                if (Globe.IsDecimal(quantity.Text))
                {
                    decimal num = Convert.ToDecimal(quantity.Text);
                    // Only dot-free values are rewritten, so "007" becomes "7" while "1." or
                    // "1.50" are left as typed and the user can keep entering decimals.
                    if (!quantity.Text.Contains("."))
                    {
                        quantity.Text = num.ToString();
                    }
                }
            };
            //内部单号
            internalno = new Layout_StyleNoneEntry();
            Layout_CustomizeCell Internalno = new Layout_CustomizeCell(lab: "内部单号:", viw: internalno, arrow: false);
            //外部单号
            externalno = new Layout_StyleNoneEntry();
            Layout_CustomizeCell Externalno = new Layout_CustomizeCell(lab: "外部单号:", viw: externalno, arrow: false);
            //物流单号
            shipment = new Layout_StyleNoneEntry();
            Layout_CustomizeCell Shipment = new Layout_CustomizeCell(lab: "物流单号:", viw: shipment, arrow: false);
            //仓库选择和添加
            Label warehouseAdd = new Label()
            {
                Text = "添加",
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            // Tapping this frame opens the warehouse creation page; see tapReturn.
            Frame AddWarehouse = new Frame()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest = 46,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            Children=
                            {
                                warehouseAdd
                            }

                        },
                    }

                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };
            // Picking a warehouse loads its bins through OnWareHouseSelected.
            warehouse = new Layout_StyleNonePicker("请选择");
            warehouse.SelectedIndexChanged += OnWareHouseSelected;
            var Warehouse = new Layout_StockInQuantityCell(txt: "选择仓库:", viw: this.warehouse, arrow: false, btn: AddWarehouse);
            //库位选择和添加
            Label BinAdd = new Label()
            {
                Text = "添加",
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };
            Frame AddBin = new Frame()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest = 46,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            Children=
                            {
                                BinAdd
                            }

                        },
                    }

                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };
            // The bin picker has no change handler; its selection is read only when the form is
            // submitted.
            bins = new Layout_StyleNonePicker("请选择");
            var Bins = new Layout_StockInQuantityCell(txt: "选择库位:", viw: bins, arrow: false, btn: AddBin);

            // Horizontal row of 100x100 thumbnails, one per attached image.
            StackLayout stackLayout = new StackLayout();
            stackLayout.Orientation = StackOrientation.Horizontal;
            // 获取商品图片
            try
            {
                // Fetches the attached images of the item by data.ID; a null result leaves the row
                // empty.
                string[] img = GoodsInfoService.GetAttachedFile(data.ID);
                if (img != null)
                {
                    foreach (var item in img.ToList())
                    {
                        // If the entry converts to bytes they are shown from memory, otherwise the
                        // string itself is used as the image source.
                        byte[] imgBytes = ImageSourceFormat.SourceFormat(item); //转换base64
                        //添加商品图片
                        var imgview = new Image()
                        {
                            WidthRequest = Globe.ScreenWidth,
                            HeightRequest = Globe.ScreenHeight
                        };


                        var img1 = new Image()
                        {
                            HeightRequest = 100,
                            WidthRequest = 100,
                        };

                        if (imgBytes != null)
                        {
                            // Each factory call returns a new MemoryStream over the same byte
                            // array, so the thumbnail and the full-size view do not share a
                            // stream.
                            imgview.Source = ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(imgBytes);
                            });
                            img1.Source = ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(imgBytes);
                            });
                        }
                        else
                        {
                            // A string is implicitly converted to an ImageSource here.
                            imgview.Source = item;
                            img1.Source = item;
                        }
                        stackLayout.Children.Add(img1);
                        var tapImg = new TapGestureRecognizer();
                        // Tapping a thumbnail shows the full-screen copy in a popup.
                        tapImg.Tapped += async (object sender, EventArgs e) =>
                        {
                            await this.Navigation.PushPopupAsync(new ImageView(imgview), true);
                        };
                        img1.GestureRecognizers.Add(tapImg);
                    }
                }
            }
            catch (Exception ex)
            {
                // An image failure is reported and logged, but construction goes on, so the page
                // still opens without pictures.
                DisplayAlert("提示", "退货入库获取商品图片失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("退货入库获取商品图片失败" + ex.Message, "OrderManage_Detials/GetAttachedFile");
                Globe.Login(ex.Message);
            }
            //Layout部分
            var grid = new Grid()
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = Globe.ScreenWidth},
                }
            };
            // Rows 0 to 10 take the thumbnails, read-only cells, entries and pickers in display
            // order.
            grid.Children.Add(stackLayout, 0, 0);
            grid.Children.Add(GoodsName, 0, 1);
            grid.Children.Add(BillType, 0, 2);
            grid.Children.Add(BatchName, 0, 3);
            grid.Children.Add(BatchCode, 0, 4);
            grid.Children.Add(Quantity, 0, 5);
            grid.Children.Add(Internalno, 0, 6);
            grid.Children.Add(Externalno, 0, 7);
            grid.Children.Add(Shipment, 0, 8);
            grid.Children.Add(Warehouse, 0, 9);
            grid.Children.Add(Bins, 0, 10);
            labBin = new Label();

            labName = new Label()
            {
                Text = data.Name
            };
            #region 按钮
            btnCommit = new Layout_BottomButton("确 认");
            btnCommit.Clicked += OnReturnCommint;
            // The counter gives the first tag chip a 20-unit left margin and each later one 5, so
            // chips line up after the cell label.
            int i = 0;
            foreach (var item in data.Tag)
            {
                i++;
                var tagLab = new Label()
                {
                    Text = item,
                    TextColor = Color.White,
                    FontSize = 0.4 * Globe.Rem,
                    FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                };
                var tagFram = new Frame()
                {
                    Content = tagLab,
                    Margin = 0,
                    Padding = new Thickness(2, 2, 2, 2),
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = Color.FromHex("00BFFF")
                };
                if (i == 1)
                {
                    tagFram.Margin = new Thickness(20, 10, 0, 10);
                }
                else
                {
                    tagFram.Margin = new Thickness(5, 10, 0, 10);
                }
                btnLayout.Children.Add(tagFram);
            }
            #endregion
            #region 手势
            var tapBack = new TapGestureRecognizer();
            var tapReturn = new TapGestureRecognizer();
            // The bin "add" tap requires a selected warehouse, because the bin page gets the
            // warehouse name through the static StockInC._warehousename.
            var tapBinReturn = new TapGestureRecognizer();
            tapBack.Tapped += (object sender, EventArgs e) =>
            {
                this.Navigation.PopAsync();
            };
            tapReturn.Tapped += (object sender, EventArgs e) =>
            {
                // Opens the warehouse page with an empty warehouse model; on return OnAppearing
                // reloads the list, so a newly added warehouse shows up.
                this.Navigation.PushAsync(new WarehouseDetails(new WarehouseService_Warehouse(), true));
            };
            tapBinReturn.Tapped += (object sender, EventArgs e) =>
            {
                // Both checks are needed: the index can be valid before warehousename is set, and
                // warehousename can survive while the picker is empty.
                if (warehouse.SelectedIndex == -1 || string.IsNullOrWhiteSpace(warehousename))
                {
                    DisplayAlert("提示", "请先选择/添加仓库", "确定");
                    return;
                }
                StockInC._warehousename = warehousename;
                this.Navigation.PushAsync(new BinAdd(new BinService_BinList(), "新增", true, true));
            };
            back.GestureRecognizers.Add(tapBack);     //返回上一级
            AddWarehouse.GestureRecognizers.Add(tapReturn);     //添加仓库
            AddBin.GestureRecognizers.Add(tapBinReturn);     //添加库位
            #endregion
            #region 布局
            //IOS
            if (Device.RuntimePlatform == Device.iOS)
            {
                // When the screen height equals 812 the confirm button is narrowed by 10, given a
                // bottom margin of 20 and rounded.
                if (Globe.ScreenHeight == 812)
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth - 10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }
                // iOS hides the system bar and uses Layout_ComplexNavigationBar with the back
                // control instead.
                NavigationPage.SetHasNavigationBar(this, false);
                var layout = new Grid()
                {
                    Padding = 0,
                    Margin = 0,
                    RowSpacing = 1,
                    BackgroundColor = StyleKit.TableViewBackgroundColor,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto},
                        new RowDefinition { Height = GridLength.Auto},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = Globe.ScreenWidth},
                    }
                };
                layout.Children.Add(new Layout_ComplexNavigationBar(back, "退货入库", new StackLayout()), 0, 0);
                // On iOS the form scrolls; on Android the grid sits in a stack of fixed screen
                // height instead.
                layout.Children.Add(new ScrollView() { Content = grid }, 0, 1);
                this.Content = new StackLayout()
                {

                    Children =
                    {
                        layout,
                        new ContentView(){VerticalOptions = LayoutOptions.CenterAndExpand},
                        btnCommit,
                    }
                };
            }
            //安卓
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android keeps the system navigation bar and shows the title there.
                Title = "退货入库";
                this.Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest=Globe.ScreenHeight,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Children=
                            {
                                grid
                            }
                        },
                        btnCommit
                    }
                };
            }
            #endregion


        }
        /// <summary>
        /// Runs on first display and again after the warehouse or bin pages are popped;
        /// GetWarehouse must run before AddWarehouseAndBin because the latter searches the freshly
        /// loaded warehouseList.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            index++;
            labBin.Text = Globe.BinTag;
            GetWarehouse();
            AddWarehouseAndBin();
        }
        /// <summary>
        /// 退货入库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnReturnCommint(object sender, EventArgs e)
        {
            #region 异常判断
            //数量不能为空
            if (string.IsNullOrWhiteSpace(quantity.Text))
            {
                // Checks run in order: blank, zero, bad format, too large; the first failure shows
                // an alert and stops the submit.
                DisplayAlert("提示", "请填写入库数量", "确定");
                return;
            }
            // The zero check is guarded by IsDecimal so QuantityFormat only sees parseable text;
            // the later format check catches the rest.
            if (Globe.IsDecimal(quantity.Text) && Globe.QuantityFormat(quantity.Text) == 0)
            {
                DisplayAlert("提示", "入库数量不可为0", "确定");
                return;
            }
            if (!Globe.IsDecimal(quantity.Text))
            {
                DisplayAlert("提示", "数量格式不正确", "确定");
                return;
            }
            // The quantity scaled by Globe.QuantityAccuracy has to fit an int: with an accuracy A,
            // any q where q*A > 2147483647 is rejected.
            if ((Convert.ToDecimal(quantity.Text) * Globe.QuantityAccuracy) > int.MaxValue)
            {
                DisplayAlert("提示", "数量超过最大限额", "确定");
                return;
            }
            #endregion
            ReturnSIService_StockInModel returnModel = new ReturnSIService_StockInModel();
            try
            {
                // Any exception while building or sending the model lands in the catch, so no
                // success message is shown and the page stays open.
                returnModel.BatchID = data.BatchID;
                #region 库位处理
                // BinID is set only when bins were loaded, one is selected and its matched ID is
                // not Guid.Empty; otherwise it keeps the model's default.
                if (bin != null && bins.SelectedIndex != -1)
                {
                    var id = bin.FirstOrDefault(t => t.Name == bins.Items[bins.SelectedIndex]).ID;
                    if (id != Guid.Empty)
                    {
                        returnModel.BinID = id;
                    }
                }
                #endregion
                // Taken from the last warehouse selection; Guid.Empty if none was made.
                returnModel.WarehouseID = warehouseID;
                returnModel.GoodsID = data.ID;
                returnModel.StockOutDetailID = data.StockOutDetailID;
                returnModel.Quantity = Globe.QuantityFormat(quantity.Text);
                // Null entry texts are sent as empty strings.
                returnModel.InnerNO = (internalno.Text == null ? "" : internalno.Text);
                returnModel.OutNO = (externalno.Text == null ? "" : externalno.Text);
                returnModel.LogisticsNO = (shipment.Text == null ? "" : shipment.Text);
                returnModel.BatchName = data.BatchName;
                ReturnSIService.ReturnStockIn(returnModel);
                // The alert is not awaited, so the quantity update and the pop happen right away.
                DisplayAlert("提示", "退货入库成功", "确定");
                // Adds the submitted amount, formatted the same way as the request, to the return
                // detail.
                data.Quantity = data.Quantity + Globe.QuantityFormat(quantity.Text);
                this.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("提示", "退货入库失败" + Globe.MessageFormat(ex.Message), "确定");
                // The log divides the sent quantity by QuantityAccuracy to record the amount as
                // entered.
                Globe.LogDebugError("退货入库失败：【" + ex.Message + "】" + "【GoodsID：" + returnModel.GoodsID + "】" + "【Quantity：" + returnModel.Quantity / Globe.QuantityAccuracy + "】", "StockInT_TH/OnReturnCommint");
                Globe.Login(ex.Message);
            }

        }
        /// <summary>
        /// 获取当前账号下的仓库列表信息
        /// </summary>
        public void GetWarehouse()
        {
            // Old items are cleared so repeated appearances do not duplicate entries;
            // AddWarehouseAndBin restores the selection afterwards.
            if (warehouse.Items != null || warehouse.Items.Count != 0)
            {
                warehouse.Items.Clear();
            }
            try
            {
                //仓库
                warehouseList = PurchaseSIService.GetWarehouse();
                // A null result leaves the picker empty.
                if (warehouseList != null)
                {
                    foreach (var item in warehouseList)
                    {
                        warehouse.Items.Add(item.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "查询商品仓库信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("退货入库：获取当前账号下的仓库信息出错【" + ex.Message + "】", "StockInT_TH/GetWarehouse");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// 选择仓库转换仓库id连带查询库位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnWareHouseSelected(object sender, EventArgs e)
        {
            try
            {
                // An index of -1 (nothing selected) is ignored, so bins stay as they were.
                if (warehouse.SelectedIndex != -1)
                {
                    //准备id
                    string warehouseString = warehouse.Items[warehouse.SelectedIndex];
                    warehousename = warehouse.Items[warehouse.SelectedIndex];
                    var warehouseModel = warehouseList.FirstOrDefault(t => t.Name == warehouseString);
                    if (warehouse != null)
                    {
                        warehouseID = warehouseModel.ID;
                        // Bins of the previous warehouse are cleared before the new warehouse's
                        // options are loaded.
                        bins.Items.Clear();
                        //进行库位查询
                        bin = BinService.GetBinOption(warehouseModel.ID);
                        if (bin != null)
                        {
                            // i follows each item's position in bins.Items so the preselected
                            // index points at the right entry.
                            int i = -1;
                            foreach (var item in bin)
                            {
                                i++;
                                bins.Items.Add(item.Name);
                                // If several bins share binname the last one wins, because the
                                // loop keeps going after a match.
                                if (!string.IsNullOrWhiteSpace(binname))
                                {
                                    if (binname == item.Name)
                                    {
                                        bins.SelectedIndex = i;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are shown, logged and passed to Globe.Login like the other handlers.
                DisplayAlert("出错啦", "获取库位信息失败" + Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("退货入库：选择仓库后及联库位查询时出错【" + ex.Message + "】", "StockInT_TH/OnWareHouseSelected");
                Globe.Login(ex.Message);
            }
        }
        /// <summary>
        /// Reselects the remembered warehouse after the picker is reloaded; setting SelectedIndex
        /// raises SelectedIndexChanged, which runs OnWareHouseSelected and reloads the bins.
        /// </summary>
        public void AddWarehouseAndBin()
        {
            // Nothing is restored when no warehouse has been picked since the constructor reset
            // the name.
            if (string.IsNullOrWhiteSpace(warehousename))
            {
                return;
            }
            try
            {
                if (warehouseList != null && warehouseList.Count != 0)
                {
                    // j is the position in warehouseList, which matches the picker index because
                    // GetWarehouse added names in the same order; with duplicate names the last
                    // match is selected.
                    int j = -1;
                    foreach (var data1 in warehouseList)
                    {
                        j++;
                        if (!string.IsNullOrWhiteSpace(warehousename))
                        {
                            if (data1.Name == warehousename)
                            {
                                warehouse.SelectedIndex = j;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
