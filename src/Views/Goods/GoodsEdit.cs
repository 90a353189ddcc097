/*
 * Builds a Xamarin.Forms page for creating or editing one goods record: name, tags, unit, code,
 * barcode, up to three photos, remarks and, when editing, the batch pre-sale price. The
 * constructor lays out every control and wires the gestures. OnAppearing then fills the fields
 * from the passed record on the first appearance, redraws the tag chips from the shared
 * Globe.selecttag list, loads stored photos and refetches the record. OnCommit copies the fields
 * into that fetched record and calls GoodsInfoService to save it. Photo slots hold their data in
 * the btimg fields, which Image_UploadAndResize sets and clears. A unit-picker overlay is shown
 * and hidden by switching visibility and, on Android, the page Content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static CYRAFEN.CustomerTag;
using ZALNOVEX.Trans.Trans_Layout;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xfx;
using Xamarin.Forms;
using CYRAFEN.Api.Controls;
using CYRAFEN.Data;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
namespace CYRAFEN.Views.Goods
{
    public class GoodsEdit:ContentPage
    {
        /// <summary>
        /// Public entry fields for the edited values; OnAppearing fills them from _data and
        /// OnCommit reads them back into entity.
        /// </summary>
        public Layout_StyleNoneEntry goodsname;
        public Layout_StyleNoneEntry quantity;
        public Layout_StyleNoneEntry unit;
        public Layout_StyleNoneEntry code;
        public Layout_StyleNoneEntry brcode;
        public Layout_StyleNoneEntry price;
        /// <summary>
        /// Placeholder label shown in btnLayout when no tag is selected; GetGoodsByNameAndTags and
        /// OnTextChanged put this same instance back after clearing the chips.
        /// </summary>
        public Label lbtag;
        public Label labunit;
        /// <summary>
        /// Counts OnAppearing calls; the value 1 marks the first appearance, when the record's
        /// fields, tags and photos are loaded, so that returning from a pushed page does not
        /// overwrite the user's edits.
        /// </summary>
        public int index;

        /// <summary>
        /// Record fetched by GetById on every appearance; OnCommit writes into it and refuses to
        /// save while it is null.
        /// </summary>
        public CYRAFEN.Data.Goods entity;
        public StackLayout btnLayout;
        public ScrollView scal;

        private Button btnCommit;
        private Image img1, img2, img3;

        /// <summary>
        /// Image data for photo slots 1 to 3, either a Base64Format result or the raw stored
        /// string; null means the slot is empty and is left out of the saved attachments.
        /// </summary>
        public string btimg1, btimg2, btimg3;
        public Editor etitor;

        public GoodsInfoService_GoodsInfo _data;
        /// <summary>
        /// Chooses the save call in OnCommit and the grid layout: true shows no batch or price rows
        /// and saves with SaveGoods.
        /// </summary>
        public bool _isNew;
        public RelativeLayout relayout;
        public StackLayout mainlayout;
        /// <summary>
        /// Batch whose name is displayed read-only and whose Id receives the edited pre-sale price
        /// in edit mode.
        /// </summary>
        public BatchInfo _batchs;

        /// <summary>
        /// The action sheet returns the chosen button's text, so these strings are compared by
        /// value in Image_UploadAndResize and must stay identical to the ones passed to
        /// DisplayActionSheet.
        /// </summary>
        string TAKEPHOTO = "拍照";
        string PICKPHOTO = "相册上传";
        string DELETE = "删除";
        /// <summary>
        /// Builds the whole control tree; data, batchs and IsNew are stored for OnAppearing and
        /// OnCommit, and the fields are filled later rather than here.
        /// </summary>
        public GoodsEdit(GoodsInfoService_GoodsInfo data,BatchInfo batchs,bool IsNew)
        {
            _isNew = IsNew;
            _data = data;
            _batchs = batchs;
            // Globe.tag and Globe.selecttag are static and shared with other pages, so each new
            // edit page starts with empty tag lists instead of keeping a previous page's
            // selection.
            Globe.tag = new ObservableCollection<Tags>();
            Globe.selecttag = new List<string>();
            BackgroundColor = Color.FromHex("EDECF2");

            var goBack = new Layout_BackBarButton();

            goodsname = new Layout_StyleNoneEntry();
            var goodsnameCell = new Layout_CustomizeCell("商品名称:", goodsname,true);

            lbtag = new Label
            {
                Text = "点击添加",
                TextColor = Color.Gray,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                Margin=new Thickness(20,5,0,0),
                VerticalOptions= LayoutOptions.Center
            };

            // Holds either the placeholder label or one chip per selected tag; its fixed height of
            // 46 keeps the row from collapsing when chips are swapped.
            btnLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 46,
                Children = { lbtag}
            };

            var tagCell = new Layout_CustomizeCell("商品标签:", btnLayout,false);

            // Shows the record's unit beside the quantity entry, falling back to a placeholder
            // word when the unit is blank or whitespace.
            labunit = new Label
            {
                Text = string.IsNullOrWhiteSpace(data.Unit)?"单位":data.Unit,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions=LayoutOptions.Center
            };

            var cellFrame = new Frame()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest=46,
                            Orientation=StackOrientation.Horizontal,
                            HorizontalOptions=LayoutOptions.Center,
                            Children={labunit}
                        }
                    }
                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };

            quantity = new Layout_StyleNoneEntry {Keyboard=Keyboard.Numeric };
         var quantityCell = new Layout_StockInQuantityCell("告警数量:",quantity, false, cellFrame);

            unit = new Layout_StyleNoneEntry();
            var unitCell = new Layout_CustomizeCell("商品单位:", unit,false);
            // Unit cannot be typed; it is set only by the confirm button of the unit-picker
            // overlay, which a tap on unitCell opens.
            unit.IsEnabled = false;

            code = new Layout_StyleNoneEntry();
            var codeCell = new Layout_CustomizeCell("商品编码:", code,false);

            var scanlab = new Label
            {
                Text = "扫码",
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };

            var scanFrame = new Frame()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest=46,
                            Orientation=StackOrientation.Horizontal,
                            HorizontalOptions=LayoutOptions.Center,
                            Children={scanlab}
                        }
                    }
                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46
            };

            brcode = new Layout_StyleNoneEntry();
            // The barcode cell carries scanFrame as its side element; the tap recognizer added to
            // scanFrame further down opens the scanner.
            var brcodeCell = new Layout_StockInQuantityCell("商品条码:", brcode, false, scanFrame);

            // Read-only display of the batch name; it is added to the grid only in edit mode.
            var entry = new Layout_StyleNoneEntry { Text = batchs.BatchName};
            var entryCell = new Layout_CustomizeCell("批次时间:", entry,false);
            entryCell.BackgroundColor = StyleKit.BackgroundColor;
            entryCell.IsEnabled = false;

            var lbmony = new Label
            {
                Text = Globe.MoneyName,
                FontSize = 0.4 * Globe.Rem,
                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                VerticalOptions = LayoutOptions.Center
            };

            var moneyFrame = new Frame()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest=46,
                            Orientation=StackOrientation.Horizontal,
                            HorizontalOptions=LayoutOptions.Center,
                            Children={lbmony}
                        }
                    }
                },
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                WidthRequest = 46,
                BackgroundColor = StyleKit.BackgroundColor,
                OutlineColor = StyleKit.BackgroundColor
            };

            // Starts at "0" when the string form of PreSale is blank, otherwise at PreSale cast to
            // decimal and formatted by Globe.MoneyAccuracyFormat.
            price = new Layout_StyleNoneEntry { Text= string.IsNullOrWhiteSpace(batchs.PreSale.ToString())?"0":Globe.MoneyAccuracyFormat((decimal)batchs.PreSale) };
            // Normalises typed prices; each assignment to price.Text here raises TextChanged
            // again, and the loop ends because the rewritten text is already in normal form on the
            // next pass.
            price.TextChanged += (sender, e) =>
            {
                // An emptied field becomes "0", so later parsing and the ChangeBatchPrePrice call
                // never see a blank price.
                if (string.IsNullOrWhiteSpace(price.Text))
                {
                    price.Text = "0";
                }
                // More than one decimal point, e.g. "12.5.3" splitting into three parts, reverts
                // the field to its previous text.
                var strArray = e.NewTextValue.Split('.').ToList();
                if (strArray.Count > 2)
                {
                    price.Text = e.OldTextValue;
                }
                // A whole number is round-tripped through decimal to drop leading zeros, e.g.
                // "007" becomes 7 and then "7"; text with a point is left alone so a trailing
                // "12." can still be typed.
                if (Globe.IsDecimal(price.Text))
                {
                    var d = Convert.ToDecimal(price.Text);
                    var judge = price.Text.Contains(".");
                    if (!judge)
                    {
                        price.Text = d.ToString();
                    }
                }
            };
            price.Keyboard = Keyboard.Numeric;
            var priceCell = new Layout_StockInQuantityCell("预售价格:", price, false, moneyFrame);

            // Each photo slot is sized to a third of the screen width divided by 3.4 so three fit
            // on one row; the upload image marks an empty slot.
            img1 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };
            img2 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };
            img3 = new Image { Source = StyleKit.Images.Upload, WidthRequest = Globe.ScreenWidth / 3.4, HeightRequest = Globe.ScreenWidth / 3.4 };

            var imgLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 5, 0, 5),
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                       Padding=new Thickness(10,0,0,0),
                        Children =
                        {
                            new Label
                            {
                                // A white asterisk on a white background occupies the same space
                                // as a visible required-field marker and aligns this label with
                                // the other cells.
                                Text = "*",
                                TextColor = Color.White,
                                FontSize = 0.4 * Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                                VerticalOptions = LayoutOptions.Center
                            },
                            new Label
                            {
                                Text = "商品照片:",
                                FontSize = 0.4 * Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions=LayoutOptions.Center,
                        Children =
                        {
                            img1,img2,img3
                        }
                    }
                }
            };

            // Free-text remarks; filled from _data.Remarks on the first appearance in edit mode
            // and saved as entity.Remarks.
            etitor = new Editor {HeightRequest=100 };
            var etitorFrame = new Frame { Content = etitor, Margin = new Thickness(20, 5, 20, 5),Padding=0 ,HasShadow=false,CornerRadius=10,OutlineColor= Color.FromHex("9d9d9d") };
            etitorFrame.BackgroundColor = Color.White;

            var remarksLayout = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                       Padding=new Thickness(10,0,0,0),
                        Children =
                        {
                            new Label
                            {
                                Text = "*",
                                TextColor = Color.White,
                                FontSize = 0.4 * Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                                VerticalOptions = LayoutOptions.Center
                            },
                            new Label
                            {
                                Text = "备注:",
                                FontSize = 0.4 * Globe.Rem,
                                FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                            }
                        }
                    },
                    new StackLayout
                    {Children={etitorFrame } }
                }
            };

            // One column as wide as the screen; each row auto-sizes to its cell, and the rows used
            // depend on IsNew below.
            var mainGrid = new Grid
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
                    new RowDefinition { Height = GridLength.Auto }

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width= Globe.ScreenWidth}
                }
            };

            // Name, tags, unit, code and barcode occupy rows 0 to 4 in both modes.
            mainGrid.Children.Add(goodsnameCell, 0, 0);
            mainGrid.Children.Add(tagCell, 0, 1);
            mainGrid.Children.Add(unitCell, 0, 2);
            mainGrid.Children.Add(codeCell, 0, 3);
            mainGrid.Children.Add(brcodeCell, 0, 4);
            // New goods skip the batch and price rows, so photos and remarks move up to rows 5 and
            // 6; editing puts batch and price in rows 5 and 6 and pushes photos and remarks to
            // rows 7 and 8.
            if (IsNew == true)
            {
                mainGrid.Children.Add(imgLayout, 0, 5);
                mainGrid.Children.Add(remarksLayout, 0, 6);
            }
            else
            {
                mainGrid.Children.Add(entryCell, 0, 5);
                mainGrid.Children.Add(priceCell, 0, 6);
                mainGrid.Children.Add(imgLayout, 0, 7);
                mainGrid.Children.Add(remarksLayout, 0, 8);
            }

            // OnCommit runs on every click; it disables this button while saving and enables it
            // again afterwards.
            btnCommit = new Layout_BottomButton("确 认");
            btnCommit.Clicked += OnCommit;

            // Overlay for choosing a unit: a dimmed backdrop with a centred card, hidden until
            // unitCell is tapped.
            RelativeLayout lyout = new RelativeLayout();

            // Half-transparent black backdrop covering the screen; tapping it closes the picker
            // without changing the unit.
            var rlayout = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                WidthRequest = Globe.ScreenWidth,
                HeightRequest = Globe.ScreenHeight,
                HorizontalOptions = LayoutOptions.Center,
                GestureRecognizers =
                {
                    new TapGestureRecognizer
                    {
                        // On Android the page shows mainlayout on its own while the picker is
                        // closed, so closing also switches Content back; iOS keeps relayout as
                        // Content and only hides the overlay.
                        Command=new Command(()=>
                        {
                            if(Device.RuntimePlatform==Device.Android)
                            {
                                Content = mainlayout;
                            }
                            lyout.IsVisible = false;
                        })
                    }
                }
            };

            // Row of quick-pick unit chips built from alist; each chip only copies its text into
            // the combo box, and nothing reaches the unit field until the confirm button is
            // pressed.
            var cellayout = new StackLayout { Orientation = StackOrientation.Horizontal};
            List<string> alist = new List<string>();
            alist.Add("千克");
            alist.Add("克");
            alist.Add("吨");
            alist.Add("公斤");
            alist.Add("斤");
            alist.Add("升");
            alist.Add("毫升");
            alist.Add("个");
            // Combo box where the user types a custom unit or receives a chip's text; its content
            // is what the confirm button copies into unit.
            var unitentry = new XfxComboBox() {Placeholder= "输入自定义单位", Margin= new Thickness(0,10,0,0) };
            foreach (string s in alist)
            {
                var unitlab = new Label
                {
                    Text = s,
                    TextColor = Color.White,
                    FontSize = 0.36 * Globe.Rem,
                    FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "",
                    VerticalOptions = LayoutOptions.Center
                };

                var unitframe = new Frame()
                {
                    Content = new StackLayout()
                    {
                        Children =
                    {
                        new StackLayout()
                        {
                            HeightRequest=30,
                            Orientation=StackOrientation.Horizontal,
                            HorizontalOptions=LayoutOptions.Center,
                            Children={unitlab}
                        }
                    }
                    },
                    HasShadow = false,
                    Padding = 0,
                    Margin = 0,
                    WidthRequest = 40,
                    CornerRadius = 8,
                    BackgroundColor = StyleKit.BarBackgroundColor,
                   
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            // The closure captures this iteration's unitlab, so each chip fills in
                            // its own text.
                            Command=new Command(()=>
                            {
                              if(!string.IsNullOrWhiteSpace(unitlab.Text))
                              {
                                    unitentry.Text = unitlab.Text;
                                    }
                             })
                        }
                    }
                };
                cellayout.Children.Add(unitframe);
            }
           

      
            var gobackbtn = new Button
            {
                Text = "确 定",
                FontSize = 0.36 * Globe.Rem,
                TextColor= StyleKit.BarBackgroundColor,
                BackgroundColor = Color.Transparent,
                
                HeightRequest=40
            };
            // A blank combo box leaves the picker open and the unit unchanged; otherwise the text
            // becomes the unit and the overlay closes, restoring mainlayout as Content on Android.
            gobackbtn.Clicked += (sender, e) =>
            {
                if(!string.IsNullOrWhiteSpace(unitentry.Text))
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        Content = mainlayout;
                    }
                    unit.Text = unitentry.Text;
                    lyout.IsVisible = false;
                }
            };

            // Fixed 300 width; the horizontal constraint for borderFrame subtracts the same 300 to
            // centre the card.
            var chosesLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest=300,
                Children =
                {
                    new Label
                    {
                        Text="选择商品单位",
                        FontSize=0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        Margin=new Thickness(0,10,0,0)
                    },
                    new Label
                    {
                        Text="常用单位",
                        TextColor=Color.Gray,
                        FontSize=0.28*Globe.Rem,
                        FontFamily = Device.RuntimePlatform == Device.iOS ? StyleKit.FontFamily.Avenir_Book : ""
                    },
                    cellayout,
                    unitentry,
                    gobackbtn
                }
            };

            var borderFrame = new Frame()
            {
                Content = chosesLayout,
                OutlineColor = Color.Silver,
                HasShadow=false,
                CornerRadius = 8,
                Padding = 10,
                Margin = 0
            };

            lyout.WidthRequest = Globe.ScreenWidth;
            lyout.IsVisible = false;
            // Backdrop at the parent's left edge; its own width and height requests make it cover
            // the screen.
            lyout.Children.Add(rlayout, Constraint.RelativeToParent((parent) => { return 0; }));
            // Card position: x is (parent width − 300) / 2 − 12 and y is a sixth of the parent
            // height, e.g. a 375 by 812 parent gives x = 25.5 and y ≈ 135.3.
            lyout.Children.Add(borderFrame, Constraint.RelativeToParent((parent) => { return (parent.Width - 300) / 2 - 12; }), Constraint.RelativeToParent((parent) => { return parent.Height / 6; }));

            // Stack holding the navigation bar (iOS only), the scrolling form and the commit
            // button; on Android it is the page Content except while the picker is open.
            mainlayout = new StackLayout { HeightRequest = Globe.ScreenHeight };
            relayout = new RelativeLayout();
            // The x constraint also sets the page's HeightRequest to the screen height on each
            // layout pass before placing mainlayout at 0.
            relayout.Children.Add(mainlayout, Constraint.RelativeToParent((parent) => 
            {
                HeightRequest = Globe.ScreenHeight;
                return 0;
            }));
            // Added after mainlayout so the overlay draws above the form when visible.
            relayout.Children.Add(lyout, Constraint.RelativeToParent((parent) => { return 0; }));

            // One recognizer per tappable element; each photo slot passes its own Image and slot
            // key to Image_UploadAndResize, and the key picks which btimg field is written.
            var addOne = new TapGestureRecognizer();
            var addTwo = new TapGestureRecognizer();
            var addThree = new TapGestureRecognizer();
            var editTag = new TapGestureRecognizer();
            var goback = new TapGestureRecognizer();
            var showBottom = new TapGestureRecognizer();
            var scanTap = new TapGestureRecognizer();
            img1.GestureRecognizers.Add(addOne);
            img2.GestureRecognizers.Add(addTwo);
            img3.GestureRecognizers.Add(addThree);
            tagCell.GestureRecognizers.Add(editTag);
            goBack.GestureRecognizers.Add(goback);
            unitCell.GestureRecognizers.Add(showBottom);
            scanFrame.GestureRecognizers.Add(scanTap);

            addOne.Tapped += async (object sender, EventArgs e) =>
            {
                await Image_UploadAndResize(img1,"1");
            };

            addTwo.Tapped += async (object sender, EventArgs e) =>
            {
                await Image_UploadAndResize(img2,"2");
            };

            addThree.Tapped += async (object sender, EventArgs e) =>
            {
                await Image_UploadAndResize(img3,"3");
            };

            // Tag selection opens LabelSelect only after a goods name is entered; the chips are
            // redrawn from Globe.selecttag when this page appears again.
            editTag.Tapped += (object sender, EventArgs e) =>
              {
                  if(string.IsNullOrWhiteSpace(goodsname.Text))
                  {
                      DisplayAlert("提示", "请先填写商品名称", "确定");
                      return;
                  }
                  Navigation.PushAsync(new LabelSelect());
              };

            // Pops this page when the custom back control on the iOS navigation bar is tapped.
            goback.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this, "返回");
            };

            // Android needs Content switched to relayout so the overlay is part of the visual
            // tree; iOS already shows relayout and only the overlay's visibility changes.
            showBottom.Tapped += (object sender, EventArgs e) =>
              {
                  if(Device.RuntimePlatform==Device.Android)
                  {
                      Content = relayout;
                  }
                  lyout.IsVisible = true;
              };

            // Pushes a ZXing scanner page; the first result stops scanning, pops the scanner and
            // writes the scanned text into the barcode entry.
            scanTap.Tapped += async (object sender, EventArgs e) =>
            {
                    var ScannerPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
                    ScannerPage.Title = "条码";
                    ScannerPage.OnScanResult += (result) =>
                    {
                        ScannerPage.IsScanning = false; // 停止扫描

                        // The scan callback's UI work is marshalled to the main thread because it
                        // pops a page and sets an entry's text.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PopAsync();
                            brcode.Text = result.Text;
                        });
                    };


                    await Navigation.PushAsync(ScannerPage);
            };

            // The form grid is wrapped in a scroll view limited to the screen height, so long
            // content scrolls while the commit button stays below it.
            scal = new ScrollView {Padding= 0, Margin = 0, HeightRequest= Globe.ScreenHeight, Content = new StackLayout() { Children = { mainGrid } } };

            // iOS hides the system navigation bar and draws its own bar with goBack, then uses
            // relayout as Content throughout; Android keeps the system bar and starts with
            // mainlayout as Content.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Title = "返回";
                // When Globe.ScreenHeight equals exactly 812, the commit button is narrowed by 10,
                // rounded and lifted 20 from the bottom.
                if(Globe.ScreenHeight==812)
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth - 10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20);
                    btnCommit.CornerRadius = 22;
                }
                NavigationPage.SetHasNavigationBar(this, false);
                scal.Margin = new Thickness(0, -5, 0, 0);
                mainlayout.Children.Add(new Layout_ComplexNavigationBar(goBack, "详情", new StackLayout()));
                mainlayout.Children.Add(scal);
                mainlayout.Children.Add(btnCommit);
                Content = relayout;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Title = "详情";
                mainlayout.Children.Add(scal);
                mainlayout.Children.Add(btnCommit);
                Content = mainlayout;
            }

        }

        /// <summary>
        /// Runs on every appearance, including returns from LabelSelect and the scanner; the index
        /// counter keeps the one-time loads from repeating.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            index++;
            // Only in edit mode and only on the first appearance are the fields and tags copied
            // from _data; later appearances keep whatever the user has changed.
            if(_isNew==false&&index==1)
            {
                goodsname.Text = _data.Name;
                unit.Text = _data.Unit;
                code.Text = _data.Code;
                brcode.Text = _data.Barcode;
                etitor.Text = _data.Remarks;
                var tags = _data.Tag.ToList();
                // The first tag equal to "系统默认" is removed and is neither shown nor saved; any
                // other tags become checked entries in Globe.tag and Globe.selecttag.
                var delete= tags.FirstOrDefault(t => t == "系统默认");
                if (delete != null)
                {
                    tags.Remove(delete);
                }
                if (tags != null && tags.Count != 0)
                {
                    foreach (var t in tags)
                    {
                        var item = new Tags();
                        item.TagName = t;
                        item.Has =StyleKit.Icons.Checked;
                        Globe.tag.Add(item);
                        Globe.selecttag.Add(t);
                    }
                }

            }
            // Removing before adding keeps exactly one OnTextChanged subscription on iOS although
            // OnAppearing runs many times; on Android name changes do not trigger a tag refetch.
            if (Device.RuntimePlatform == Device.iOS)
            {
                goodsname.TextChanged -= OnTextChanged;
                goodsname.TextChanged += OnTextChanged;
            }
            // Redraws the tag chips every time so changes made to Globe.selecttag while another
            // page was on top show when this page returns.
            GetGoodsByNameAndTags();
            // Stored photos load only on the first appearance so photos picked in this session are
            // not replaced on later appearances.
            if (index == 1)
                GetAttachFiles();
            // The record is refetched on every appearance, so OnCommit writes into the latest
            // server copy of it.
            GetById();
        }

        /// <summary>
        /// On failure entity keeps its previous value, null before the first success, so OnCommit
        /// then refuses to save; the error text is also passed to Globe.Login.
        /// </summary>
        public void GetById()
        {
            try
            {
                entity = GoodsInfoService.GetByID(_data.ID);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", ex.Message, "确定");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// Validates, copies the form into entity and saves; both error paths return before the
        /// button is disabled.
        /// </summary>
        public void OnCommit(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(goodsname.Text))
            {
                DisplayAlert("提示", "请填写商品名称", "确定");
                return;
            }
            if (entity == null)
            {
                DisplayAlert("出错啦", "没有取得商品信息，请返回后重试", "确定");
                return;
            }
            // Tags are taken from the shared Globe.selecttag, not from the chips on screen, so
            // they match what the tag page last selected or OnTextChanged last fetched.
            entity.Name = goodsname.Text;
            entity.Tag = Globe.selecttag.ToArray();
            entity.Unit = unit.Text;
            entity.Code = code.Text;
            entity.Barcode = brcode.Text;
            entity.Remarks = etitor.Text;
            // Filled slots are gathered in slot order and empty ones skipped, so clearing slot 1
            // while slot 2 is filled makes slot 2's image the first attachment.
            var attach = new List<string>();
            if (btimg1 != null)
            {
                attach.Add(btimg1);
            }
            if (btimg2 != null)
            {
                attach.Add(btimg2);
            }
            if (btimg3 != null)
            {
                attach.Add(btimg3);
            }
            try
            {
                // The button stays disabled during the service calls and is re-enabled on both the
                // success and the failure path.
                btnCommit.IsEnabled = false;
                // New goods go to SaveGoods with no price change; edits go to EditSaveGoods, then
                // the batch price is sent, so a failure in the second call arrives after the
                // record was already saved.
                if (_isNew == true)
                {
                    GoodsInfoService.SaveGoods(entity, attach.ToArray());
                }
                else
                {
                    GoodsInfoService.EditSaveGoods(entity, attach.ToArray());
                    GoodsInfoService.ChangeBatchPrePrice(_batchs.BatchId, Globe.MoneyFormat(price.Text));
                }
                // The alert is not awaited, so the page is popped at once while the message is
                // shown.
                DisplayAlert("提示", "保存商品信息成功", "确定");
                Navigation.PopAsync();
                btnCommit.IsEnabled = true;
            }
            catch(Exception ex)
            {
                btnCommit.IsEnabled = true;
                DisplayAlert("出错啦", "保存商品信息失败"+Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("编辑／新增商品：保存商品信息失败【" + ex.Message + "】", "GoodsEdit/OnCommit");
                Globe.Login(ex.Message);
            }

        }

        /// <summary>
        /// Loads up to three stored attachments into the photo slots in the order they are
        /// returned, keeping both the displayed image and the btimg data OnCommit will resend.
        /// </summary>
        public void GetAttachFiles()
        {
            try
            {
                // An empty ID means there is no stored record, so no request is made.
                if(_data.ID==Guid.Empty)
                {
                    return;
                }
                var files = GoodsInfoService.GetAttachedFile(_data.ID);
                if (files != null)
                {
                    // num counts every entry, null ones included, so a null entry still uses up a
                    // slot; for [null, a] the entry a lands in slot 2.
                    int num = 0;
                    foreach (var s in files)
                    {
                        num++;
                        if (s != null)
                        {
                            // When SourceFormat yields bytes, the slot shows them through a stream
                            // and keeps their Base64Format string; when it yields null, the raw
                            // string is kept and also used as the source through Xamarin.Forms'
                            // implicit string-to-ImageSource conversion.
                            byte[] imgbyte = ImageSourceFormat.SourceFormat(s);
                            if (num == 1)
                            {
                                if (imgbyte != null)
                                {
                                    // FromStream takes a factory, so each load creates a fresh
                                    // MemoryStream over the same captured byte array.
                                    img1.Source = ImageSource.FromStream(() => new MemoryStream(imgbyte));
                                    btimg1 = ImageSourceFormat.Base64Format(imgbyte);
                                }
                                else
                                {
                                    img1.Source = s;
                                    btimg1 = s;
                                }
                            }
                            if (num == 2)
                            {
                                if (imgbyte != null)
                                {
                                    img2.Source = ImageSource.FromStream(() => new MemoryStream(imgbyte));
                                    btimg2 = ImageSourceFormat.Base64Format(imgbyte);
                                }
                                else
                                {
                                    img2.Source = s;
                                    btimg2 = s;
                                }
                            }
                            if (num == 3)
                            {
                                if (imgbyte != null)
                                {
                                    img3.Source = ImageSource.FromStream(() => new MemoryStream(imgbyte));
                                    btimg3 = ImageSourceFormat.Base64Format(imgbyte);
                                }
                                else
                                {
                                    img3.Source = s;
                                    btimg3 = s;
                                }
                            }
                            // A fourth non-null entry stops the loop; only three slots exist.
                            if (num > 3)
                            {
                                return;
                            }
                        }
                    }
                }
            }catch(Exception ex)
            {
                DisplayAlert("出错啦", "获取图片信息失败"+Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("编辑／新增商品：获取图片信息失败【" + ex.Message + "】", "GoodsEdit/GetAttachFiles");
                Globe.Login(ex.Message);
            }
            
        }

        /// <summary>
        /// Rebuilds btnLayout from Globe.selecttag: one coloured chip per tag, or the placeholder
        /// label when nothing is selected.
        /// </summary>
        public void GetGoodsByNameAndTags()
        {
            if (Globe.selecttag != null && Globe.selecttag.Count != 0)
            {
                btnLayout.Children.Clear();
                int inum = 0;
                  foreach (var k in Globe.selecttag)
                  {
                      inum++;
                      var lb = new Label
                      {
                          Text = k,
                          TextColor = Color.White,
                          FontSize = 0.4 * Globe.Rem,
                          FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                      };

                      var frame = new Frame
                      {
                          Content = lb,
                          BackgroundColor = Color.FromHex("00BFFF"),
                          Margin = 0,                     
                          Padding = new Thickness(2, 2, 2, 2),
                          VerticalOptions = LayoutOptions.Center,
                          HasShadow = false
                      };
                      // The first chip gets a 20 left margin to line up with the placeholder
                      // label's margin, and later chips are spaced 5 apart.
                      if(inum==1)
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
                // With no tags, any chips are replaced by the placeholder; an already empty layout
                // is left empty.
                if (btnLayout.Children != null && btnLayout.Children.Count != 0)
                {
                    btnLayout.Children.Clear();
                    btnLayout.Children.Add(lbtag);
                }
            }

        }

        /// <summary>
        /// On iOS, every edit of the goods name discards the current tag selection and refetches
        /// the tags for the new name; the chips themselves are redrawn only on the next
        /// OnAppearing, except in the null-result case below.
        /// </summary>
        public void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Cleared before the request so that a blank name, or a failed request, leaves no tags
            // selected.
            Globe.tag.Clear();
            Globe.selecttag.Clear();
            try
            {
                if (!string.IsNullOrWhiteSpace(goodsname.Text))
                {
                    // Every tag returned for the name is marked checked and selected, replacing
                    // any selection the user made.
                    var tagstag = PurchaseSIService.GetGoodsGroupTags(goodsname.Text);
                    if (tagstag != null)
                    {
                        foreach (var s in tagstag)
                        {
                            var t = new Tags();
                            t.TagName = s;
                            t.Has = StyleKit.Icons.Checked;
                            Globe.tag.Add(t);
                            Globe.selecttag.Add(s);
                        }
                    }
                    else
                    {
                        // A null result restores the placeholder right away, because no chips
                        // would otherwise be redrawn until the next appearance.
                        btnLayout.Children.Clear();
                        btnLayout.Children.Add(lbtag);
                    }
                }
            }catch(Exception ex)
            {
                DisplayAlert("提示", "获取商品标签失败"+Globe.MessageFormat(ex.Message), "确定");
                Globe.LogDebugError("编辑／新增商品：获取商品标签失败【" + ex.Message + "】", "GoodsEdit/OnTextChanaged");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// Shows an action sheet for one photo slot: camera, library or delete; imglis is "1", "2"
        /// or "3" and selects which btimg field changes, and any other value changes no field.
        /// </summary>
        public async Task Image_UploadAndResize(Image img,string imglis)
        {
            // A new MediaPlugin per call; its TakePhoto result for the chosen file is passed to
            // Base64Format and stored in the slot's field.
            var imgPlugin = new MediaPlugin();
            try
            {
                // DELETE is passed as the destruction button; cancelling returns "取消", which
                // matches none of the branches, so nothing changes.
                var action = await DisplayActionSheet(null, "取消", DELETE, TAKEPHOTO, PICKPHOTO);
                if (action == TAKEPHOTO)
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("设备故障", ":( 无相机支持", "确定");
                    }
                    else
                    {
                        // The capture and the update of the slot run on the main thread because
                        // they open platform UI and change the Image.
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                Directory = "Sample",
                                Name = "AttachedPersonalID1.jpg"
                            });

                            // A null file means the user backed out, so the slot keeps its
                            // previous image and data.
                            if (file == null)
                                return;
                            if (imglis == "1")
                            {
                                btimg1 = ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                            if(imglis=="2")
                            {
                                btimg2 = ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                            if(imglis=="3")
                            {
                                btimg3= ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                        });
                    }
                }
                else if (action == PICKPHOTO)
                {
                    // Without library support only an alert is shown, and the slot keeps its
                    // previous image and data.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("相册故障", ":( 相册未授权", "确定");
                    }
                    else
                    {
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            var file = await CrossMedia.Current.PickPhotoAsync();
                            if (file == null)
                                return;
                            if (imglis == "1")
                            {
                                btimg1=ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                            if(imglis=="2")
                            {
                                btimg2=ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                            if(imglis=="3")
                            {
                                btimg3=ImageSourceFormat.Base64Format(imgPlugin.TakePhoto(file, img));
                            }
                        });

                    }
                }
                else if (action == DELETE)
                {
                    // Deleting restores the upload placeholder and nulls the slot's data, so
                    // OnCommit leaves that photo out.
                    img.Source = StyleKit.Images.Upload;
                    if(imglis=="1")
                    {
                        btimg1 = null;
                    }
                    if(imglis=="2")
                    {
                        btimg2 = null;
                    }
                    if(imglis=="3")
                    {
                        btimg3 = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from the sheet, the camera, the library or the encoding ends here
                // with an alert; the slot keeps whatever state it had reached.
                await DisplayAlert("出错啦", "上传照片失败"+ex.Message, "确定");
            }
        }
    }
}
