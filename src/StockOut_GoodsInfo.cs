/*
 * Builds one card in the stock-out list for a single inventory item: a thumbnail, the item name, a
 * delete icon, and two numeric entries for outgoing quantity and sale price. The entries are
 * seeded from the item's stored integer values, scaled down by Globe.QuantityAccuracy and
 * Globe.MoneyAccuracy, or from text saved earlier for the same GoodID in the shared
 * Globe.StockOutGoods list. Each edit turns the text back into a scaled integer on the item and
 * writes the text into Globe.StockOutGoods, so the values are there when the card is rebuilt.
 * Tapping the thumbnail opens a popup with a larger image. Tapping delete removes the item from
 * Globe.inventoryData and this card from View_StockOut.goodsinfo.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using System.Linq;
using System;
using System.Collections.Generic;
using static CYRAFEN.Normal.Globe;
using CYRAFEN.Api.Controls;
using System.IO;
using ZALNOVEX.Views;
using Rg.Plugins.Popup.Extensions;

namespace CYRAFEN
{
    /// <summary>
    /// A Frame whose whole content is built in the constructor; it keeps no fields, and the event
    /// handlers capture data and the two entries.
    /// </summary>
    public class StockOut_GoodsInfo:Frame
    {
        public StockOut_GoodsInfo(InventoryService_InventoryForStockOut data)
        {
            // The numeric keyboard only shapes input; the handlers below still check the text with
            // a dot count and Globe.IsDecimal.
            BorderEntry etQuantity = new BorderEntry()
            {
                Keyboard = Keyboard.Numeric,
                FontSize = 0.36 * Globe.Rem,
                WidthRequest=100
            };
            BorderEntry etPrice = new BorderEntry()
            {
                Keyboard = Keyboard.Numeric,
                FontSize = 0.36 * Globe.Rem,
                WidthRequest = 100
            };

            if (Globe.StockOutGoods == null || Globe.StockOutGoods.Count == 0)
            {
                // Stored values are integers scaled by the accuracy factors: with QuantityAccuracy
                // 100 and QuantityCount 2, a Quantity of 1250 becomes 12.5 and shows as "12.5".
                etQuantity.Text = Math.Round((decimal)data.Quantity / Globe.QuantityAccuracy, Globe.QuantityCount).ToString();
                etPrice.Text = Math.Round((decimal)data.PreSale / Globe.MoneyAccuracy, Globe.MoneyCount).ToString();
                // Parsing the shown text back means SaleQuantity matches what the entry displays,
                // after rounding to QuantityCount places; 12.5 times 100 gives 1250 again.
                data.SaleQuantity = (int)(Convert.ToDecimal(etQuantity.Text) * Globe.QuantityAccuracy);
                data.SalePrice = (int)(Convert.ToDecimal(etPrice.Text) * Globe.MoneyAccuracy);
            }
            else
            {
                // Saved edits are matched by GoodID against this item's ID, and the first match is
                // used if several share it.
                var item = Globe.StockOutGoods.FirstOrDefault(t => t.GoodID == data.ID);
                if (item != null)
                {
                    // A saved entry may hold only one of the two fields, since the handlers create
                    // entries with just Quantity or just Price, so each blank field falls back to
                    // the item's stored value.
                    if (!string.IsNullOrWhiteSpace(item.Quantity))
                    {
                        etQuantity.Text = (item.Quantity);
                    }
                    else
                    {
                        etQuantity.Text = Math.Round((decimal)data.Quantity / Globe.QuantityAccuracy, Globe.QuantityCount).ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(item.Price))
                    {
                        etPrice.Text = item.Price;
                    }
                    else
                    {
                        etPrice.Text = Math.Round((decimal)data.PreSale / Globe.MoneyAccuracy, Globe.MoneyCount).ToString();
                    }
                }
                else
                {
                    etQuantity.Text = Math.Round((decimal)data.Quantity / Globe.QuantityAccuracy, Globe.QuantityCount).ToString();
                    etPrice.Text = Math.Round((decimal)data.PreSale / Globe.MoneyAccuracy, Globe.MoneyCount).ToString();
                    data.SaleQuantity = (int)(Convert.ToDecimal(etQuantity.Text) * Globe.QuantityAccuracy);
                    data.SalePrice = (int)(Convert.ToDecimal(etPrice.Text) * Globe.MoneyAccuracy);
                }
            }
            // The handlers are attached after the initial Text is set, so seeding the entries
            // writes nothing to Globe.StockOutGoods or to the item.
            etQuantity.TextChanged += (sender, e) => {
                if (string.IsNullOrWhiteSpace(etQuantity.Text))
                {
                    // Writing "0" raises TextChanged again with a non-blank value, which reruns
                    // this handler on the decimal path; the outer call then goes on to the save
                    // block below.
                    etQuantity.Text = "0";
                    data.SaleQuantity = 0;
                }
                else
                {
                    // Splitting on '.' gives more than two parts only when the text holds two or
                    // more dots, e.g. "1.2.3" gives three parts, so the previous text is put back.
                    if (e.NewTextValue.Split('.').ToList().Count > 2)
                    {
                        etQuantity.Text = e.OldTextValue;
                    }
                    if (Globe.IsDecimal(etQuantity.Text))
                    {
                        var val = Convert.ToDecimal(etQuantity.Text);
                        // Text without a dot is passed through decimal, so "007" becomes "7"; text
                        // with a dot is left as typed, so an entry such as "5." can still be
                        // completed.
                        if (!etQuantity.Text.Contains("."))
                        {
                            etQuantity.Text = val.ToString();
                        }
                        // The cast truncates: with QuantityAccuracy 100, "1.239" gives 123.9 and
                        // SaleQuantity 123.
                        data.SaleQuantity = (int)(val * Globe.QuantityAccuracy);
                        if (Globe.StockOutGoods != null && Globe.StockOutGoods.Count != 0)
                        {
                            var stockOutGoods = Globe.StockOutGoods.FirstOrDefault(t => t.GoodID == data.ID);
                            if (stockOutGoods != null)
                            {
                                stockOutGoods.Quantity = etQuantity.Text;
                            }
                            else
                            {
                                var info = new StockOutGoodsInfo();
                                info.GoodID = data.ID;
                                info.Quantity = etQuantity.Text;
                                Globe.StockOutGoods.Add(info);
                            }
                        }
                        else
                        {
                            var info = new StockOutGoodsInfo();
                            info.GoodID = data.ID;
                            info.Quantity = etQuantity.Text;
                            Globe.StockOutGoods.Add(info);
                        }
                    }

                    // Because of this return, the save block below runs for the quantity only on
                    // the blank path; text that fails Globe.IsDecimal is neither applied to the
                    // item nor saved.
                    return;
                }

                if (Globe.StockOutGoods != null && Globe.StockOutGoods.Count != 0)
                {
                    var stockOutGoods = Globe.StockOutGoods.FirstOrDefault(t => t.GoodID == data.ID);
                    if (stockOutGoods != null)
                    {
                        stockOutGoods.Quantity = etQuantity.Text;
                    }
                    else
                    {
                        var info = new StockOutGoodsInfo();
                        info.GoodID = data.ID;
                        info.Quantity = etQuantity.Text;
                        Globe.StockOutGoods.Add(info);
                    }
                }
                else
                {
                    var info = new StockOutGoodsInfo();
                    info.GoodID = data.ID;
                    info.Quantity = etQuantity.Text;
                    Globe.StockOutGoods.Add(info);
                }
            };
            // Unlike the quantity handler this one has no early return, so every change, valid or
            // not, ends by saving the current price text for this GoodID.
            etPrice.TextChanged += (sender, e) => {
                if (string.IsNullOrWhiteSpace(etPrice.Text))
                {
                    etPrice.Text = "0";
                    data.SalePrice = 0;
                }
                else
                {
                    // Same dot check as the quantity entry: two or more dots restore the previous
                    // text.
                    if (e.NewTextValue.Split('.').ToList().Count > 2)
                    {
                        etPrice.Text = e.OldTextValue;
                    }
                    if (Globe.IsDecimal(etPrice.Text))
                    {
                        var price = Convert.ToDecimal(etPrice.Text);
                        if (!etPrice.Text.Contains("."))
                        {
                            etPrice.Text = price.ToString();
                        }
                        // With MoneyAccuracy 100, "9.99" gives 999; any further decimals are
                        // dropped by the int cast.
                        data.SalePrice = (int)(price * Globe.MoneyAccuracy);
                    }
                }

                if (Globe.StockOutGoods != null && Globe.StockOutGoods.Count != 0)
                {
                    var stockOutGoods = Globe.StockOutGoods.FirstOrDefault(t => t.GoodID == data.ID);
                    if (stockOutGoods != null)
                    {
                        stockOutGoods.Price = etPrice.Text;
                    }
                    else
                    {
                        var info = new StockOutGoodsInfo();
                        info.GoodID = data.ID;
                        info.Price = etPrice.Text;
                        Globe.StockOutGoods.Add(info);
                    }
                }
                else
                {
                    var info = new StockOutGoodsInfo();
                    info.GoodID = data.ID;
                    info.Price = etPrice.Text;
                    Globe.StockOutGoods.Add(info);
                }
            };

            // This screen-sized image is never placed in the card; it is only handed to the
            // ImageView popup when the thumbnail is tapped. A blank thumbnail falls back to a
            // bundled file name, a value containing "http" is used as the source string itself,
            // and anything else goes through ImageSourceFormat.SourceFormat into a new
            // MemoryStream each time the stream factory runs.
            var image = new Xamarin.Forms.Image()
            {
                Source = string.IsNullOrWhiteSpace(data.Thumbnail) ? "NoImage.png" : data.Thumbnail.Contains("http") ? data.Thumbnail : ImageSource.FromStream(() => { return new MemoryStream(ImageSourceFormat.SourceFormat(data.Thumbnail)); }),
                HeightRequest = Globe.ScreenHeight,
                WidthRequest = Globe.ScreenWidth
            };


            var Delete = new Xamarin.Forms.Image()
            {
                Source = StyleKit.Icons.Delete,
                WidthRequest = 16,
                HeightRequest = 16,
            };
            var swipeToDeleteTapGestureRecognizer = new TapGestureRecognizer();
            swipeToDeleteTapGestureRecognizer.Tapped += (sender, e) =>
            {
                // Removal touches both the shared item list and the on-screen stack; the saved
                // text in Globe.StockOutGoods for this GoodID is left in place.
                Globe.inventoryData.Remove(data);
                View_StockOut.goodsinfo.Children.Remove(this);
            };
            Delete.GestureRecognizers.Add(swipeToDeleteTapGestureRecognizer);
            // The 80 by 80 thumbnail shown in the card follows the same source rules as the popup
            // image and acts as the tap target that opens it.
            var StockGoodGrid = new Xamarin.Forms.Image()
            {
                Source = string.IsNullOrWhiteSpace(data.Thumbnail) ? "NoImage.png" : data.Thumbnail.Contains("http") ? data.Thumbnail : ImageSource.FromStream(() => { return new MemoryStream(ImageSourceFormat.SourceFormat(data.Thumbnail)); }),
                HeightRequest = 80,
                WidthRequest = 80
            };
            var swipeTapGestureRecognizer = new TapGestureRecognizer();
            swipeTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                // PushPopupAsync from Rg.Plugins.Popup shows the larger image over the current
                // page.
                await this.Navigation.PushPopupAsync(new ImageView(image));
            };
            StockGoodGrid.GestureRecognizers.Add(swipeTapGestureRecognizer);
            // The row holds the thumbnail and a column two thirds of the screen wide with three
            // rows: the name with a spacer and the delete icon, the quantity label with its entry
            // and unit, and the price label with its entry and Globe.MoneyName.
            var stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("FAFAFA"),
                WidthRequest = Globe.ScreenWidth,
                Padding = new Thickness(5, 5, 5, 5),
                Children ={
                    StockGoodGrid,
                    new StackLayout{
                        WidthRequest=Globe.ScreenWidth/3*2,
                        Children={
                            new StackLayout{
                                Orientation=StackOrientation.Horizontal,
                                Children={
                                    new Label{Text=data.Goods,FontSize=0.36*Globe.Rem,LineBreakMode=LineBreakMode.WordWrap},
                                        new Label{HorizontalOptions=LayoutOptions.CenterAndExpand},
                                        Delete
                                    },
                                },
                            new StackLayout{
                                Orientation=StackOrientation.Horizontal,
                                Children={
                                    new Label{Text="出库数量:",FontSize=0.36*Globe.Rem,TextColor=Color.Gray,VerticalOptions=LayoutOptions.Center},
                                    etQuantity,
                                    new Label{Text=data.Unit, FontSize =0.36 * Globe.Rem, VerticalOptions = LayoutOptions.Center
                                        }
                                    },
                                },
                            new StackLayout{
                                Orientation=StackOrientation.Horizontal,
                                Children={
                                    new Label{Text="销售价格:",FontSize=0.36*Globe.Rem,TextColor=Color.Gray,VerticalOptions=LayoutOptions.Center},
                                    etPrice,
                                    new Label{Text =Globe.MoneyName, FontSize =0.36 * Globe.Rem, VerticalOptions = LayoutOptions.Center }
                                }
                                },
                            }
                        }
                    }
            };
            // The frame adds no shadow, padding or margin, so the only spacing comes from the
            // inner layout's padding of 5.
            HasShadow = false;
            OutlineColor = Color.Gray;
            Padding = new Thickness(0);
            Margin = new Thickness(0);
            Content = stackLayout;
        }
    }
}
