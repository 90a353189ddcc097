/*
 * Lists tags from an observable collection, with a tappable check image per row and a swipe or
 * long-press delete action. The collection is also stored in a static field so the delete handler
 * in each cell can reach it. Taps toggle a tag between checked and unchecked, keeping three things
 * in step: the cell image, the matching Globe.tag entry's Has value and the Globe.selecttag name
 * list. The selection is capped at five. Removing an item from the collection makes the bound
 * ListView drop its row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Normal.StyleKit;

namespace CYRAFEN
{
    public class InfoSelect_LabelCheckedList : ContentView
    {
        private bool IsChecked = false;
        /// <summary>
        /// The field is static and is overwritten by each constructor call. With two lists alive,
        /// deletions from either list's rows act on the most recently constructed list's
        /// collection.
        /// </summary>
        public static ObservableCollection<CustomerTag.Tags> _data;
        public InfoSelect_LabelCheckedList(ObservableCollection<CustomerTag.Tags> data)
        {
            _data = data;
            // HeightRequest is fixed at construction as 42 per item, so 5 tags give 210. It is not
            // recalculated when a delete shrinks the collection.
            var listview = new ListView
            {
                ItemsSource = data,
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = data.Count*42,
                ItemTemplate = new DataTemplate(typeof(TagListsCell)),
            };
            Content = listview;
        }

        /// <summary>
        /// Each cell binds to one tag item. TagName drives the label and the delete parameter, and
        /// Has supplies the image source.
        /// </summary>
        private class TagListsCell : ViewCell
        {
            public TagListsCell()
            {
                {
                    var lab = new Label()
                    {
                        FontSize = 0.4 * Globe.Rem,
                        VerticalOptions = LayoutOptions.Center,
                        FontFamily = Device.RuntimePlatform == Device.iOS ? Normal.StyleKit.FontFamily.Avenir_Book : "",
                    };
                    lab.SetBinding(Label.TextProperty, "TagName");
                    var img = new Image
                    {
                        HeightRequest = 20,
                        WidthRequest = 20,
                    };
                    img.SetBinding(Image.SourceProperty, "Has");
                    var right = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        WidthRequest = Globe.ScreenWidth,
                        HeightRequest = 32,
                        Children =
                        {
                            lab,
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                            },
                            img,
                        }
                    };
                    var layout = new StackLayout
                    {
                        Padding = new Thickness(15, 0, 15, 0),
                        Children =
                        {
                           right,
                           new BoxView
                           {
                              HeightRequest = 1,
                              BackgroundColor = Color.FromHex("e6e6e6"),
                           },
                        },
                    };
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += (sender, e) =>
                    {
                        // The toggle decides by the source's string form. For a FileImageSource
                        // this is "File: " followed by the file name, so a source that matches
                        // neither string makes a tap do nothing.
                        if (img.Source.ToString() == "File: UnChecked.png")
                        {
                            // With exactly five names already selected, a tap on an unchecked row
                            // is ignored, so no sixth tag can be added this way.
                            if (Globe.selecttag.Count == 5)
                                return;
                            // The match is by label text against TagName. If no Globe.tag entry
                            // has that name, only the cell image and selecttag change.
                            var t = Globe.tag.FirstOrDefault(b => b.TagName == lab.Text);
                            if(t != null)
                            {
                                t.Has = Icons.Checked;
                            }
                            // The label text is added to selecttag, and selecttag.Remove later
                            // removes one entry with that same text.
                            Globe.selecttag.Add(lab.Text);
                            
                            img.Source = Icons.Checked;

                        }
                        else if (img.Source.ToString() == "File: Checked.png")
                        {
                            var t = Globe.tag.FirstOrDefault(b => b.TagName == lab.Text);
                            if (t != null)
                            {
                                t.Has = Icons.UnChecked;
                            }
                            Globe.selecttag.Remove(lab.Text);
                            img.Source = Icons.UnChecked;
                        }
                    };
                    layout.GestureRecognizers.Add(tapGestureRecognizer);
                    // The delete action's parameter is bound to the row's TagName, so the clicked
                    // handler knows which item the row shows.
                    MenuItem mi = new MenuItem { Text = "删除", IsDestructive = true };
                    mi.SetBinding(MenuItem.CommandParameterProperty, new Binding("TagName"));
                    mi.Clicked += (sender, e) =>
                    {
                        var smenuitem = ((MenuItem)sender).CommandParameter?.ToString();
                        // A blank parameter or blank label text stops the delete before anything
                        // is changed.
                        if (string.IsNullOrWhiteSpace(smenuitem)) return;
                        if (string.IsNullOrWhiteSpace(lab.Text)) return;
                        // The name leaves the selection first. Then the first collection item with
                        // that TagName is removed, and Globe.tag is left unchanged.
                        Globe.selecttag.Remove(lab.Text);
                        var t = InfoSelect_LabelCheckedList._data.FirstOrDefault(b => b.TagName == smenuitem);
                        if (t != null)
                        {
                            InfoSelect_LabelCheckedList._data.Remove(t);
                        }
                    };
                    ContextActions.Add(mi);
                    View = layout;
                }
            }
        }
    }
}
