/*
 * Builds a read-only, scrollable detail view for one stock-in purchase record, using values from a
 * record object and a detail object. The constructor builds four sections: record numbers and
 * location, batch info, goods info and goods pictures. Each section is a tinted header bar (a
 * coloured strip plus a bold title) stacked above a column of caption/value rows. Pictures come
 * first on screen even though they are built last. Each thumbnail opens a full-screen copy in a
 * popup when tapped. No state outlives the constructor except the built view tree and the tap
 * handlers.
 */
using System;

using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using Rg.Plugins.Popup.Extensions;

namespace CYRAFEN
{
    public class ProcurementRecords_Detials : ContentView
    {
        /// <summary>
        /// Takes its values from both arguments. data supplies the numbers, warehouse, bin,
        /// creation time, batch, tags, code, barcode, quantity and unit. data2 supplies the
        /// operator, goods name and picture list. Both are read only once, here, so the view does
        /// not change if either object changes later.
        /// </summary>
        public ProcurementRecords_Detials(PurchaseRecordsService_Record data, PurchaseRecordsService_RecordDetail data2)
        {
            // Left padding of 10 indents every section. Bottom padding of 10 leaves space under
            // the last one. There is no top padding because each header bar adds its own top
            // margin of 10.
            this.BackgroundColor = Color.White;
            this.Padding = new Thickness(10, 0, 0, 10);

            // Header bar for the record section. This one uses a 6-wide strip, while the three
            // later headers use 10.
            var rcdt = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children = {
                    new BoxView(){WidthRequest=6,BackgroundColor=StyleKit.BarBackgroundColor},
                    new Label
                    {
                        Text="入库详情",
                        FontSize = 0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions=LayoutOptions.Center
                    },
                }


            };

            // This local is named Content and hides the view's own Content property inside the
            // constructor. That is why the final assignment must be written as this.Content.
            var Content = new StackLayout
            {
                Margin = new Thickness(12, 5, 0, 0),
                Children = {
                    new StackLayout{
                        // Each row is a horizontal caption/value pair. Captions in this section
                        // come from ProcurementRecords_Label. The later sections build their grey
                        // caption Labels inline instead.
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("记录编号："),
                            new Label
                            {
                                Text=data.NO,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                        },
                       new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("内部编号："),
                            new Label
                            {
                                Text=data.InnerNO,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                       },
                          new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("外部编号："),
                            new Label
                            {
                                Text=data.OutNO,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                          },
                             new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("物流单号："),
                            new Label
                            {
                                Text=data.LogisticsNO,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                             },
                            new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("入库仓库："),
                            new Label
                            {
                                Text=data.Warehouse,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                            },
                             new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("入库仓位："),
                            new Label
                            {
                                Text=data.Bin,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                             },
                                new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("创建时间："),
                            new Label
                            {
                                Text=data.CreateTime.ToString("yyyy-MM-dd"),
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                                },
                           new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new ProcurementRecords_Label("操作人："),
                            new Label
                            {
                                Text=data2.User,
                                FontSize=0.4*Globe.Rem,
                            },
                        }
                           },
                    } };

            // Joins the record header and its rows into one block so the block can be placed as a
            // unit in the final order.
            var Msg = new StackLayout
            {
                Children = {
                   rcdt,Content,
                }
            };

