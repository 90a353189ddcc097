/*
 * Renders one stock-out inventory record as a tappable card and, on tap, makes it the selected
 * record and pops the current page. The card shows the goods name with quantity and unit, a gray
 * divider, then rows for code and barcode, warehouse and bin, and batch sequence number. The
 * selection is not returned directly. Instead it is written into the shared Globe.inventoryData
 * list, so any code that reads that list after navigation sees this record.
 */
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_WarehouseTransfer
{
    /// <summary>
    /// 盘点单选择
    /// </summary>
    public class WarehouseTransfer_InventorySelect : ContentView
    {
        /// <summary>
        /// Every field of data is copied into labels here, so the card does not update if data
        /// changes later.
        /// </summary>
        public WarehouseTransfer_InventorySelect(InventoryService_InventoryForStockOut data)
        {
            StackLayout content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new StackLayout{
                        Children = {
                            new StackLayout{
                                // The header row is requested at full screen width, and WordWrap
                                // lets a long goods name break across lines.
                                Orientation = StackOrientation.Horizontal,
                                WidthRequest = Globe.ScreenWidth,
                                Children = {
                                    new Label { 
                                        // The label beside the name reads "x", then Quantity cast
                                        // to decimal and formatted by
                                        // Globe.QuantityAccuracyFormat, then Unit appended with no
                                        // space between.
                                        Text = data.Goods,
                                        FontSize = 0.4*Globe.Rem,
                                        LineBreakMode = LineBreakMode.WordWrap
                                    },
                                    new Label {
                                        Text = "x"+Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,
                                        FontSize = 0.4*Globe.Rem,
                                        TextColor = StyleKit.TimeColor
                                    }
                                }
                            },
                            new BoxView{
                                HeightRequest = 1,
                                BackgroundColor = Color.Gray
                            },
                            new StackLayout{
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    new Label { 
                                        // Each detail row holds label/value pairs in smaller 0.3
                                        // Rem gray text, below the 0.4 Rem header.
                                        Text = "商品编码:",
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = data.Code,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = "商品条码:",
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = data.Barcode,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    }
                                }
                            },
                            new StackLayout{
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    new Label { 
                                        Text = "仓库:",
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = data.Warehouse,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = "库位:",
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = data.Bin,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    }
                                }
                            },
                            new StackLayout{
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    new Label{
                                        // SequenceNO is shown through ToString(), so it uses the
                                        // default formatting of its type.
                                        Text = "批次序号:",
                                        FontSize = 0.3 * Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label {
                                        Text = data.SequenceNO.ToString(),
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // A single recognizer sits on the outermost layout, so tapping anywhere on the card
            // selects it.
            var Recoginzer = new TapGestureRecognizer();
            Recoginzer.Tapped += (sender, e) =>
            {
                // A non-empty list loses its previous selection and keeps only this record. Its
                // count is then 1, so the next check is false and the record is not added twice.
                if (Globe.inventoryData != null && Globe.inventoryData.Count != 0)
                {
                    Globe.inventoryData.Clear();
                    Globe.inventoryData.Add(data);
                }
                // An empty list receives this record as its only entry. Either branch leaves the
                // list holding just this record.
                if (Globe.inventoryData == null || Globe.inventoryData.Count == 0 )
                {
                    Globe.inventoryData.Add(data);
                }
                // PopAsync is not awaited, so the handler returns while the page is still being
                // removed. The list is already updated before the pop starts.
                this.Navigation.PopAsync();
            };
            content.GestureRecognizers.Add(Recoginzer);
            this.Content = content;
        }
    }
}
