/*
 * Builds a read-only detail view for one inventory item from an InventoryService_InventoryDetail,
 * all inside the constructor. It stacks three sections vertically: product images, goods
 * attributes, and one block per inventory batch. Each section opens with a header bar made of a
 * coloured BoxView strip and a bold caption. Tapping a thumbnail pushes a popup through
 * Rg.Plugins.Popup, carrying a screen-sized copy of that image. The whole column sits in a
 * ScrollView as tall as the screen, so long content scrolls.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using ZALNOVEX.Views;
using CYRAFEN.Normal;
using CYRAFEN;
using CYRAFEN.Service;

namespace ZALNOVEX.Trans.Trans_Format.Format_InventoryManage
{
    /// <summary>
    /// A ContentView rather than a page, so it can be embedded, but its tap handlers still navigate
    /// through its own Navigation property.
    /// </summary>
    public class InventoryManage_Detials : ContentView
    {
        /// <summary>
        /// data.Goods, data.Goods.Tag and data.Inventory are used without null checks and must be
        /// non-null. data.Files may be null, and then only the image section's header is shown.
        /// </summary>
        public InventoryManage_Detials(InventoryService_InventoryDetail data)
        {
            this.BackgroundColor = Color.White;
            // Thickness(left, top, right, bottom): 10 on the left and 10 at the bottom, none at
            // the top or right.
            this.Padding = new Thickness(10, 0, 0, 10);
            //订单信息
            var orderView = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children =
                {
                    new BoxView()
                    {
                        WidthRequest =6,
                        BackgroundColor = StyleKit.BarBackgroundColor
                    },
                    new Label()
                    {
                        Text = "商品详情",
                        FontSize = 0.4 * Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions = LayoutOptions.Center,
                    }
                }
            };

            // Starts from a fresh Label's default Text; string += treats a null start as empty. If
            // Tag is empty, tag keeps that default and the tag row shows nothing.
            string tag = new Label().Text;
            // Each tag is followed by one space, so {"A", "B"} becomes "A B " with a trailing
            // space.
            foreach (string Goods_Tag in data.Goods.Tag)
            {
                tag += Goods_Tag + " ";
            }

            // Six caption/value rows: name, tags, unit, code, barcode and remarks. The iOS branch
            // applies Globe.FontFamily_IOS, and other platforms pass an empty family so the
            // default font is used.
            StackLayout rowView = new StackLayout
            {
                Margin = new Thickness(12, 5, 0, 0),

                Children =
                {
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("商品名称："),
                        new Label()
                        {
                            Text = data.Goods.Name,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },

                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("商品标签："),
                        new Label()
                        {
                            Text = tag,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },

                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("商品单位："),
                        new Label()
                        {
                            Text = data.Goods.Unit,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },

                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("商品编码："),
                        new Label()
                        {
                            Text = data.Goods.Code,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },

                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("商品条码："),
                        new Label()
                        {
                            Text = data.Goods.Barcode,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new ProcurementRecords_Label("备注："),
                        new Label()
                        {
                            Text = data.Goods.Remarks,
                            FontSize = 0.4 * Globe.Rem,
                            LineBreakMode=LineBreakMode.WordWrap,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    }
                }
            };

            // Joins the goods header with its rows so the section can be placed as one unit in the
            // final column.
            var orderInfo = new StackLayout
            {
                Children =
                {
                     orderView,
                     rowView
                }
            };
            //库存明细
            var stockView = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children =
                {
                    new BoxView()
                    {
                        WidthRequest =10,
                        BackgroundColor = StyleKit.BarBackgroundColor
                    },
                    new Label()
                    {
                        Text = "库存明细",
                        FontSize = 0.4 * Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions = LayoutOptions.Center
                    }
                }
            };

            // Holds only the header at first; each batch block is appended below it by the loop
            // that follows, in data.Inventory order.
            var stockinfo = new StackLayout
            {
                Children =
                {
                    stockView,
                }
            };

            // An empty Inventory leaves this section with just its header. Every entry produces
            // the same five rows plus a separator, with captions in gray and values in the default
            // colour.
            foreach (InventoryService_InventoryDetailInfo Product_Model in data.Inventory)
            {
                //库存明细内容
                StackLayout stockViewInStockView = new StackLayout
                {
                    Margin = new Thickness(14, 5, 0, 0),

                    Children =
                {
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new Label
                        {
                            Text = "批次编号：",
                            FontSize = 0.4 * Globe.Rem,
                            TextColor = Color.Gray,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        new Label()
                        {
                            Text = Product_Model.SequenceNO,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new Label
                        {
                            Text = "所属仓库：",
                            FontSize = 0.4 * Globe.Rem,
                            TextColor = Color.Gray,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        new Label()
                        {
                            Text = Product_Model.Warehouse,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new Label
                        {
                            Text = "所属库位：",
                            FontSize = 0.4 * Globe.Rem,
                            TextColor = Color.Gray,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        new Label()
                        {
                            Text = Product_Model.Bin,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new Label
                        {
                            Text = "库存数量：",
                            FontSize = 0.4 * Globe.Rem,
                            TextColor = Color.Gray,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        new Label()
                        {
                            Text = Globe.QuantityAccuracyFormat((decimal)Product_Model.Quantity)+Product_Model.Unit,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new StackLayout()
                    {
                        Orientation =StackOrientation.Horizontal,
                        Children ={
                        new Label
                        {
                            Text = "成本价格：",
                            FontSize = 0.4 * Globe.Rem,
                            TextColor = Color.Gray,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        },
                        new Label()
                        {
                            Text =Globe.MoneyAccuracyFormat((decimal)Product_Model.CostPrice)+Globe.MoneyName,
                            FontSize = 0.4 * Globe.Rem,
                            FontFamily=Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : ""
                        }
                        }
                    },
                    new BoxView
                    {
                        HeightRequest=1,
                        BackgroundColor = Color.FromHex("f5f5f5"),
                        Margin=new Thickness(0,0,10,0)
                    }
                }
                };
                // Appended inside the loop, so blocks appear in the same order as data.Inventory.
                stockinfo.Children.Add(stockViewInStockView);
            }

            // The image section's header uses a 10-wide strip, matching the inventory header; the
            // goods header strip is 6 wide.
            var productView = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children =
                {
                    new BoxView()
                    {
                        WidthRequest =10,
                        BackgroundColor = StyleKit.BarBackgroundColor
                    },
                    new Label()
                    {
                        Text = "商品图片",
                        FontSize = 0.4 * Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions = LayoutOptions.Center,
                    }
                }
            };
            // Thumbnails are laid out side by side in this horizontal stack, which has no wrapping
            // or scrolling of its own.
            var productInfo = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
            };

            if (data.Files != null)
            {
                foreach (string productfile in data.Files)
                {
                    // SourceFormat returns either bytes or null for the given string. The branch
                    // below picks a stream source for bytes and otherwise uses the string itself
                    // as the source.
                    byte[] bt = ImageSourceFormat.SourceFormat(productfile);

                    // This image is never added to the layout here; it is only handed to the popup
                    // on tap. It is kept separate from the thumbnail because a view can have only
                    // one parent, and the thumbnail is placed in productInfo.
                    Image imgview = new Image();
                    imgview.WidthRequest = Globe.ScreenWidth;
                    imgview.HeightRequest = Globe.ScreenHeight;

                    Image productimg = new Image
                    {
                        HeightRequest = 100,
                        WidthRequest = 100,
                    };
                    if (bt == null)
                    {
                        // Uses the implicit string-to-ImageSource conversion, so the string is
                        // treated as a file name or URI.
                        imgview.Source = productfile;
                        productimg.Source = productfile;
                    }
                    else
                    {
                        // The factory opens a new MemoryStream over the shared byte array on each
                        // call, so the full-size image and the thumbnail can each read the data
                        // independently.
                        imgview.Source = ImageSource.FromStream(() => new MemoryStream(bt));
                        productimg.Source = ImageSource.FromStream(() => new MemoryStream(bt));
                    }
                    productInfo.Children.Add(productimg);

                    TapGestureRecognizer productimgTap = new TapGestureRecognizer();
                    // imgview is declared inside the loop, so each handler captures its own
                    // iteration's full-size image rather than the last one. Every tap builds a new
                    // ImageView around that same image and pushes it as a popup.
                    productimgTap.Tapped += async (sender, e) =>
                     {
                         ImageView img = new ImageView(imgview);
                         await this.Navigation.PushPopupAsync(img);
                     };


                    // Without this recognizer the thumbnail would not respond to taps.
                    productimg.GestureRecognizers.Add(productimgTap);

                }
            }

            // Indents the thumbnail row by 14 on the left, matching the batch blocks, and sets it
            // 5 below the header.
            var productinfo = new StackLayout()
            {
                Margin = new Thickness(14, 5, 0, 0),
                Children =
                {
                   productInfo
                }
            };
            //商品详细图
            var productDetial = new StackLayout
            {
                Children =
                {
                    productView,
                    productinfo
                }
            };

            // Final top-to-bottom order is images, then goods attributes, then inventory batches.
            // Despite its name, this is a plain StackLayout; scrolling comes from its ScrollView
            // container.
            var scrollView = new StackLayout
            {
                Children =
                {
                    productDetial,
                    orderInfo,
                    stockinfo,
               }
            };
            // Fixing the height to Globe.ScreenHeight bounds the ScrollView, so content taller
            // than the screen scrolls.
            var mainScrollView = new ScrollView()
            {
                HeightRequest = Globe.ScreenHeight,
                Content = scrollView,
            };
            this.Content = mainScrollView;
        }
    }
}
