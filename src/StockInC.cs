/*
 * Builds a page for recording goods coming into stock. The constructor creates every control,
 * arranges them in a one-column grid inside a scroll view, and wires taps to a tag page, a barcode
 * scanner, warehouse and bin pages, three photo slots and a unit-choice overlay. Each time the
 * page appears, OnAppearing rebuilds the lists from PurchaseSIService and BinService and restores
 * earlier choices from static fields and Globe collections, which live longer than the page
 * instance. Photos are kept as Base64 strings in btimg1..3, and server images the user removes are
 * collected in idlist. OnCommit checks the inputs and sends one PurchaseSIService.StockIn call
 * built from a Goods and a PurchaseSIService_StockInModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;
using ZALNOVEX.Trans.Trans_Layout;
using System.IO;
using CYRAFEN.Data;
using System.Threading.Tasks;
using CYRAFEN.Service;
using CYRAFEN.Api.Controls;
using CYRAFEN.Normal;
using Plugin.Media;
using Plugin.Media.Abstractions;
using static CYRAFEN.CustomerTag;
using System.Collections.ObjectModel;
using CYRAFEN.Views.Bin;
using CYRAFEN.Views.Warehouse;
using Xfx;

namespace CYRAFEN
{
    /// <summary>
    /// Controls are public fields. goodsInfo, warehouseList and bin cache the last service results
    /// so that later handlers can map the names shown in pickers back to IDs. Selections that must
    /// survive a round trip to another page are kept in static fields, and the constructor resets
    /// them.
    /// </summary>
    public class StockInC : ContentPage
    {
        /// <summary>
        /// The name typed here, together with Globe.selecttag, is the key used to look up existing
        /// goods and their tags.
        /// </summary>
        public Layout_StyleNoneEntry goodsname;
        /// <summary>
        /// The TextChanged handler in the constructor keeps this text non-blank and allows at most
        /// one decimal point. On commit it is converted with Globe.QuantityFormat.
        /// </summary>
        public Layout_StyleNoneEntry quantity;
        public Layout_StyleNoneEntry unit;
        /// <summary>
        /// Follows the same text rules as quantity. OnCommit converts it with Globe.MoneyFormat
        /// into PreSale.
        /// </summary>
        public Layout_StyleNoneEntry price;
        public Layout_StyleNoneEntry code;
        /// <summary>
        /// Filled either by the scanner in QrCode or by the Barcode of goods found in GetGoodsInfo.
        /// </summary>
        public Layout_StyleNoneEntry brcode;
        public Layout_StyleNoneEntry internalno;
        public Layout_StyleNoneEntry externalno;
        public Layout_StyleNoneEntry shipment;
        /// <summary>
        /// The items are warehouse names in the same order as warehouseList. Picking one loads that
        /// warehouse's bins into the bins picker.
        /// </summary>
        public Layout_StyleNonePicker warehouse;
        /// <summary>
        /// The items are bin names from the bin list. The name of the selected bin is copied into
        /// the static _binname.
        /// </summary>
        public Layout_StyleNonePicker bins;
        /// <summary>
        /// This switch turns on the use of an existing batch. OnCommit sends batchID only while it
        /// is on, and its state is mirrored into switchIstoggled so OnAppearing can restore it.
        /// </summary>
        public Switch switchs;
        public Layout_StyleNonePicker batchPicker;
        /// <summary>
        /// A placeholder that GetGoodsByNameAndTags and GetGoodsTag put back into btnLayout when no
        /// tags are selected.
        /// </summary>
        public Label lbtag;
        /// <summary>
        /// Shows the unit that is sent with the goods. Its starting text from the constructor is
        /// treated as "no unit chosen" in OnCommit.
        /// </summary>
        public Label labunit;

        /// <summary>
        /// Both of these rows start disabled and greyed. GetGoodsInfo enables them only when the
        /// goods found have batches.
        /// </summary>
        public Layout_CustomizeSwitchCell switchlayout;
        public Layout_CustomizeCell batchLayout;

        Button btnCommit;
        /// <summary>
        /// The three photo slots. ClassId holds the server file ID of an image loaded by
        /// GetGoodsInfo, and DeleteImgae reads it when the user deletes that image.
        /// </summary>
        Image img1, img2, img3;

        public StackLayout stack;
        public StackLayout btnLayout;
        public ScrollView scal;

        /// <summary>
        /// The Base64 text of a photo newly taken or picked for slot 1. Null means slot 1 has
        /// nothing to upload, and btimg2 and btimg3 work the same way for their slots.
        /// </summary>
        public string btimg1;
        public string btimg2;
        public string btimg3;
        /// <summary>
        /// IDs of already stored images that the user deleted, sent with StockIn. DeleteImgae keeps
        /// the list free of duplicates.
        /// </summary>
        public List<Guid> idlist = new List<Guid>();

        /// <summary>
        /// The last list from PurchaseSIService.GetWarehouse. OnWareHouseSelected and
        /// AddWarehouseAndBin look names up in it.
        /// </summary>
        List<PurchaseSIService_Warehouse> warehouseList;
        /// <summary>
        /// The result of the last goods lookup. It stays null until GetGoodsInfo runs with a
        /// non-blank name, and a blank name later leaves the old result in place.
        /// </summary>
        PurchaseSIService_GoodsInfo goodsInfo;
        /// <summary>
        /// The bins of the selected warehouse. OnCommit uses it to turn the selected bin name into
        /// an ID.
        /// </summary>
        List<BinService_BinOption> bin;
        Guid binID;
        /// <summary>
        /// Guid.Empty until a warehouse is picked. It is sent as is in subModel.WarehouseID.
        /// </summary>
        Guid warehouseID;
        /// <summary>
        /// Set by OnBatchSelected. OnCommit uses it only when switchs is on.
        /// </summary>
        Guid batchID;
        /// <summary>
        /// Increases by one every time the page appears.
        /// </summary>
        int index;
        /// <summary>
        /// The labels for the photo action sheet. Image_UploadAndResize compares the string the
        /// sheet returns against these three to choose a branch.
        /// </summary>
        private string TAKEPHOTO = "拍照";
        private string PICKPHOTO = "相册上传";
        private string DELETE = "删除";
        public RelativeLayout relayout;
        public StackLayout mainlayout;

      
        /// <summary>
        /// These are static so they keep their values while other pages are pushed over this one.
        /// AddWarehouseAndBin and OnWareHouseSelected use them to select the same warehouse and bin
        /// again after the lists are rebuilt.
        /// </summary>
        public static string _warehousename;
        public static string _binname;
        public static bool switchIstoggled = false;
        /// <summary>
        /// The full text of the last selected batch entry. The switch handler uses it to select the
        /// same entry again when it rebuilds batchPicker.
        /// </summary>
        public string batchname;
        /// <summary>
        /// The remarks editor. Its text goes into goods.Remarks.
        /// </summary>
        public Editor etitor;
        public StockInC()
        {
            // Resets the static fields and the shared Globe tag collections so that a new page
            // does not start with selections left over from an earlier visit.
            switchIstoggled = false;
            _warehousename = "";
            _binname = "";
            Normal.Globe.tag = new ObservableCollection<Tags>();
            Normal.Globe.selecttag = new List<string>();
            // new Guid() is Guid.Empty, so no bin is preset.
            Normal.Globe.BinID = new Guid();
            Normal.Globe.BinTag= "";

            BackgroundColor = StyleKit.TableViewBackgroundColor;
            
            //--------------    商品名称及商品标签    --------------
            Layout_BackBarButton topview = new Layout_BackBarButton();

            // Its 20-unit left margin matches the first tag chip that GetGoodsByNameAndTags adds,
            // so the row keeps its indent whether it shows tags or not.
            lbtag = new Label { Text ="点击添加", TextColor = Color.Gray, FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", Margin = new Thickness(20, 5, 0, 0), VerticalOptions = LayoutOptions.Center };
            // This row shows either the lbtag placeholder or the chips built from Globe.selecttag.
            btnLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 46, Children = { lbtag } };
            goodsname = new Layout_StyleNoneEntry();
            // On iOS the tag list is refreshed on every keystroke. On every platform, losing focus
            // runs the full refresh in OnUnFocused.
            if (Device.RuntimePlatform == Device.iOS)
            {
                goodsname.TextChanged += OnTextChanged;
            }
            // On leaving the name field, tags, goods details and chips are reloaded in one go.
            goodsname.Unfocused += OnUnFocused;
            Layout_CustomizeCell goodscell = new Layout_CustomizeCell("商品名称:", goodsname,true);
            Layout_CustomizeCell goodstags = new Layout_CustomizeCell("商品标签:", btnLayout);
            
            //--------------    商品名称及商品标签    --------------

            //--------------    选择仓库及库位    --------------
            labunit = new Label {Text="单位", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center };
            // This frame holds labunit next to the quantity field. Tapping it (taphas) opens the
            // unit overlay.
            var framed = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            HeightRequest=46,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                            Children=
                             {
                                 labunit,
                             }
                        }
                    },
                },

                HasShadow=false,
                Padding=0,
                Margin=0,
                WidthRequest=46
                 
            };
            // Starts at "0" so the handler below and OnCommit always have a number to parse.
            quantity = new Layout_StyleNoneEntry();
            quantity.Text = "0";
            quantity.Keyboard = Keyboard.Numeric;
            var quantitylayout = new Layout_StockInQuantityCell("入库数量:",quantity,true,framed);
            // Runs after each edit. Every assignment to quantity.Text inside it raises TextChanged
            // again, so the handler runs again on the corrected value.
            quantity.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                // A cleared field becomes "0" instead of staying blank.
                if (string.IsNullOrWhiteSpace(quantity.Text))
                {
                    quantity.Text = "0";
                }

                // Splitting on '.' counts the decimal points. For example, "1.2.3" gives 3 parts,
                // so the text goes back to the previous value, while "1.2" gives 2 parts and is
                // kept.
                var valueParts = e.NewTextValue.Split('.');
                int count = valueParts.ToList().Count;
                if (count > 2)
                    quantity.Text = e.OldTextValue;

                //保留两位小数
                if (Normal.Globe.IsDecimal(quantity.Text))
                {
                    // Text without a point is rewritten as its decimal value, which removes
                    // leading zeros. For example, typing 5 after the default "0" gives "05", which
                    // becomes "5". Text with a point is left alone so that "3." can be typed on
                    // the way to "3.5".
                    var priceDecimal = Convert.ToDecimal(quantity.Text);
                    if (!(quantity.Text.Contains(".")))
                    {
                        quantity.Text = priceDecimal.ToString();
                    }
                }
               


            };
            unit = new Layout_StyleNoneEntry();
            var unitcell = new Layout_CustomizeCell("商品单位:", unit,true);
           
            // Shows Globe.MoneyName beside the price field.
            Label hasunit = new Label { Text =Globe.MoneyName, FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center };
            // Uses the page background colour for both fill and outline, so this frame shows no
            // border.
            var frame = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            HeightRequest=46,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                            Children=
                             {
                                 hasunit,
                             }
                        }
                    },
                },

                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46,
                BackgroundColor = StyleKit.BackgroundColor,
                OutlineColor=StyleKit.BackgroundColor

            };

            // Starts at "0". Because the handler below never leaves it blank, the price checks in
            // OnCommit always run.
            price = new Layout_StyleNoneEntry();
            price.Text = "0";
            // Works like the quantity handler: a blank field becomes "0", a second decimal point
            // is undone, and text without a point loses its leading zeros.
            price.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (string.IsNullOrWhiteSpace(price.Text))
                {
                    price.Text = "0";
                }

                var valueParts = e.NewTextValue.Split('.');
                int count = valueParts.ToList().Count;
                if (count > 2)
                    price.Text = e.OldTextValue;

                //保留两位小数
                if (Normal.Globe.IsDecimal(price.Text))
                {
                    var priceDecimal = Convert.ToDecimal(price.Text);
                    if (!(price.Text.Contains(".")))
                    {
                        price.Text = priceDecimal.ToString();
                    }
                }



            };
            price.Keyboard = Keyboard.Numeric;
            var pricelayout = new Layout_StockInQuantityCell("预售价格:", price, false, frame);

            //商品编码
            code= new Layout_StyleNoneEntry();
            var codelayout = new Layout_CustomizeCell("商品编码:", code);
            // This label's frame (brframe) opens the barcode scanner through tapscan, and the
            // result goes into brcode.
            Label brimg = new Label { Text = "扫码", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center };
            var brframe = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            HeightRequest=46,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                            Children=
                             {
                                 brimg,
                             }
                        }
                    },
                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };
            // The barcode entry sits beside the scan frame. It can also be typed by hand.
            brcode = new Layout_StyleNoneEntry();
            var brcodelayout = new Layout_StockInQuantityCell("商品条码:",brcode,false,brframe);

            internalno= new Layout_StyleNoneEntry();
            var internallayout = new Layout_CustomizeCell("内部单号:", internalno);

            externalno = new Layout_StyleNoneEntry();
            var externallayout = new Layout_CustomizeCell("外部单号:", externalno);

            shipment = new Layout_StyleNoneEntry();
            var logisticslayout = new Layout_CustomizeCell("物流单号:", shipment);
           
             // The add label for the warehouse row. Its frame (scanframe) opens the warehouse page
             // after a permission check.
             Label scanimg = new Label { Text = "添加", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center };

            var scanframe = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            HeightRequest=46,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                            Children=
                             {
                                 scanimg,
                             }
                        }
                    },
                },


                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };

            warehouse = new Layout_StyleNonePicker("请选择");
            // Choosing a warehouse reloads the bin list in OnWareHouseSelected.
            warehouse.SelectedIndexChanged += OnWareHouseSelected;

            var warehouselayout = new Layout_StockInQuantityCell("选择仓库:",warehouse,false,scanframe);

            // The add label for the bin row. Its frame (binAddFrame) opens BinAdd, but only once a
            // warehouse has been chosen.
            Label binAddLabel = new Label { Text = "添加", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center };
            var binAddFrame = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            HeightRequest=46,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                            Children=
                             {
                                 binAddLabel,
                             }
                        }
                    },
                },

                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };

            bins = new Layout_StyleNonePicker("请选择");

            var binlayout = new Layout_StockInQuantityCell("选择库位:", bins, false, binAddFrame);
            // Clearing or rebuilding the items can fire this event with SelectedIndex set to -1,
            // which is why the guard below is needed. Only a real selection overwrites _binname,
            // so the name survives a rebuild and OnWareHouseSelected can select it again.
            bins.SelectedIndexChanged+= (object sender, EventArgs e) =>
            {
               
                if (bins.Items!=null &&bins.Items.Count!=0&&bins.SelectedIndex!=-1)
                {
                    
                    _binname = bins.Items[bins.SelectedIndex];
                   
                }
            };

            // The switch row starts disabled and greyed. GetGoodsInfo turns it on once the goods
            // found have batches.
            switchs = new Switch();
            switchlayout = new Layout_CustomizeSwitchCell("历史批次:", switchs);
            switchlayout.IsEnabled = false;
            switchlayout.BackgroundColor = Color.FromHex("f5f5f5");

            // Filled by the switch's Toggled handler that GetGoodsInfo adds. It stays disabled
            // until the switch is turned on.
            batchPicker = new Layout_StyleNonePicker("请选择");
            batchPicker.WidthRequest = 240;
            batchPicker.IsEnabled = false;
            batchLayout = new Layout_CustomizeCell("选择批次:", batchPicker);
            batchLayout.IsEnabled = false;
            batchLayout.BackgroundColor = Color.FromHex("f5f5f5");
            // The chosen entry is parsed back into batchID.
            batchPicker.SelectedIndexChanged += OnBatchSelected;



            //--------------    选择仓库及库位    --------------

            //--------------    商品图片    --------------
            img1 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };
            // Each slot is ScreenWidth/3.4 square, so three fit in one row with space left over.
            // For example, a width of 375 gives about 110 per slot, 330 in all.
            img2 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };
            img3 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };
            //--------------    商品图片    --------------

			//--------------    确认点击 -------------------------
			btnCommit = new Button { Text = "确 认", TextColor = Color.White, BackgroundColor = StyleKit.BarBackgroundColor, CornerRadius = 0, WidthRequest = Globe.ScreenWidth, HeightRequest = 46, FontSize = 0.4 * Normal.Globe.Rem, Margin = 0 };

			// OnCommit does all validation and submission synchronously on the UI thread.
			btnCommit.Clicked += OnCommit;
			//--------------    确认点击 -------------------------

			//----商品照片
			StackLayout imgsLayout = new StackLayout { Padding = new Thickness(0, 5, 0, 5), BackgroundColor = Color.White };
			var imgname = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0, 0, 0) };
			// A white asterisk on a white background takes up space without showing, so this label
			// lines up with the other rows.
			imgname.Children.Add(new Label { Text = "*", TextColor = Color.White, FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center });
			imgname.Children.Add(new Label { Text = "商品照片:", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "" }); imgsLayout.Children.Add(imgname);
			StackLayout imgLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
			imgLayout.Children.Add(img1);
			imgLayout.Children.Add(img2);
			imgLayout.Children.Add(img3);
			imgsLayout.Children.Add(imgLayout);

			//----备注
			etitor = new Editor { HeightRequest = 100 };
			var frameEditor = new Frame { Content = etitor, Margin = new Thickness(20, 5, 20, 5), Padding = 0, HasShadow = false, CornerRadius = 10, BackgroundColor = Color.White, OutlineColor = Color.FromHex("9d9d9d") };
			// On Android the editor frame is transparent instead of white.
			if (Device.RuntimePlatform == Device.Android)
			{
				frameEditor.BackgroundColor = Color.Transparent;
			}
			StackLayout remarksLayout = new StackLayout { Padding = new Thickness(0, 5, 0, 5), BackgroundColor = Color.White };
			var remakname = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0, 0, 0) };
			remakname.Children.Add(new Label { Text = "*", TextColor = Color.White, FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "", VerticalOptions = LayoutOptions.Center });
			remakname.Children.Add(new Label { Text = "备注:", FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "" }); remarksLayout.Children.Add(remakname);
			StackLayout remarksLayout2 = new StackLayout();
			remarksLayout2.Children.Add(frameEditor);
			remarksLayout.Children.Add(remarksLayout2);

			// ALL
			Grid add = new Grid
			{
				Padding = 0,
				Margin = 0,
				RowSpacing = 1,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					
				},

				ColumnDefinitions =
				{
					new ColumnDefinition {Width =Globe.ScreenWidth},
				}

			};
			// Rows 0-14 in display order: name, tags, quantity, price, batch switch, batch picker,
			// photos, codes, order numbers, warehouse, bin, and then remarks.
			add.Children.Add(goodscell, 0, 0);
			add.Children.Add(goodstags, 0, 1);
			add.Children.Add(quantitylayout, 0, 2);
			add.Children.Add(pricelayout, 0, 3);
			add.Children.Add(switchlayout, 0, 4);
			add.Children.Add(batchLayout, 0, 5);

			add.Children.Add(imgsLayout, 0, 6);
			add.Children.Add(codelayout, 0, 7);
			add.Children.Add(brcodelayout, 0, 8);
			add.Children.Add(internallayout, 0, 9);
			add.Children.Add(externallayout, 0, 10);
			add.Children.Add(logisticslayout, 0, 11);
			add.Children.Add(warehouselayout, 0, 12);
			add.Children.Add(binlayout, 0, 13);

			// 备注
			add.Children.Add(remarksLayout, 0, 14);

			//-----------------------主体-------------------------

			scal = new ScrollView { Padding = 0, Margin = 0, Content = new StackLayout { Children = { add} } };



            //输入规格弹框
            var lyout = new RelativeLayout();

            //灰色背景
            var istap = new StackLayout { BackgroundColor = Color.Black, Opacity = 0.5, WidthRequest = Globe.ScreenWidth, HeightRequest = Globe.ScreenHeight, HorizontalOptions = LayoutOptions.Center };
            // Tapping the dimmed backdrop closes the unit overlay. On Android the Content is also
            // switched back to mainlayout, because the overlay is only shown there by making
            // relayout the Content.
            var tapgest = new TapGestureRecognizer();
            tapgest.Tapped += (sender, e) =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    this.Content = mainlayout;
                }
                lyout.IsVisible = false;
            };
            istap.GestureRecognizers.Add(tapgest);

            //内部布局

            StackLayout menuLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Each of these eight common units becomes a tappable chip that copies its text into
            // the combo box. The user can also type a custom unit.
            List<string> unitlist = new List<string>();
            unitlist.Add("千克");
            unitlist.Add("克");
            unitlist.Add("吨");
            unitlist.Add("公斤");
            unitlist.Add("斤");
            unitlist.Add("升");
            unitlist.Add("毫升");
            unitlist.Add("个");
            // Holds the unit waiting to be confirmed. Nothing reaches labunit until the confirm
            // button is pressed.
            var unitentry = new XfxComboBox();
            unitentry.Placeholder = "输入自定义单位";
            unitentry.Margin=new Thickness(0,10,0,0);
            foreach (var item in unitlist)
            {
                var unitlab = new Label { Text=item,TextColor=Color.White,FontSize=0.36*Normal.Globe.Rem,FontFamily= Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",VerticalOptions=LayoutOptions.Center};
                var frameunit = new Frame
                {
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                HeightRequest=30,Orientation=StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Center,
                                Children=
                                {
                                    unitlab,
                                }
                            }
                        },
                    },
                    HasShadow = false,
                    Padding = 0,
                    Margin = 0,
                    WidthRequest = 40,
                    CornerRadius=8,
                    BackgroundColor=StyleKit.BarBackgroundColor
                 
                                   
                };

                // Each chip's handler captures its own unitlab, because a foreach variable is a
                // new variable on each pass, so every chip writes its own text.
                var unittap = new TapGestureRecognizer();
                unittap.Tapped += (sender, e) =>
                  {
                      if (!string.IsNullOrWhiteSpace(unitlab.Text))
                      {
                          unitentry.Text = unitlab.Text;
                      }
                  };
                frameunit.GestureRecognizers.Add(unittap);
                menuLayout.Children.Add(frameunit);


            }

            var unitbottom = new Button { Text= "确 定", FontSize= 0.36 * Normal.Globe.Rem,TextColor=StyleKit.BarBackgroundColor,BackgroundColor=Color.Transparent,HeightRequest=40 };
            // A blank unit is ignored and the overlay stays open. A non-blank one is copied to
            // labunit, which OnCommit sends as goods.Unit, and the overlay closes.
            unitbottom.Clicked += (sender, e) =>
            {
                if (!string.IsNullOrWhiteSpace(unitentry.Text))
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        this.Content = mainlayout;
                    }
                    labunit.Text = unitentry.Text;
                    lyout.IsVisible = false;
                }
                  
            };
            var add1 = new StackLayout
            {
                BackgroundColor=Color.Transparent,
                WidthRequest=300,
                Children=
                {
                    new Label
                    {
                        Text="选择商品单位",FontSize=0.4*Normal.Globe.Rem,FontAttributes=FontAttributes.Bold,FontFamily=Device.RuntimePlatform==Device.iOS? StyleKit.FontFamily.Avenir_Book:"",Margin=new Thickness(0,10,0,0)
                    },

                     new Label
                    {
                        Text="常用单位", TextColor=Color.Gray,FontSize=0.28*Normal.Globe.Rem,FontFamily=Device.RuntimePlatform==Device.iOS? StyleKit.FontFamily.Avenir_Book:""
                    },
                    menuLayout,
                    unitentry,
                    unitbottom,
                }
            };
            // Puts the unit panel in a rounded frame with a silver outline. The frame's padding of
            // 10 makes it 20 wider than the panel's WidthRequest of 300.
            var add0 = new Frame
            {
                Content = add1,
                OutlineColor = Color.Silver,
                HasShadow = false,
                CornerRadius = 8,
                Padding = 10,
                Margin = 0
            };

			// The overlay covers the full screen width and stays hidden until the unit frame is
			// tapped.
			lyout.WidthRequest = Globe.ScreenWidth;
            lyout.IsVisible = false;
            // The backdrop gets only an X constraint at 0, so it sits at the overlay's origin.
            lyout.Children.Add(istap,
            
                Constraint.RelativeToParent((parent) => {

                    return 0;


                })
            );

            // Centres the panel horizontally and places it a sixth of the way down. For example, a
            // parent 375 wide and 667 tall gives x = (375-300)/2-12 = 25.5 and y of about 111.
            lyout.Children.Add(add0,

                 Constraint.RelativeToParent((parent) => {

                     return (parent.Width - 300) / 2 - 12;

                 }),

                 Constraint.RelativeToParent((parent) => {

                     return parent.Height / 6;

                 })
            );
            //输入规格弹框--------------------------------------------------------------------------------------------

            mainlayout = new StackLayout { HeightRequest = Globe.ScreenHeight };
            
            // Puts the form (mainlayout) and the overlay (lyout) at the same origin, with the
            // overlay added last so it draws on top.
            relayout = new RelativeLayout();
            relayout.Children.Add(mainlayout,
           Constraint.RelativeToParent((parent) =>
           {
               // Also sets the page's HeightRequest every time this constraint is evaluated.
               this.HeightRequest = Globe.ScreenHeight;
               return 0;
           })
       );

            // The overlay is added after mainlayout, so when it is visible it lies over the form.
            relayout.Children.Add(lyout,

           Constraint.RelativeToParent((parent) =>
           {

               return 0;
           })
           );


            // The photo taps, the tag tap, the scan tap, the warehouse tap and the bin tap are all
            // attached to their views below.
            TapGestureRecognizer tapimg1, tapimg2, tapimg3, tapimg4, tapscan, taprepo, tapbit;
            tapimg1 = new TapGestureRecognizer();
            tapimg2 = new TapGestureRecognizer();
            tapimg3 = new TapGestureRecognizer();
            tapimg4 = new TapGestureRecognizer();
            tapscan = new TapGestureRecognizer();
            taprepo = new TapGestureRecognizer();
            tapbit = new TapGestureRecognizer();

            // Each slot passes its key "1", "2" or "3" so that Image_UploadAndResize knows which
            // btimg field to update.
            tapimg1.Tapped += async (sender, e) => {
                await Image_UploadAndResize(img1,"1");
            };
            tapimg2.Tapped += async (sender, e) =>
            {
                await Image_UploadAndResize(img2, "2");
            };
            tapimg3.Tapped += async (sender, e) =>
            {
                await Image_UploadAndResize(img3, "3");
            };


            // Tags are looked up by goods name, so the tag page is only opened once a name has
            // been entered.
            tapimg4.Tapped += (sender, e) => {
                
               
                    if (string.IsNullOrWhiteSpace(goodsname.Text))
                    {
                        DisplayAlert("提示", "请先填写商品名称","确定");
                        return;
                    }
                    Navigation.PushAsync(new LabelSelect());
            };
            var taptop = new TapGestureRecognizer();
            // Back button for the custom iOS navigation bar built further down.
            taptop.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this, "返回");
            };
            

            var taphas = new TapGestureRecognizer();
            // On Android the page Content is normally mainlayout, so it is swapped to relayout to
            // make the overlay part of the page. On iOS relayout is already the Content.
            taphas.Tapped += (sender, e) =>
            {
               
                //简单material design 
                if (Device.RuntimePlatform == Device.Android)
                {
                    this.Content = relayout;
                }
                lyout.IsVisible = true;
            };

            // Opens the scanner page. The result fills brcode.
            tapscan.Tapped += async(sender, e) =>
            {
                await QrCode();
            };

            // Opens the warehouse page only if the account has the permission that GetPermission
            // checks by module name. Otherwise GetPermission offers the upgrade page.
            taprepo.Tapped += async (sender, e) =>
            {
                bool Permission = await GetPermission("库存盘点");
                if (Permission)
                {
                    await Navigation.PushAsync(new WarehouseDetails(new WarehouseService_Warehouse(), true));
                }
            };
            // Both a selected index and a remembered static name are needed before a bin can be
            // added.
            tapbit.Tapped += (sender, e) =>
            {
                if (warehouse.SelectedIndex == -1|| string.IsNullOrWhiteSpace(_warehousename))
                {
                    DisplayAlert("提示", "请先选择/添加仓库", "确定");
                    return;
                    
                }
              
                // The new bin is not added here. When this page appears again, OnAppearing reloads
                // the warehouses, which reloads the bins.
                Navigation.PushAsync(new BinAdd(new BinService_BinList(), "新增", true, true));
               
            };

            img1.GestureRecognizers.Add(tapimg1);
            img2.GestureRecognizers.Add(tapimg2);
            img3.GestureRecognizers.Add(tapimg3);
            goodstags.GestureRecognizers.Add(tapimg4);
            topview.GestureRecognizers.Add(taptop);
            framed.GestureRecognizers.Add(taphas);
            brframe.GestureRecognizers.Add(tapscan);
            scanframe.GestureRecognizers.Add(taprepo);
            binAddFrame.GestureRecognizers.Add(tapbit);

            //标题菜单
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                // A screen height of 812 gets a narrower, rounded commit button with 20 units of
                // bottom margin.
                if (Globe.ScreenHeight == 812)//iPhone X 适配
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth-10;
                    btnCommit.Margin=new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }
                
                // iOS hides the system navigation bar and uses a custom bar with topview as the
                // back control. relayout is always the Content, so the overlay works by IsVisible
                // alone.
                NavigationPage.SetHasNavigationBar(this, false);
                scal.Margin = new Thickness(0, -5, 0, 0);
                mainlayout.Children.Add(new Layout_ComplexNavigationBar(topview, "采购入库", new StackLayout()));
                mainlayout.Children.Add(scal);
                mainlayout.Children.Add(btnCommit);

                Content = relayout;
            }
            
            // Android keeps the system navigation bar with a title. The overlay is only attached
            // when taphas swaps the Content to relayout.
            if(Device.RuntimePlatform==Device.Android)
            {
                Title = "采购入库";
                mainlayout.Children.Add(scal);
                mainlayout.Children.Add(btnCommit);
                Content = mainlayout;
            }

        }

        //界面加载时
        protected override void OnAppearing()
        {
            // The order matters: chips are built from Globe.selecttag, then the goods are looked
            // up with those tags, then the warehouses are reloaded, and only then is the
            // remembered warehouse selected again. That selection fires OnWareHouseSelected, which
            // reloads the bins and selects _binname.
            base.OnAppearing();
            // Counts how many times the page has appeared.
            index = index + 1;
           GetGoodsByNameAndTags();
            GetGoodsInfo();
            GetWarehouse();
            AddWarehouseAndBin();
            // Turning the switch on here fires the Toggled handler added in GetGoodsInfo, which
            // fills batchPicker in the same order as goodsInfo.Batchs.
            switchs.IsToggled = switchIstoggled;
            if (switchs.IsToggled && goodsInfo.Batchs != null && goodsInfo.Batchs.Count != 0)
            {
                // p follows each batch's position in the list, so it matches its picker index. For
                // example, if batchID is the third batch, p is 2 when it matches and entry 2 is
                // selected.
                var p = -1;
                foreach (var item in goodsInfo.Batchs)
                {
                    p = p + 1;
                    if (item.ID == batchID)
                    {
                        batchPicker.SelectedIndex = p;
                    }
                }
            }
           
        }

        //------------输入相关操作------------

        /// <summary>
        /// 在输入框有字符被改变时根据输入的商品名称获取商品的标签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            
                // Only refreshes the candidate tags in Globe.tag. The chips and goods details are
                // refreshed when the field loses focus.
                GetGoodsTag();
            

        }
        private void OnUnFocused(object sender, FocusEventArgs e)
        {
            // Loads the tags, then looks up the goods with the current tags, then redraws the
            // chips.
            GetGoodsTag();
            GetGoodsInfo();
            GetGoodsByNameAndTags();
        }

        //------------/输入相关操作------------
        

        /// <summary>
        /// 根据商品名称+标签获取相应的商品
        /// </summary>
        public void GetGoodsByNameAndTags()
        {
            // Despite its name, this method calls no service. It rebuilds the chip row in
            // btnLayout from Globe.selecttag.
            try
            {
                // With selected tags, the row is cleared and gets one chip per tag, and the
                // placeholder is left out.
                if (Normal.Globe.selecttag != null && Normal.Globe.selecttag.Count != 0)
                {
                    btnLayout.Children.Clear();
                    var i = 0;
                    foreach (var item in Normal.Globe.selecttag)
                    {
                        i = i + 1;
                        var Label = new Label { Text = item, TextColor = Color.White, FontSize = 0.4 * Normal.Globe.Rem, FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "" };

                        var frame = new Frame
                        {
                            Content = Label,
                            Margin = 0,
                            Padding = new Thickness(2, 2, 2, 2),

                
                            
    
                            VerticalOptions = LayoutOptions.Center,
                            HasShadow = false,
                            BackgroundColor = Color.FromHex("00BFFF"),

                        };

                        // The first chip gets a 20-unit left margin to match lbtag, and each chip
                        // after it gets 5.
                        if (i == 1)
                        {
                            frame.Margin = new Thickness(20, 10, 0, 10);
                        }
                        else
                        {
                            frame.Margin = new Thickness(5, 10, 0, 10);
                        }
                        btnLayout.Children.Add(frame);


                    }

                }
                else
                {
                    // With no selected tags, the row goes back to showing only the placeholder.
                    if (btnLayout.Children != null && btnLayout.Children.Count != 0)
                    {
                        btnLayout.Children.Clear();
                        btnLayout.Children.Add(lbtag);
                    }

                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user, logged with the method name, and the message is
                // also handed to Globe.Login.
                DisplayAlert("出错啦","填充商品标签出错"+Globe.MessageFormat(e.Message),"确定");
                CYRAFEN.Normal.Globe.LogDebugError("采购入库：根据用户所选商品标签填充时出错【" + e.Message + "】", "StockInC/GetGoodsByNameAndTags");
                Normal.Globe.Login(e.Message);
            }
        }


        /// <summary>
        /// 根据商品名称获取商品相关的信息填充
        /// </summary>
        public void GetGoodsInfo()
        {
            try
            {

                // A blank name skips the lookup, so goodsInfo and the fields keep their earlier
                // values.
                if (string.IsNullOrWhiteSpace(goodsname.Text))
                {
                    return;
                }
                // The goods are matched by name together with the currently selected tags.
                goodsInfo = PurchaseSIService.GetGoodsByNameAndTags(goodsname.Text, Normal.Globe.selecttag.ToArray());

                // Only non-blank server values overwrite unit, code and barcode, so a value the
                // user typed is not cleared by an empty one.
                if (goodsInfo.Goods != null)
                {
                    if (!string.IsNullOrWhiteSpace(goodsInfo.Goods.Unit))
                    {
                        labunit.Text = goodsInfo.Goods.Unit;
                    }
                    if (!string.IsNullOrWhiteSpace(goodsInfo.Goods.Code))
                    {
                        code.Text = goodsInfo.Goods.Code;
                    }
                    if (!string.IsNullOrWhiteSpace(goodsInfo.Goods.Barcode))
                    {
                        brcode.Text = goodsInfo.Goods.Barcode;
                    }
                }
                // Files fill the slots by their position in the list. i also counts null entries,
                // so a null first entry leaves slot 1 unchanged and the next file goes into slot
                // 2.
                if (goodsInfo.Files != null)
                {
                    var i = 0;
                    foreach (var item in goodsInfo.Files)
                    {
                        i++;
                        if (item != null)
                        {
                            // If SourceFormat returns bytes, the image is shown from a stream.
                            // Otherwise Content is used directly as the image source.
                            byte[] imgbytes = ImageSourceFormat.SourceFormat(item.Content);
                            if (i == 1)
                            {
                                // Stores the file ID so that a later delete in this slot can add
                                // it to idlist.
                                img1.ClassId = item.ID.ToString();
                                if (imgbytes != null)
                                {
                                    img1.Source = ImageSource.FromStream(() => new MemoryStream(imgbytes));
                                }
                                else
                                {
                                    img1.Source = item.Content;
                                }

                            }
                            if (i == 2)
                            {
                                img2.ClassId = item.ID.ToString();
                                if (imgbytes != null)
                                {
                                    img2.Source = ImageSource.FromStream(() => new MemoryStream(imgbytes));
                                }
                                else
                                {
                                    img2.Source = item.Content;
                                }
                            }
                            if (i == 3)
                            {
                                img3.ClassId = item.ID.ToString();
                                if (imgbytes != null)
                                {
                                    img3.Source = ImageSource.FromStream(() => new MemoryStream(imgbytes));
                                }
                                else
                                {
                                    img3.Source = item.Content;
                                }
                            }
                            // A fourth non-null file ends the whole method here, before the batch
                            // section below.
                            if (i > 3)
                            {
                                return;
                            }

                        }
                    }



                }
                else
                {
                    // With no files, the slots go back to the upload icon only when goods were
                    // found. The batch controls are disabled and cleared, and the section below
                    // enables them again if batches exist.
                    if (goodsInfo.Goods != null)
                    {
                        img1.Source = StyleKit.Images.Upload;
                        img2.Source = StyleKit.Images.Upload;
                        img3.Source = StyleKit.Images.Upload;
                    }

                    switchlayout.IsEnabled = false;
                    switchlayout.BackgroundColor = Color.FromHex("f5f5f5");
                    batchLayout.IsEnabled = false;
                    batchLayout.BackgroundColor = Color.FromHex("f5f5f5");
                    batchPicker.Items.Clear();
                }

                // With batches, the picker is emptied and the switch is set off but enabled, so
                // the user has to turn it on to see the list.
                if (goodsInfo.Batchs != null && goodsInfo.Batchs.Count != 0)
                {
                    batchPicker.Items.Clear();
                    switchs.IsToggled = false;
                    switchlayout.IsEnabled = true;
                    switchlayout.BackgroundColor = Color.White;
                    batchLayout.IsEnabled = true;
                    batchLayout.BackgroundColor = Color.White;
                    switchs.IsEnabled = true;
                    // This handler fills the batch list when the switch is turned on and empties
                    // it when it is turned off.
                    switchs.Toggled += (object sender, ToggledEventArgs e) =>
                     {
                         if (e.Value == true)
                         {
                             // Turning the switch on records it in the static field and enables
                             // the picker. The list is rebuilt only when empty, so turning it on
                             // again keeps the current entries.
                             switchIstoggled = true;
                             batchPicker.IsEnabled = true;
                             if (batchPicker.Items != null && batchPicker.Items.Count != 0)
                             {
                                 return;
                             }
                             else
                             {
                                 var i = -1;
                                 foreach (var item in goodsInfo.Batchs)
                                 {
                                     i = i + 1;
                                     // Each entry is the batch's Name read as a DateTime and
                                     // written as yyyy-MM-dd, then a space, the batch-number
                                     // prefix and SequenceNO. OnBatchSelected splits this exact
                                     // format, so both places must change together.
                                     var batch = Convert.ToDateTime(item.Name).ToString("yyyy-MM-dd") + " " + "批次号:" + item.SequenceNO;
                                     batchPicker.Items.Add(batch);
                                     // Selects the entry that matches batchname, so the last
                                     // chosen batch is selected again after a rebuild.
                                     if (batchname == batch)
                                     {
                                         batchPicker.SelectedIndex = i;
                                     }
                                 }
                             }
                         }

                         else
                         {
                             // Turning the switch off disables and empties the picker, so the next
                             // time it is turned on the list is rebuilt from goodsInfo.Batchs.
                             batchPicker.IsEnabled = false;
                             batchPicker.Items.Clear();
                         }

                     };
                }
                else
                {
                    // With no batches, the switch is forced off and both rows are disabled and
                    // greyed.
                    switchs.IsToggled = false;
                    switchlayout.IsEnabled = false;
                    switchlayout.BackgroundColor = Color.FromHex("f5f5f5");
                    batchLayout.IsEnabled = false;
                    batchLayout.BackgroundColor = Color.FromHex("f5f5f5");
                    batchPicker.Items.Clear();
                }
            }
            catch (Exception e)
            {
                DisplayAlert("出错啦", "获取当前商品信息失败" + Globe.MessageFormat(e.Message), "确定");
                CYRAFEN.Normal.Globe.LogDebugError("采购入库：获取当前所录入的商品信息／填充商品图片／填充历史批次中出错【" + e.Message + "】", "StockInC/GetGoodsInfo");
                Normal.Globe.Login(e.Message);
            }
        }


        /// <summary>
        /// 根据商品名称获取商品的标签
        /// </summary>
        public void GetGoodsTag()
        {
            // The candidate list is cleared before the try, so a blank name or an error leaves
            // Globe.tag empty.
            Normal.Globe.tag.Clear();
            try
            {
                if (!string.IsNullOrWhiteSpace(goodsname.Text))//输入的商品名称不为空
                {
                    // Each returned tag is added to Globe.tag marked with the checked icon.
                    var GoodsTags = PurchaseSIService.GetGoodsGroupTags(goodsname.Text);
                    if (GoodsTags != null)
                    {
                        foreach (var i in GoodsTags)
                        {
                            var itemtags = new Tags();
                            itemtags.Has = StyleKit.Icons.Checked;
                            itemtags.TagName = i;
                            Normal.Globe.tag.Add(itemtags);
                        }
                    }
                    else
                    {
                        // A null result also clears the selected tags and puts the placeholder
                        // back. An empty but non-null result leaves the selected tags as they
                        // were.
                        Normal.Globe.tag.Clear();
                        Normal.Globe.selecttag.Clear();
                        btnLayout.Children.Clear();
                        btnLayout.Children.Add(lbtag);
                    }
                }
            }
            catch (System.Exception e)
            {
                DisplayAlert("提示", "获取商品标签失败" + Globe.MessageFormat(e.Message), "确定");
                CYRAFEN.Normal.Globe.LogDebugError("采购入库：根据商品名称检索当前商品标签时出错【" + e.Message + "】", "StockInC/OnTextChanged");
                CYRAFEN.Normal.Globe.Login(e.Message);
            }
        }


        /// <summary>
        /// 获取仓库
        /// </summary>
        public void GetWarehouse()
        {
            if (warehouse.Items != null || warehouse.Items.Count != 0)
            {
                // Clearing the items resets the selection, and OnWareHouseSelected ignores an
                // index of -1.
                warehouse.Items.Clear();
            }
            try
            {
                // Names are added in list order, so picker index i refers to warehouseList[i].
                warehouseList = PurchaseSIService.GetWarehouse();
                if (warehouseList != null && warehouseList.Count != 0)
                {
                    foreach (var item in warehouseList)
                    {
                        warehouse.Items.Add(item.Name);
                    }
                }
            }

            catch (Exception e)
            {
                DisplayAlert("出错啦", "查询商品仓库信息失败" + Globe.MessageFormat(e.Message), "确定");
                CYRAFEN.Normal.Globe.LogDebugError("采购入库：获取当前账号下的仓库信息出错【" + e.Message + "】", "StockInC/GetWarehouse");
                Normal.Globe.Login(e.Message);
            }
        }


        /// <summary>
        /// 选择仓库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnWareHouseSelected(object sender, EventArgs e)
        {
            try
            {
                // Clearing or reloading the items fires this event with -1, which is why that
                // value is skipped.
                if (warehouse.SelectedIndex != -1)
                {
                    var warehousename = warehouse.Items[warehouse.SelectedIndex];
                    _warehousename = warehouse.Items[warehouse.SelectedIndex];
                    // The record is found by name. If two warehouses share a name, the first one
                    // is used.
                    var model = warehouseList.FirstOrDefault(t => t.Name == warehousename);

                    // If no record matches, warehouseID and the bin list keep their previous
                    // values.
                    if (model != null)
                    {
                        //仓库ID
                        warehouseID = model.ID;
                        
                        // The bins are reloaded for the chosen warehouse, and the one named in
                        // _binname is selected again if it is still there.
                        bins.Items.Clear();
                        bin = BinService.GetBinOption(model.ID);
                        if (bin != null && bin.Count != 0)
                        {
                            var i = -1;
                            foreach (var item in bin)
                            {
                                i = i + 1;
                                bins.Items.Add(item.Name);
                                if (!string.IsNullOrWhiteSpace(_binname))
                                {
                                    if (_binname == item.Name)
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
                DisplayAlert("出错啦", "获取库位信息失败" + Globe.MessageFormat(ex.Message), "确定");
                CYRAFEN.Normal.Globe.LogDebugError("采购入库：选择仓库后及联库位查询时出错【" + ex.Message + "】", "StockInC/OnWarehouseSelected");
                Normal.Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// 添加新仓库或新库位之后刷新会填充
        /// </summary>
        public void AddWarehouseAndBin()
        {
            // Fetches nothing. It selects, in the freshly loaded picker, the warehouse whose name
            // matches _warehousename, which fires OnWareHouseSelected.
            try
            {
                if (warehouseList == null || warehouseList.Count == 0)
                {
                    return;
                }
                else
                {
                    int i = -1;
                    foreach (var item in warehouseList)
                    {
                        i = i + 1;
                      // The loop does not stop at a match, so with duplicate names the last one is
                      // selected. Errors are swallowed by the empty catch below.
                      if (!string.IsNullOrWhiteSpace(_warehousename) && item.Name == _warehousename)
                        {
                            warehouse.SelectedIndex = i;
                        }

                    
                    }
                }

            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// 选择批次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnBatchSelected(object sender, EventArgs e)
        {
            // Turns the selected entry's text back into a batch ID by reversing the format built
            // in the switch handler.
            try
            {
                if (batchPicker.SelectedIndex != -1)
                {
                    batchname = batchPicker.Items[batchPicker.SelectedIndex];
                    // Splitting on the first character of the batch-number prefix leaves the date
                    // with its trailing space. For example, "D 批次号:7" gives "D " and "7", which is
                    // why the comparison below adds " " to the formatted date.
                    var batch = batchPicker.Items[batchPicker.SelectedIndex].Split('批')[0];
                    var seqno = batchPicker.Items[batchPicker.SelectedIndex].Split(':')[1];


                    // If no batch matches, FirstOrDefault returns null, reading ID throws, the
                    // empty catch swallows the error, and batchID keeps its previous value.
                    batchID = goodsInfo.Batchs.FirstOrDefault(t => Convert.ToDateTime(t.Name).ToString("yyyy-MM-dd") + " " == batch && t.SequenceNO.ToString() == seqno).ID;

                }
            }
            catch (Exception)
            {
            }
        }


        //--------------  依赖服务 -------------------
        public void OnCommit(object sender, EventArgs e)
        {

            // The checks run in order and stop at the first failure, each showing its own message.
            // The zero check runs before the format check but only applies to text that parses.
            if (string.IsNullOrWhiteSpace(goodsname.Text))
            {
                DisplayAlert("提示", "请填写商品名称", "确定");
                return;
            }
            if (string.IsNullOrWhiteSpace(quantity.Text))
            {
                DisplayAlert("提示", "请填写入库数量", "确定");
                return;
            }
            if(Normal.Globe.IsDecimal(quantity.Text) && Normal.Globe.QuantityFormat(quantity.Text) == 0)
            {
                DisplayAlert("提示", "入库数量不可为0", "确定");
                return;
            }
            if (!Normal.Globe.IsDecimal(quantity.Text))
            {
                DisplayAlert("提示", "数量格式不正确", "确定");
                return;
            }
            // The quantity scaled by Globe.QuantityAccuracy must fit in an int. For a factor of
            // 100, 21474837 would give 2147483700, which is more than int.MaxValue (2147483647).
            if (Convert.ToDecimal(quantity.Text) * Normal.Globe.QuantityAccuracy > int.MaxValue)
            {
                DisplayAlert("提示", "数量超出最大限额", "确定");
                return;
            }
            // The price is checked only when non-blank, in the same way against
            // Globe.MoneyAccuracy.
            if (!string.IsNullOrWhiteSpace(price.Text))
            {
                if (!Normal.Globe.IsDecimal(price.Text))
                {
                    DisplayAlert("提示", "价格格式不正确", "确定");
                    return;
                }
                if (Convert.ToDecimal(price.Text) * Normal.Globe.MoneyAccuracy > int.MaxValue)
                {
                    DisplayAlert("提示", "价格超出最大限额", "确定");
                    return;
                }
            }
            // The unit must have been set through the overlay or by the goods lookup. The starting
            // label text counts as missing.
            if (string.IsNullOrWhiteSpace(labunit.Text)||labunit.Text=="单位")
            {
                DisplayAlert("提示", "请填写商品单位", "确定");
                return;
            }





            // Created outside the try so the catch can log goods.ID and the subModel IDs.
            Goods goods = new Goods();
            PurchaseSIService_StockInModel subModel = new PurchaseSIService_StockInModel();

            try
            {

                // Only slots with a new photo are sent. Empty slots are skipped, so the photos
                // from slots 1 and 3 arrive as a list of two.
                List<string> imglist = new List<string>();
                if (btimg1 != null)
                {
                    imglist.Add(btimg1);
                }
                if (btimg2 != null)
                {
                    imglist.Add(btimg2);
                }
                if (btimg3 != null)
                {
                    imglist.Add(btimg3);
                }

                // When the lookup found goods, that object is sent with its own ID, and the form
                // values are written over its fields.
                if (goodsInfo.Goods != null)
                {
                    goods = goodsInfo.Goods;
                }
                //集体信息
                goods.Tag = Normal.Globe.selecttag.ToArray();

                goods.Name = goodsname.Text;
                goods.Unit = labunit.Text;
                goods.Code = code.Text == null ? "" : code.Text;
                goods.Barcode = brcode.Text == null ? "" : brcode.Text;
                goods.Remarks = etitor.Text;
                //获取入库模型
                subModel.Quantity = Normal.Globe.QuantityFormat(quantity.Text);
                subModel.PreSale = Normal.Globe.MoneyFormat(price.Text);
                subModel.InnerNO = internalno.Text == null ? "" : internalno.Text;
                subModel.OutNO = externalno.Text == null ? "" : externalno.Text;
                subModel.LogisticsNO = shipment.Text == null ? "" : shipment.Text;
                subModel.WarehouseID = warehouseID;
                // The selected bin name is mapped to its ID. If none is selected, BinID keeps its
                // default.
                if (bin != null && bins.SelectedIndex != -1)
                {
                    var selectedBinID= bin.FirstOrDefault(t => t.Name == bins.Items[bins.SelectedIndex]).ID;
                    if (selectedBinID != Guid.Empty)
                    {
                        subModel.BinID = selectedBinID;
                    }
                }
               
                if (switchs.IsToggled)
                {
                    subModel.BatchID = batchID;
                }

              
               
                   
                // One call sends the goods, the stock-in details, the new images and the deleted
                // image IDs. The success message and the page pop only run if it does not throw.
                PurchaseSIService.StockIn(goods, subModel, imglist.ToArray(), idlist.ToArray());
              
               
                
                DisplayAlert("提示", "入库成功", "确定");
                Navigation.PopAsync();

            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "入库失败" + Globe.MessageFormat(ex.Message), "确定");
                // The log line records the goods, batch, bin and warehouse IDs that were about to
                // be sent.
                CYRAFEN.Normal.Globe.LogDebugError("入库失败:【" + ex.Message+"】【GoodsID："+goods.ID+"】【BitchID："+subModel.BatchID+"】【BinID："+subModel.BinID+"】【WarehouseID："+subModel.WarehouseID+"】", "StockInC/OnCommit");
                Normal.Globe.Login(ex.Message);
            }

        }
        /// <summary>
        /// Shows an action sheet for one photo slot and, for the chosen action, takes, picks or
        /// deletes the photo. imglis ("1"-"3") picks which btimg field changes.
        /// </summary>
        public async Task Image_UploadAndResize(Image img,string imglis)
        {
            MediaPlugin plugin = new MediaPlugin();
            var action = "";
            try
            {
                
                StoreCameraMediaOptions file = new StoreCameraMediaOptions
                {
                    AllowCropping = true,
                    SaveToAlbum = true
                };
                // On iOS, delete is the destructive button. On Android it is an ordinary choice.
                // Cancelling returns a string that matches none of the three labels, so nothing
                // happens.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    action = await DisplayActionSheet(null, "取消", DELETE, TAKEPHOTO, PICKPHOTO);
                }
                else if(Device.RuntimePlatform==Device.Android)
                {

                    action = await DisplayActionSheet(null, "取消", null, DELETE, TAKEPHOTO, PICKPHOTO);
                }

                
                if (action ==TAKEPHOTO)
                {
                    // Stops with a message if the device has no camera or cannot take photos.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {

                        await DisplayAlert("设备故障", ":( 无相机支持", "确定");
                        return;
                    }


                    // The capture runs on the main thread. TakePhotoAsync returns null when the
                    // user cancels, and the slot is then left unchanged.
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        var savephoto = CrossMedia.Current;
                        var file2 = await savephoto.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                        {
                            Directory = "Sample",
                            Name = "AttachedPersonalID1.jpg",

                        });
                        if (file2 == null)
                        {
                            return;
                        }
                        if (imglis == "1")
                        {
                            // The result of plugin.TakePhoto, passed through
                            // ImageSourceFormat.Base64Format, becomes this slot's upload string.
                            btimg1 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }
                        if (imglis == "2")
                        {
                            btimg2 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }
                        if (imglis == "3")
                        {
                            btimg3 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }

                        
                    }

                        );
                    return;


                }
                if (action == PICKPHOTO)
                {
                    // Stops with a message when picking photos is not supported.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {

                        await DisplayAlert("相册故障", ":( 相册未授权", "确定");
                        return;
                    }


                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        // A null result means the user cancelled, and the slot is left unchanged.
                        // Otherwise the picked file is processed exactly like a camera photo.
                        var file2 = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                        {
                           
                        });
                        if (file2 == null)
                        {
                            return;
                        }

                        if (imglis == "1")
                        {
                            btimg1 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }
                        if (imglis == "2")
                        {
                            btimg2 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }
                        if (imglis == "3")
                        {
                            btimg3 = ImageSourceFormat.Base64Format(plugin.TakePhoto(file2, img));
                        }

                       
                    }

                        );

                    return;
                }

                // Deleting puts the upload icon back, clears the slot's upload string, and records
                // the slot's server image ID, if it has one, in idlist.
                if(action == DELETE)
                {
                    img.Source = StyleKit.Images.Upload;
                    if(imglis == "1")
                    {
                        btimg1 = null;
                        DeleteImgae(img);
                    }
                    if (imglis == "2")
                    {
                        btimg2 = null;
                        DeleteImgae(img);
                    }
                    if (imglis == "3")
                    {
                        btimg3 = null;
                        DeleteImgae(img);
                    }
                }

            }
            catch (Exception e)
            {
                await DisplayAlert("出错啦", "上传照片失败"+ e.Message, "确定");
            }
        }

        /// <summary>
        /// Does nothing when the slot has no ClassId, as with a slot that only held a newly picked
        /// photo. Otherwise ClassId must be valid Guid text, or the Guid constructor throws.
        /// </summary>
        public void DeleteImgae(Image img)
        {
            if (!string.IsNullOrWhiteSpace(img.ClassId))
            {
                var id = new Guid(img.ClassId);
                if (idlist == null || idlist.Count == 0)
                {
                    idlist.Add(id);
                }
                else
                {
                    // Adds the ID only if it is not already in the list, so deleting the same slot
                    // twice sends its ID once.
                    if (!idlist.Where(t=>t==id).Any())
                    {
                        idlist.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// 扫码
        /// </summary>
        public async Task QrCode()
        {
            // Pushes a ZXing scanner page. The first result stops scanning, pops the page and puts
            // the text into brcode.
            ZXing.Net.Mobile.Forms.ZXingScannerPage ScannerPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
            ScannerPage.Title = "条码";
            ScannerPage.OnScanResult += (result) =>
            {

                ScannerPage.IsScanning = false;

                // The pop and the entry update are sent to the main thread because both touch the
                // UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    brcode.Text = result.Text;
                });

            };
            await Navigation.PushAsync(ScannerPage);
        }


        public async Task<bool> GetPermission(string PermissionName)
        {
            try
            {
                // The permission is checked by module name through the SaaS permission service.
                var Permission = CYRAFEN.Service.Common.SaaSPermissionService.GetUserPermissionByModuleName(PermissionName);
                if (!Permission)
                {
                    // If permission is missing, the user is offered the upgrade page. The method
                    // returns false whether or not it is accepted.
                    var act = await DisplayAlert("提示", "需升级权限，请购买／续费VIP", "购买／续费", "取消");
                    if (act)
                    {
                        await Navigation.PushAsync(new CYRAFEN.Views.UploadVip(CYRAFEN.Normal.Globe._Account));
                    }
                   
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // A failed check is shown, handed to Globe.Login, and counted as no permission.
                await DisplayAlert("出错啦", "获取操作权限失败" + Globe.MessageFormat(e.Message), "确定");
                CYRAFEN.Normal.Globe.Login(e.Message);
                return false;
            }

        }

    }
}
