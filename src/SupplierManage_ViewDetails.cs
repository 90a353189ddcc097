/*
 * Builds a white card that shows a supplier record as caption/value rows: customer number, company
 * name, customer name, mobile, telephone, email, region, address and tags. Each row puts a
 * right-aligned grey caption in an 80-unit column beside its value, so all captions line up along
 * one edge. Tag names are first joined into one string, separated by the Chinese enumeration
 * comma.
 */
using Xamarin.Forms;


namespace CYRAFEN
{
    /// <summary>
    /// This Frame subclass is a read-only detail card and keeps no state beyond its child views.
    /// </summary>
    public class SupplierManage_ViewDetails : Frame
    {
        /// <summary>
        /// data must not be null, because its Tag list and every field are read directly.
        /// </summary>
        public SupplierManage_ViewDetails(Service.SupplierService_Supplier data)
        {
            // The string stays empty when Tag is null or has no items, so the tags row then shows
            // a blank value.
            string lab = "";

            if (data.Tag != null && data.Tag.Count > 0)
            {
                foreach (var item in data.Tag)
                {
                    // Every name is followed by a separator, and the last one is trimmed after the
                    // loop. For tags A and B the string becomes "A、B、" and then "A、B".
                    lab += item.TagName + "、";
                }
                // Dropping one character is enough because the separator is a single char. This
                // line runs only after at least one tag was appended, so the string is never empty
                // here.
                lab = lab.Substring(0, lab.Length - 1);
            }


            // An outer horizontal StackLayout wraps a single vertical column of rows, and every
            // row repeats the same caption/value structure at 0.36 Rem.
            StackLayout Layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new StackLayout {
                        // The rows appear in this fixed order. To add a field, copy a whole row
                        // block so the caption keeps its 80-unit width and end alignment.
                        Children = {
                            new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "客户编号:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.NO, FontSize = 0.36 * Normal.Globe.Rem}
                                    }
                                }
                            }},
                           new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "公司名称:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.CompanyName, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                           new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "客户名称:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray,HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Name, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                           new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "手机号码:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Phone, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                           new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "电话号码:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Tel, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                             new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "电子邮件:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Email, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                             new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "区域:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Region, FontSize = 0.36 * Normal.Globe.Rem}
                                    } 
                                }
                            }},
                           new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "地址:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text = data.Address, FontSize = 0.36 * Normal.Globe.Rem}
                                    }
                                }
                            }},
                             new StackLayout{ Orientation = StackOrientation.Horizontal, Children = {
                                    new StackLayout { WidthRequest = 80, Children = {
                                            new Label { Text = "标签:", FontSize = 0.36 * Normal.Globe.Rem, TextColor = Color.Gray,HorizontalOptions = LayoutOptions.End }
                                        }
                                    },
                                new StackLayout { Children = {
                                        new Label { Text =lab, FontSize = 0.36 * Normal.Globe.Rem}
                                    }
                                }
                            }}
                        }
                    }
                }
            };

            Content = Layout;

            // The margins leave the bottom at zero, so stacked cards are separated only by each
            // card's 10-unit top margin.
            Margin = new Thickness(10, 10, 10, 0);
            // Right padding is zero, so long values can run up to the card's right border.
            Padding = new Thickness(10, 10, 0, 10);
            BackgroundColor = Color.White;
        }
    }
}