            // Header bar for the batch section. It has the same shape as the first header but a
            // wider strip.
            var rcdts = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children = {
                    new BoxView(){WidthRequest=10,BackgroundColor=StyleKit.BarBackgroundColor},
                    new Label
                    {
                        Text="批次信息",
                        FontSize = 0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions=LayoutOptions.Center
                    },
                }


            };

            // Batch rows are indented 14 from the left, two more than the record rows.
            var Contents = new StackLayout
            {
                Margin = new Thickness(14, 5, 0, 0),
                Children = {
                    new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // Inline caption: same font size as the values, grey to set it
                                // apart from the value beside it.
                                Text="批次编号：",
                                FontSize=0.4*Globe.Rem,
                                TextColor=Color.Gray,
                            },
                            new Label
                            {
                                Text=data.SequenceNO.ToString(),
                                FontSize=0.4*Globe.Rem,

                            },
                        }
                    },
                       new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // The price value is passed through Globe.MoneyAccuracyFormat
                                // after a cast to decimal, then Globe.MoneyName is appended with
                                // no separator.
                                Text="预售价格：",
                                FontSize=0.4*Globe.Rem,
                                TextColor=Color.Gray,
                            },
                            new Label
                            {
                                 Text= Globe.MoneyAccuracyFormat((decimal)data.PreSale) + Globe.MoneyName,
                                FontSize=0.4*Globe.Rem,
                                
                            },

                        }
                       },
                       
                } };

            // Batch block, put together the same way as the record block.
            var Msgs = new StackLayout
            {
                Children = {
                   rcdts,Contents,
                }
            };

            // Header bar for the goods section.
            var rcimg = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children = {
                    new BoxView(){WidthRequest=10,BackgroundColor=StyleKit.BarBackgroundColor},
                    new Label
                    {
                        Text="商品信息",
                        FontSize = 0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions=LayoutOptions.Center
                    },
                }


            };

            // Starts from an empty string so the loop below can append to it. If there are no
            // tags, the tag row shows blank.
            string tagText = string.Empty;
            foreach (var i in data.Tag)
            {
                // Each tag is followed by one space, so the result keeps a trailing space. For
                // example, tags A and B give "A B ".
                tagText = tagText + i + " ";
            }
            // Horizontal row that collects one thumbnail per picture. It is filled in the loop
            // below and later wrapped by the picture section.
            var imgs = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            // If the picture list is null, the row stays empty and the picture section shows only
            // its header.
            if (data2.Files != null)
            {
                // Each picture yields two Images: a 100×100 thumbnail in the row, and a
                // full-screen copy kept only for the tap popup.
                foreach (var i in data2.Files)
                {
                    // The result of ImageSourceFormat.SourceFormat picks how the picture is
                    // loaded. A null result means the string is used as the source directly;
                    // otherwise the returned bytes are used.
                    var imgbytes = ImageSourceFormat.SourceFormat(i);
                    // Sized to the full screen so the popup shows the picture at screen size. This
                    // Image is never added to the layout here.
                    var imgfull = new Image() { WidthRequest = Globe.ScreenWidth, HeightRequest = Globe.ScreenHeight };
                    var img = new Image() { HeightRequest = 100, WidthRequest = 100 };

                    // On the null path, the string goes straight to Source through Xamarin.Forms'
                    // implicit string-to-ImageSource conversion.
                    if (imgbytes == null)
                    {
                        imgfull.Source = i;
                        img.Source = i;
                    }
                    else
                    {
                        // Each factory lambda makes a fresh MemoryStream over the same byte array.
                        // Every load of either image then gets its own unread stream rather than
                        // sharing one that another load may already have consumed.
                        imgfull.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imgbytes));
                        img.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imgbytes));
                    }


                    // Only the thumbnail goes into the row.
                    imgs.Children.Add(img);

                    // A new recognizer is made per picture so each thumbnail opens its own
                    // picture.
                    TapGestureRecognizer cameratap = new TapGestureRecognizer();

                    // imgfull is declared inside the loop body, so each handler captures that
                    // iteration's full-size image, not the last one. The async lambda awaits the
                    // push so the popup is shown through this view's Navigation.
                    cameratap.Tapped += async (sender, e) =>
                    {
                        // Uses the Rg.Plugins.Popup PushPopupAsync extension on this view's
                        // Navigation, passing the screen-sized Image built above.
                        await this.Navigation.PushPopupAsync(new ZALNOVEX.Views.ImageView(imgfull));
                    };
                    // Attaching the recognizer to the thumbnail is what makes it respond to taps.
                    img.GestureRecognizers.Add(cameratap);
                }
                    }

            // Goods rows: name, tags, code, barcode and quantity.
            var Contentx = new StackLayout
            {
                Margin = new Thickness(14, 5, 0, 0),
                Children = {
                            new StackLayout
                            {
                        // Same horizontal caption/value pattern as the batch rows.
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // The goods name is the only value in this section taken from
                                // data2. The code, barcode and quantity come from data.
                                Text = "商品名称：",
                                TextColor = Color.Gray,
                                FontSize = 0.4 * Globe.Rem,
                            },
                            new Label
                            {
                                Text = data2.GoodsName,
                                FontSize = 0.4 * Globe.Rem,
                            },
                        }
                    },
                         new StackLayout
                            {
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // Shows the space-joined tagText built earlier, trailing space
                                // included.
                                Text = "商品标签：",
                                TextColor = Color.Gray,
                                FontSize = 0.4 * Globe.Rem,
                            },
                            new Label
                            {
                                Text=tagText,
                                FontSize = 0.4 * Globe.Rem,
                            },
                        }
                         },
                            new StackLayout
                            {
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // Code and barcode are shown as they come from data, with no
                                // formatting.
                                Text = "商品编码：",
                                TextColor = Color.Gray,
                                FontSize = 0.4 * Globe.Rem,
                            },
                            new Label
                            {
                                Text=data.Code,
                                FontSize = 0.4 * Globe.Rem,
                            },
                        }

                            },
                             new StackLayout
                            {
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // Barcode row, laid out the same way as the code row above.
                                Text = "商品条码：",
                                TextColor = Color.Gray,
                                FontSize = 0.4 * Globe.Rem,
                            },
                            new Label
                            {
                                Text=data.Barcode,
                                FontSize = 0.4 * Globe.Rem,
                            },
                        }

                             },
                                new StackLayout
                            {
                        Orientation = StackOrientation.Horizontal,
                        Children={
                            new Label
                            {
                                // Quantity goes through Globe.QuantityAccuracyFormat after a
                                // decimal cast, and data.Unit is appended directly after the
                                // number with no space.
                                Text = "商品数量：",
                                TextColor = Color.Gray,
                                FontSize = 0.4 * Globe.Rem,
                            },
                            new Label
                            {
                                Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity) + data.Unit,
                                FontSize = 0.4 * Globe.Rem,
                            },
                        }

                                },



                    } };

            // Goods block: header followed by its rows.
            var Msgx = new StackLayout
            {
                Children = {
                   rcimg,Contentx,

                }
            };

            // Header bar for the picture section. It is built after the thumbnails so it can be
            // paired with the already-filled row.
            var rcpic = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StyleKit.BackgroundColor,
                Children = {
                    new BoxView(){WidthRequest=10,BackgroundColor=StyleKit.BarBackgroundColor},
                    new Label
                    {
                        Text="商品图片",
                        FontSize = 0.4*Globe.Rem,
                        FontAttributes=FontAttributes.Bold,
                        VerticalOptions=LayoutOptions.Center
                    },
                }
            };

            // Wraps the thumbnail row with the same 14 left indent as the other sections.
            var Content2 = new StackLayout
            {
                Margin = new Thickness(14, 5, 0, 0),
                Children = {
                    imgs
                        } };

            // Picture block: header above the thumbnail row.
            var Msg2 = new StackLayout
            {
                Children = {
                    rcpic,Content2,
                }
            };

            // Despite its name, this local is a ScrollView. Its requested height equals the screen
            // height so long content scrolls instead of overflowing.
            var StackLayout = new ScrollView()
            { HeightRequest = Globe.ScreenHeight };

            // Sets the on-screen order: pictures, then record, batch and goods. This differs from
            // the order in which the blocks were built.
            var scroller = new StackLayout
            {
                Children = {
                    Msg2, Msg, Msgs, Msgx,
                },
            };

            // The ScrollView holds the single stacked column of all four blocks.
            StackLayout.Content = scroller;
            // this.Content is needed here because the local variable named Content hides the
            // property.
            this.Content = StackLayout;
        }
    }
}
