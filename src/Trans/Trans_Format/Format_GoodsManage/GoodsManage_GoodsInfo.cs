/*
 * Builds one row of the goods list: a 100×100 thumbnail on the left and, on the right, a column
 * with the name, tags, code and barcode. The thumbnail comes from one of three sources, depending
 * on what ImageSourceFormat.SourceFormat returns for the Thumbnail string. The caller supplies the
 * Image that sits at the right end of the name line.
 */
using System.IO;
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_GoodsManage
{
    /// <summary>
    /// 商品管理 - 列表商品
    /// </summary>
    public class GoodsManage_GoodsInfo : ContentView
    {
 
        /// <summary>
        /// 商品管理 - 查看商品详情适用列表层
        /// </summary>
        /// <param name="data">绑定数据</param>
        /// <param name="imgs">名称右侧的图片</param>
        public GoodsManage_GoodsInfo(GoodsInfoService_GoodsInfo data,Image imgs)
        {
            #region 图片

            // The size is fixed in device units and does not scale with Globe.Rem, so rows keep
            // the same image size whatever the text scale is.
            var img = new Image
            {
                HeightRequest = 100d,
                WidthRequest = 100d
            };
            // A null, empty or whitespace-only Thumbnail skips the conversion and falls back to
            // the placeholder image.
            if (!string.IsNullOrWhiteSpace(data.Thumbnail))
            {
                // A null result means the string is used directly as the image source through
                // implicit conversion. A non-null byte array is shown from memory instead.
                var image = ImageSourceFormat.SourceFormat(data.Thumbnail);
                if (image == null)
                {
                    img.Source = data.Thumbnail;
                }
                else
                {
                    // FromStream takes a factory, so a new MemoryStream is opened over the same
                    // captured bytes each time the image loads, rather than one stream being read
                    // once.
                    img.Source = ImageSource.FromStream(() => new MemoryStream(image));
                }
            }
            else
            {
                img.Source = StyleKit.Images.NoImage;
            }
            

            #endregion

            #region Label - Tag

            // Each tag is appended followed by a space; for example, tags "cold" and "new" give
            // "cold new " with a trailing space. A null Tag leaves the text unset.
            var labelTag = new Label {FontSize = 0.3*Globe.Rem, TextColor = Color.Gray};
            if (data.Tag != null)
                foreach (string item in data.Tag)
                    labelTag.Text += item+" ";
            #endregion

            #region StackLayout - Content
            
            // The text column is requested at two thirds of Globe.ScreenWidth, which leaves the
            // rest of the row for the fixed-size image.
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
                            new StackLayout
                            {
                                // The empty label between the name and imgs expands to take the
                                // spare width, which pushes the caller's image to the right end of
                                // the line. A view can have only one parent, so each row needs its
                                // own Image instance.
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // Long names are cut off at the end instead of wrapping,
                                        // so the row height stays the same.
                                        Text = data.Name,
                                        FontSize = 0.3*Globe.Rem,
                                        LineBreakMode = LineBreakMode.TailTruncation
                                    },
                                    new Label
                                    {
                                        HorizontalOptions = LayoutOptions.CenterAndExpand
                                    },
                                    imgs
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The captions are fixed text; the values beside them come
                                        // straight from data, with no formatting.
                                        Text = "商品标签:",
                                        FontSize = 0.3*Globe.Rem,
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
                                        // A null Code or Barcode leaves its value label empty,
                                        // while the caption still shows.
                                        Text = "商品编码:",
                                        FontSize=0.3*Globe.Rem,
                                        TextColor=Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = data.Code,
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor=Color.Gray
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        Text = "商品条码:",
                                        FontSize = 0.3*Globe.Rem,
                                        TextColor = Color.Gray
                                    },
                                    new Label
                                    {
                                        Text = data.Barcode,
                                        FontSize = 0.3*Globe.Rem,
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
