/*
 * Builds one selectable row for an inventory item in a stock-out picker and keeps the shared
 * selection list Globe.inventoryData in step with it. The row shows a check icon, the goods name,
 * the quantity with its unit, a thumbnail, and lines for code, barcode, warehouse, bin and batch
 * sequence number. Tapping the row adds or removes that item in the shared list, matched by ID.
 * Every row also hooks the CheckedAll image passed in, so one tap on that image runs the handler
 * of each row built with it.
 */
using System;
using System.Net.Http;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;





namespace CYRAFEN
{
    public class StockOut_InventorySelect : ContentView
    {
        /// <summary>
        /// Per-row flag read only by the select-all handler. It starts false, and the row's own tap
        /// handler never changes it.
        /// </summary>
        public bool Checked = false;

        public StockOut_InventorySelect(InventoryService_InventoryForStockOut data,Image CheckedAll)
        {
            // The starting icon reflects the shared list: if an entry with the same ID is already
            // in Globe.inventoryData, the row opens checked.
            var any = Globe.inventoryData.FirstOrDefault(t => t.ID == data.ID);
            var img = 
            any != null ?
                new Image { WidthRequest = 15, HeightRequest = 15, Source = StyleKit.Icons.Checked } :
                new Image { WidthRequest = 15, HeightRequest = 15, Source = StyleKit.Icons.UnChecked };


            // The outer stack is the tap target, so a tap anywhere on the row, image and labels
            // included, toggles it. The thumbnail falls back to NoImage.png when Thumbnail is
            // blank. A value containing "http" goes through the string-to-ImageSource conversion.
            // Anything else is turned into bytes by ImageSourceFormat.SourceFormat and read from a
            // new MemoryStream each time the image loads.
            var inputs = new StackLayout { Orientation = StackOrientation.Horizontal, Children =
            {
                new StackLayout{Children =
                    {
                        new StackLayout{Orientation = StackOrientation.Horizontal, WidthRequest = Globe.ScreenWidth,Children =
                        {
                            img,
                            new Label{ Text = data.Goods ,FontSize = 0.4 * Globe.Rem , LineBreakMode = LineBreakMode.TailTruncation},
                            new Label{ Text = "x" + Globe.QuantityAccuracyFormat((decimal)data.Quantity) + data.Unit ,FontSize = 0.4 * Globe.Rem , TextColor = StyleKit.TimeColor}
                        }},
                        new BoxView{HeightRequest = 1, BackgroundColor = Color.Gray},
                        new StackLayout{Orientation = StackOrientation.Horizontal, Children =
                        {
                            new Image{Source = string.IsNullOrWhiteSpace(data.Thumbnail) ? "NoImage.png" : data.Thumbnail.Contains("http") ? (ImageSource)data.Thumbnail : ImageSource.FromStream(() => new MemoryStream(ImageSourceFormat.SourceFormat(data.Thumbnail))),WidthRequest = 70,HeightRequest = 70},
                            new StackLayout
                            {
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Label{ Text = "商品编码:" , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = data.Code , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = "商品条码:" , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = data.Barcode , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                        }
                                    },
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Label{ Text = "仓库:" , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = data.Warehouse , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = "库位:" , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = data.Bin , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                        }
                                    },
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Label{ Text = "批次序号:" , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                            new Label{ Text = data.SequenceNO.ToString() , FontSize = 0.3 * Globe.Rem , TextColor = Color.Gray},
                                        }
                                    },
                                }
                            }
                        }}
                    }
                }
            }};

            // The row tap compares the icon's current Source with the shared StyleKit icon
            // instances, so the icon itself is the selection state for this handler. A source that
            // matches neither leaves the tap with no effect.
            var tg = new TapGestureRecognizer();
            tg.Tapped += (object sender, EventArgs e) =>
                {
                    if (img.Source == StyleKit.Icons.Checked)
                    {
                        img.Source = StyleKit.Icons.UnChecked;
                        // Removal looks the entry up by ID rather than removing data itself, so an
                        // entry added by another instance with the same ID is still removed. If no
                        // entry is found, d is null and Remove receives null.
                        var d = Globe.inventoryData.FirstOrDefault(t => t.ID == data.ID);
                        Globe.inventoryData.Remove(d);
                    }
                    else if (img.Source == StyleKit.Icons.UnChecked) 
                    {
                        img.Source = StyleKit.Icons.Checked;
                        // The icon turns checked first, then the method returns early if an entry
                        // with this ID already exists. This keeps the shared list free of
                        // duplicate IDs.
                        if (Globe.inventoryData.FirstOrDefault(t => t.ID == data.ID) != null)
                        {
                            return;
                        }
                        Globe.inventoryData.Add(data);
                    }
                };
            inputs.GestureRecognizers.Add(tg);

            // Each row built with the same CheckedAll image adds its own recognizer, so a single
            // tap on that image runs one handler per row.
            var tgCheckedAll = new TapGestureRecognizer();
            tgCheckedAll.Tapped += (object sender, EventArgs e) =>
                {
                    // Unchecking clears the whole shared list, not just this row's entry, and sets
                    // Globe.IsCheckedAll to false. Because every row's handler runs, the outcome
                    // is the same whichever row clears first.
                    if (Checked)
                    {
                        img.Source = StyleKit.Icons.UnChecked;
                        Checked = false;
                        Globe.IsCheckedAll = false;
                        Globe.inventoryData.Clear();
                    }
                    else if (!Checked)
                    {
                        // Checking adds this row's data unless its ID is already present, so each
                        // item appears once after all handlers run. Example: with two rows where
                        // one was already picked by a row tap, that row returns early and only the
                        // other is added.
                        img.Source = StyleKit.Icons.Checked;
                        Checked = true;
                        Globe.IsCheckedAll = true;
                        if (Globe.inventoryData.FirstOrDefault(t => t.ID == data.ID) != null)
                        {
                            return;
                        }
                        Globe.inventoryData.Add(data);
                    }
                };
            CheckedAll.GestureRecognizers.Add(tgCheckedAll);

            Content = inputs;


        }



    }
}
