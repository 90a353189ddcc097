/*
 * Builds a read-only detail card for one goods damage record, assembling every control once inside
 * the constructor and keeping no state afterwards. It takes a record object (data) and a detail
 * object (data2) and reads values from both to fill four titled sections: images, order data,
 * batch data and goods data. The tag text and the image thumbnails are prepared first, because the
 * declarative layout tree that follows holds references to them. Each thumbnail gets a tap handler
 * that opens a popup showing a larger copy of the same image. Everything sits inside a scroll view
 * so long content can be scrolled.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using CYRAFEN.Normal;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CYRAFEN.Service;


namespace CYRAFEN
{
    /// <summary>
    /// A ContentView with no fields or members other than the constructor, so nothing can be
    /// updated after construction; showing a changed record means building a new instance.
    /// </summary>
    public class GoodsDamage_Detials : ContentView
    {

        /// <summary>
        /// data supplies tags, order number, creation time, user name, sequence number, code,
        /// barcode, quantity and unit, while data2 supplies files, inner and outer numbers,
        /// pre-sale price and goods name. data2.Files and data2.PreSale are the members tested for
        /// null here; the other values are read directly.
        /// </summary>
        public GoodsDamage_Detials(GoodsDamageRecordsService_GoodsDamageRecords data, GoodsDamageRecordsService_GoodsDamageRecordsDetail data2)
        {
            BackgroundColor = Color.White;
            // Thickness order is left, top, right, bottom, so this adds 10 on the left and bottom
            // only.
            Padding = new Thickness(10, 0, 0, 10);

            // Created ahead of the layout tree so the loop below can fill it, and the same
            // instance is placed later in the tags row of the goods section.
            Label tagLabel = new Label
            {
                FontSize = 0.4 * Globe.Rem,
            };
            // Text starts as null, and C# string concatenation treats null as empty, so tags A and
            // B produce "A B " with a trailing space. An empty Tag collection leaves Text null and
            // the label blank.
            foreach (var x in data.Tag)
            {
                //商品标签
                tagLabel.Text = tagLabel.Text + x + " ";
            }

            // Filled by the loop below and then placed in the image section; when Files is null or
            // empty the row stays empty but the section header is still shown.
            StackLayout imageRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            // Skipping the loop on null keeps the foreach from throwing; no placeholder is added
            // in that case.
            if (data2.Files != null)
            {
                // Each file string yields two Image views: a small thumbnail that goes into the
                // row and a full-screen copy that is only reachable through the thumbnail's tap
                // handler.
                foreach (string i1 in data2.Files)
                {
                    // A null result selects the branch that uses the string itself as the image
                    // source; a non-null result is used as raw image bytes.
                    var bytes =ImageSourceFormat.SourceFormat(i1);
                    // Sized to the full screen dimensions from Globe because it is shown only
                    // inside the popup.
                    Image imgview = new Image
                    {
                        WidthRequest=Globe.ScreenWidth,
                        HeightRequest=Globe.ScreenHeight,
                    };
                    // Fixed 100 by 100 thumbnail, so several files line up side by side in the
                    // horizontal row.
                    Image i = new Image
                    {
                        HeightRequest = 100,
                        WidthRequest = 100,
                    };
                    // The two branches give both images the same content, just loaded in different
                    // ways.
                    if (bytes == null)
                    {
                        
                        // Assigning a string uses ImageSource's implicit conversion, which builds
                        // a URI source for an absolute URI and a file source otherwise.
                        imgview.Source=i1;
                        i.Source = i1;
                    }
                    else
                    {
                        // FromStream takes a factory, and each call here creates a fresh
                        // MemoryStream over the same byte array, so both images and any later
                        // reload read from position zero instead of sharing one stream that would
                        // be exhausted after the first read.
                        imgview.Source= ImageSource.FromStream(() => { return new MemoryStream(bytes); });
                        i.Source = ImageSource.FromStream(() => { return new MemoryStream(bytes); });
                    }
                    // Only the thumbnail joins the visible row; imgview stays detached until the
                    // popup is opened.
                    imageRow.Children.Add(i);
                    TapGestureRecognizer imageTap = new TapGestureRecognizer();
                    // imgview is declared inside the loop body, so each lambda captures its own
                    // instance and every thumbnail opens its own image rather than the last one.
                    // The popup is pushed through this view's Navigation property.
                    imageTap.Tapped += async (sender, e) => { await Navigation.PushPopupAsync(new ZALNOVEX.Views.ImageView(imgview)); };
                    i.GestureRecognizers.Add(imageTap);
                }
            }

            // Setting the scroll view's height to the screen height bounds the visible area so the
            // sections below can scroll when they run longer than the screen.
            Content = new ScrollView
            {
                HeightRequest = Globe.ScreenHeight,
                Content = new StackLayout
                {
                    Children =
                    {
                        //商品图片
                        new StackLayout
                        {
                            // The image section is a header row followed by imageRow, indented 14
                            // from the left and 5 from the top.
                            Children =
                            {
                            new StackLayout
                            {
                            // Every section header uses this pattern: a horizontal row on
                            // StyleKit.BackgroundColor with a narrow BoxView in
                            // StyleKit.BarBackgroundColor as a colored strip, then a bold title
                            // centered vertically beside it.
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(0,10,0,0),
                            BackgroundColor=StyleKit.BackgroundColor,
                            Children =
                            {
                            new BoxView
                            {
                            // The strip's width is fixed at 10 units; the BoxView has no content
                            // of its own.
                            WidthRequest = 10,
                            BackgroundColor = StyleKit.BarBackgroundColor,

                            },
                            new Label
                            {
                            Text = "商品图片",
                            FontSize = 0.4*Globe.Rem,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions=LayoutOptions.Center,
                            },
                            }
                            },
                            new StackLayout
                            {
                            Margin = new Thickness(14, 5, 0, 0),
                            Children =
                            {
                            imageRow,
                            }
                            }
                        }
                        },

                    //订单信息
                    new StackLayout
                    {
                        Children =
                        {
                                new StackLayout
                                {
                                // The order section header follows the same strip-and-title
                                // pattern as the image section.
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(0,10,0,0),
                                BackgroundColor = StyleKit.BackgroundColor,
                                Children =
                                {
                                new BoxView
                                {
                                // This strip is 6 wide, while the other three section headers use
                                // 10.
                                WidthRequest = 6,
                                 BackgroundColor = StyleKit.BarBackgroundColor,

                                },
                                new Label
                                {
                                Text = "订单信息",
                                FontSize = 0.4*Globe.Rem,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions=LayoutOptions.Center,
                                },
                                }
                                },
                        new StackLayout
                        {
                        Margin = new Thickness(12, 5, 0, 0),
                        Children =
                        {
                        new StackLayout
                        {
                        // Each order row pairs a ProcurementRecords_Label caption with a value
                        // label, mixing sources: order number, creation time and user name come
                        // from data, inner and outer numbers from data2. The creation time uses
                        // the yyyy-MM-dd pattern, so the time of day is dropped and only the date
                        // shows.
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                        new ProcurementRecords_Label("订单编号："),
                        new Label
                        {
                        Text =data.NO,
                        FontSize = 0.4*Globe.Rem,
                        },
                        }
                        },
                        new StackLayout
                        {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                        new ProcurementRecords_Label("内部编号："),
                        new Label
                        {
                        Text =  data2.InnerNO,
                        FontSize = 0.4*Globe.Rem,
                        },
                        }
                        },
                        new StackLayout
                        {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                        new ProcurementRecords_Label("外部编号："),
                        new Label
                        {
                        Text =  data2.OutNO,
                        FontSize = 0.4*Globe.Rem,
                        },
                        }
                        },
                        new StackLayout
                        {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                        new ProcurementRecords_Label("记录时间："),
                        new Label
                        {
                        Text =  data.CreateTime.ToString("yyyy-MM-dd"),
                        FontSize = 0.4*Globe.Rem,
                        },
                        }
                        },
                        new StackLayout
                        {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                        new ProcurementRecords_Label("操作人："),
                        new Label
                        {
                        Text =data.UserName ,
                        FontSize = 0.4*Globe.Rem,
                        },
                        }
                        },
                        }
                        },
                        },
                    },

                        //批次信息
                        new StackLayout
                        {
                        Children =
                        {
                        new StackLayout
                        {
                                // The batch section starts with the same header pattern; its
                                // captions below are plain gray Labels rather than
                                // ProcurementRecords_Label.
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(0,10,0,0),
                                BackgroundColor = StyleKit.BackgroundColor,
                                Children =
                                {
                                new BoxView
                                {
                                WidthRequest = 10,
                                 BackgroundColor = StyleKit.BarBackgroundColor,

                                },
                                new Label
                                {
                                Text = "批次信息",
                                FontSize = 0.4*Globe.Rem,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions=LayoutOptions.Center,
                                },
                                }
                                },
                                new StackLayout
                                {
                                Margin = new Thickness(14, 5, 0, 0),
                                Children =
                                {
                                new StackLayout
                                {
                                // Each batch row lays caption and value side by side, with the
                                // value label taking the default text color.
                                Orientation= StackOrientation.Horizontal,
                                Children =
                                {
                                new Label
                                {
                                // The value beside this caption is data.SequenceNO converted with
                                // ToString, using its default formatting.
                                Text = "批次编号：",
                                FontSize = 0.4*Globe.Rem,
                                TextColor =Color.Gray,

                                },
                                new Label
                                {
                                Text =  data.SequenceNO.ToString(),
                                FontSize =  0.4*Globe.Rem,
                                },
                                }
                                },
                                new StackLayout
                                {
                                Orientation= StackOrientation.Horizontal,
                                Children =
                                {
                                new Label
                                {
                                // When data2.PreSale is null the value label is empty, with no
                                // currency text; otherwise the value is cast to decimal, formatted
                                // by Globe.MoneyAccuracyFormat and followed by Globe.MoneyName
                                // with no separator.
                                Text = "预售价格：",
                                FontSize = 0.4*Globe.Rem,
                                TextColor =Color.Gray,

                                },
                                new Label
                                {
                                Text =  data2.PreSale ==null?"": Globe.MoneyAccuracyFormat((decimal)data2.PreSale.Value)+Globe.MoneyName,
                                FontSize =  0.4*Globe.Rem,
                                },
                                }
                                },
                                }
                                },
                        },
                        },

                        //商品信息
                        new StackLayout
                        {
                            Children =
                            {
                            new StackLayout
                            {
                            // The goods section header repeats the strip-and-title pattern with a
                            // 10-wide strip.
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(0,10,0,0),
                            BackgroundColor=StyleKit.BackgroundColor,
                            Children =
                            {
                            new BoxView
                            {
                            WidthRequest = 10,
                            BackgroundColor = StyleKit.BarBackgroundColor,

                            },
                            new Label
                            {
                            Text = "商品信息",
                            FontSize = 0.4*Globe.Rem,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions=LayoutOptions.Center,
                            },
                            }
                            },

                            new StackLayout
                            {
                            Margin = new Thickness(14, 5, 0, 0),
                            Children =
                            {
                            new StackLayout
                            {
                            // Goods rows follow the gray caption and value layout used in the
                            // batch section; the name comes from data2 while the remaining goods
                            // values come from data.
                            Orientation= StackOrientation.Horizontal,
                            Children =
                            {
                            new Label
                            {
                            Text = "商品名称：",
                            FontSize = 0.4*Globe.Rem,
                            TextColor =Color.Gray,

                            },
                            new Label
                            {
                            Text =  data2.GoodsName,
                            FontSize = 0.4*Globe.Rem,
                            },
                            }},
                        new StackLayout
                        {
                            Orientation= StackOrientation.Horizontal,
                            Children =
                            {
                            new Label
                            {
                            // This row reuses tagLabel, whose text was built from data.Tag before
                            // the layout tree was created.
                            Text = "商品标签：",
                            FontSize = 0.4*Globe.Rem,
                            TextColor =Color.Gray,

                            },
                            tagLabel,
                            }},
                            new StackLayout
                            {
                            Orientation= StackOrientation.Horizontal,
                            Children =
                            {
                            new Label
                            {
                            // The value beside this caption is data.Code shown as is.
                            Text = "商品编码：",
                            FontSize = 0.4*Globe.Rem,
                            TextColor =Color.Gray,

                            },
                            new Label
                            {
                            Text =data.Code,
                            FontSize = 0.4*Globe.Rem,
                            },
                            }},
                       new StackLayout
                        {
                            Orientation= StackOrientation.Horizontal,
                            Children =
                            {
                            new Label
                            {
                            // The value beside this caption is data.Barcode shown as is.
                            Text = "商品条码：",
                            FontSize = 0.4*Globe.Rem,
                            TextColor =Color.Gray,

                            },
                            new Label
                            {
                            Text = data.Barcode,
                            FontSize = 0.4*Globe.Rem,
                            },
                            }
                        },
                        new StackLayout
                        {
                            Orientation= StackOrientation.Horizontal,
                            Children =
                            {
                            new Label
                            {
                            // The quantity is cast to decimal, formatted by
                            // Globe.QuantityAccuracyFormat and directly followed by data.Unit, so
                            // if the formatter returns 3 and Unit is kg the label reads 3kg.
                            Text = "商品数量：",
                            FontSize = 0.4*Globe.Rem,
                            TextColor =Color.Gray,

                            },
                            new Label
                            {
                            Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,
                            FontSize = 0.4*Globe.Rem,
                            },
                            }},
                        }},
                        },
                        },
                    }
                }
            };
        }
    }
}
