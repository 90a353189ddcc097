/*
 * Builds one row of the inventory list: a 100×100 thumbnail, then a column with the goods name,
 * its tags and the stock quantity with its unit. The thumbnail rules match the goods list row. All
 * the text here is 0.4 Rem, compared with 0.3 there, and there is no caller-supplied image.
 */
using System.IO;
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_InventoryManage
{
    /// <summary>
    /// 库存管理 - 列表商品
    /// </summary>
    public class InventoryManage_GoodsInfo : ContentView
    {
        /// <summary>
        /// 库存管理 - 列表商品
        /// </summary>
        /// <param name="data">绑定数据</param>
        public InventoryManage_GoodsInfo(InventoryService_Inventory data)
        {
            #region 图片

            // The size is fixed and does not scale with Globe.Rem.
            var img = new Image
            {
                HeightRequest = 100d,
                WidthRequest = 100d
            };
            // If Thumbnail is null, empty or whitespace, the placeholder image is used.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                // A null result makes the raw string the image source; bytes are shown from
                // memory.
                var image = ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (image == null)
                {
                    img.Source = data.Thumbnail;
                }
                else
                {
                    // The factory builds a fresh stream over the captured bytes on each load.
                    img.Source = ImageSource.FromStream(() => new MemoryStream(image));
                }
            }
            else
            {
                img.Source = StyleKit.Images.NoImage;
            }


            #endregion

            #region Label - Tag

            // Tags are joined with a trailing space after each one; a null Tag leaves the label
            // empty.
            var labelTag = new Label { FontSize = 0.4 * Globe.Rem, TextColor = Color.Gray };
            if (data.Tag != null)
                foreach (string item in data.Tag)
                    labelTag.Text += item + " ";
            #endregion

            #region StackLayout - Content

            // The column width is two thirds of Globe.ScreenWidth, and the image takes the
            // remaining space on the left.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    img,
                    new StackLayout
                    {
                        WidthRequest = Globe.ScreenWidth/3*2,
                        Children =
                        {
                            new Label
                            {
                                // A long goods name is truncated at the tail, which keeps the row
                                // to a single name line.
                                Text = data.GoodsName,
                                FontSize = 0.4*Globe.Rem,
                                LineBreakMode = LineBreakMode.TailTruncation
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The captions are fixed text, while the tag values come
                                        // from labelTag.
                                        Text = "商品标签:",
                                        FontSize = 0.4*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    labelTag
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // Quantity is cast to decimal before formatting, and Unit
                                        // is appended with no separator; for example, a formatted
                                        // "12" and Unit "box" give "12box".
                                        Text = "库存数量:",
                                        FontSize = 0.4*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,
                                        FontSize = 0.4*Globe.Rem,
                                        TextColor = Color.Gray
                                    }
                                }
                            }
                        }
                    }
                }
            };

            #endregion
        }
    }
}
