/*
 * Builds a read-only card that shows one customer's details as a column of label and value rows.
 * The constructor takes a CustomerService_Customer and first folds its tag list into a single
 * string. It then builds a nested StackLayout tree: each row pairs a gray caption in a fixed-width
 * box with the matching field's text. Finally it sets the frame's own spacing and background. No
 * state is kept after construction, so a changed customer needs a new instance.
 */
using Xamarin.Forms;
using CYRAFEN.Service;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    /// <summary>
    /// A Frame subclass whose whole content is fixed in the constructor; it exposes no members for
    /// updating the shown values later.
    /// </summary>
    public class CustomerManage_ViewDetails : Frame
    {
        /// <summary>
        /// data must not be null, because data.Tag is read straight away and would throw a
        /// NullReferenceException. The string fields (NO, CompanyName, Name, Phone, Tel, Email,
        /// Region, Address) are assigned to Label.Text as they are, so a null field just shows an
        /// empty label.
        /// </summary>
        public CustomerManage_ViewDetails(CustomerService_Customer data)
        {
            // V holds the joined tag names and stays empty when there are no tags, so the tag row
            // then shows a blank value.
            string V = "";
            // Both checks are needed. Without the null check the foreach would throw. Without the
            // Count check the trim below would call Substring(0, -1) on an empty string and throw
            // ArgumentOutOfRangeException.
            if (data.Tag != null && data.Tag.Count != 0)
            {
                foreach (var item in data.Tag)
                {
                    // Each name is followed by the "、" separator, so the string always ends with
                    // one extra separator. A null TagName adds nothing but still adds a separator,
                    // because string concatenation treats null as empty.
                    V = V + item.TagName + "、";
                }
                // This drops the one trailing separator. For example, tags "A" and "B" build
                // "A、B、" (4 characters), and Substring(0, 3) gives "A、B". Even if every name is
                // empty, V holds at least one separator here, so the length is never below 1.
                V = V.Substring(0, V.Length - 1);
            }

            // The outer horizontal stack has a single child, the vertical column of rows, so the
            // column takes up the card's left side.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new StackLayout
                    {
                        // The column holds nine rows in this fixed order: number, company, name,
                        // mobile, phone, email, region, address, then tags. Each row repeats the
                        // same pattern, so a new field is added by copying one row block.
                        Children = {
                            new StackLayout
                            {
                                // Each row is horizontal, so the caption box sits to the left of
                                // its value on one line.
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        // This fixed 80-unit box is what lines the value labels up
                                        // vertically across all rows. Every row uses the same
                                        // width, so changing one row's width would shift only that
                                        // row's value out of line.
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                // HorizontalOptions End right-aligns the caption
                                                // inside its 80-unit box, so the colons line up next
                                                // to the values. Captions and values both use 0.36
                                                // times Globe.Rem, so text scales with that shared
                                                // value.
                                                Text = "客户编号:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.NO, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        // Same caption-box width as the first row, which keeps
                                        // this row's value in the same column.
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "公司名称:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {  
                                        Text = data.CompanyName, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "客户名称:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Name, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "手机号码:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Phone, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "电话号码:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Tel, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "电子邮件:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Email, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                // A short caption is still right-aligned within the
                                                // full 80-unit box, so it ends at the same edge as
                                                // the longer captions.
                                                Text = "区域:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Region, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "地址:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = data.Address, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = 
                                {
                                    new StackLayout
                                    {   
                                        // The tag row keeps the same fixed caption width. Its
                                        // value label shows V from the constructor's opening loop,
                                        // not a field read directly from data.
                                        WidthRequest = 80,
                                        Children = 
                                        {
                                            new Label
                                            {
                                                Text = "标签:", FontSize = 0.36 * Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End
                                            }
                                        }
                                    },
                                    new Label
                                    {
                                        Text = V, FontSize = 0.36 * Globe.Rem
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // Thickness takes left, top, right, bottom. The bottom margin is 0, so when several of
            // these frames are laid out one after another vertically, only each frame's 10-unit
            // top margin separates them.
            Margin = new Thickness(10, 10, 10, 0);
            // Right padding is 0, so the content can reach the frame's right edge. The other three
            // sides get 10 units of inner space.
            Padding = new Thickness(10, 10, 0, 10);
            // White is set explicitly, so the card shows as white whatever the background of the
            // page or list that contains it.
            BackgroundColor = Color.White;
        }
    }
}
