/*
 * Shows customer tags in a list. Tapping a row toggles its check icon and adds or removes the tag
 * name in the global supplierTagList, which is capped at five names, and a context action deletes
 * the tag through TagService. The constructor stores the collection in a static field that every
 * cell's delete handler reads, so cells remove from whichever collection was passed most recently.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;

namespace CYRAFEN
{
    public class SupplierManage_TagSelect : ContentView
    {
        bool IsChecked;

        /// <summary>
        /// This static field is shared by all instances and cells, and each constructor call
        /// overwrites it.
        /// </summary>
        public static ObservableCollection<CustomerTag.Tags> _data;

        public SupplierManage_TagSelect(string label, ObservableCollection<CustomerTag.Tags> data)
        {
            _data = data;

            ListView list_Select = new ListView
            {
                ItemsSource = data,
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = data.Count * 42,
                ItemTemplate = new DataTemplate(typeof(TagListCell)),
            };

            this.Content = list_Select;
        }

        private class TagListCell : ViewCell
        {
            public TagListCell()
            {
                Label lab = new Label { FontSize = .4 * Normal.Globe.Rem, VerticalOptions = LayoutOptions.Center, FontFamily = Xamarin.Forms.Device.RuntimePlatform == Device.iOS ? Normal.StyleKit.FontFamily.Avenir_Book : "" };
                lab.SetBinding(Label.TextProperty, "TagName");

                Image img = new Image() { HeightRequest = 20, WidthRequest = 20 };
                img.SetBinding(Image.SourceProperty, "Has");

                StackLayout layout_item = new StackLayout { Padding = new Thickness(15, 0, 15, 0), Children ={
                    new StackLayout{Orientation = StackOrientation.Horizontal, WidthRequest = Normal.Globe.ScreenWidth,HeightRequest = 32, Children={lab, new Label{HorizontalOptions = LayoutOptions.CenterAndExpand,}, img}},
                    new BoxView{HeightRequest = 1, BackgroundColor = Color.FromHex("e6e6e6")}
                }};
                layout_item.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command((sender) =>
                    {
                        // The checked state is read back from the image source's string form. The
                        // toggle acts only when the source prints as one of these two file names,
                        // and any other source makes the tap do nothing.
                        if (img.Source.ToString() == "File: UnChecked.png")//未选择
                        {
                            // When five tags are already selected, a tap on an unselected tag is
                            // ignored and no message is shown.
                            if (Normal.Globe.supplierTagList.Count == 5)
                                return;

                            Normal.Globe.supplierTagList.Add(lab.Text);
                            img.Source = Normal.StyleKit.Icons.Checked;
                        }
                        else if (img.Source.ToString() == "File: Checked.png")//已选择
                        {
                            Normal.Globe.supplierTagList.Remove(lab.Text);
                            img.Source = Normal.StyleKit.Icons.UnChecked;
                        }
                    })
                }
                );

                MenuItem menuItem = new MenuItem { Text = "删除", IsDestructive = true};
                // The tag's ID is bound as the command parameter, and the handler parses it back
                // into a Guid.
                menuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("ID"));
                menuItem.Clicked += (sender, e) =>
                {
                    var id = ((MenuItem)sender).CommandParameter.ToString();

                    var tag = _data.FirstOrDefault(t => t.ID == new Guid(id));

                    // The service delete runs first. Only if it does not throw is the tag removed
                    // from the selection and from the shared collection.
                    try
                    {
                        CYRAFEN.Service.TagService.Delete(new Guid(id));
                        Normal.Globe.supplierTagList.Remove(lab.Text);
                        _data.Remove(tag);
                    }
                    catch (Exception ex)
                    {
                        Application.Current.MainPage.DisplayAlert("出错啦", "删除标签失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
                        Normal.Globe.Login(ex.Message);
                    }
                    
                };
                ContextActions.Add(menuItem);

                this.View = layout_item;
            }
        }
    }
}
