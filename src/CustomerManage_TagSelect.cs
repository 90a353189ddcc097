/*
 * Lists customer tags with a check icon on each row. Tapping a row adds or removes the tag name in
 * the shared Normal.Globe.customerTagList, up to five names, and a context action deletes the tag
 * through TagService. The cells reach the tag collection through the static _data field, which
 * each new instance overwrites, so deletes act on the collection passed to the most recently built
 * selector.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace CYRAFEN
{
    public class CustomerManage_TagSelect : ContentView
    {
        private bool IsChecked;
        /// <summary>
        /// Static so the nested TagListCell, which holds no reference to its parent, can find the
        /// collection to remove deleted tags from.
        /// </summary>
        public static ObservableCollection<CustomerTag.Tags> _data;

        public CustomerManage_TagSelect(string label, ObservableCollection<CustomerTag.Tags> data)
        {
            _data = data;
            var list = new ListView
            {
                ItemsSource = data,
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = data.Count * 42,
                ItemTemplate = new DataTemplate(typeof(TagListCell))
            };

            Content = list;
        }
        class TagListCell : ViewCell
        {

            public TagListCell()
            {
                var lab = new Label
                {
                    FontSize = .4 * Normal.Globe.Rem,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = Device.RuntimePlatform == Device.iOS ? Normal.StyleKit.FontFamily.Avenir_Book : "",
                }; lab.SetBinding(Label.TextProperty, "TagName");


                var img = new Image { HeightRequest = 20, WidthRequest = 20 };
                img.SetBinding(Image.SourceProperty, "Has");
                var layout = new StackLayout
                {
                    Padding = new Thickness(15, 0, 15, 0),
                    Children = {
                        new StackLayout {
                            Orientation = StackOrientation.Horizontal,
                            WidthRequest = Normal.Globe.ScreenWidth,
                            HeightRequest = 32,
                            Children = {
                                lab,
                                new Label { HorizontalOptions = LayoutOptions.CenterAndExpand },
                                img,
                            }
                        },
                        new BoxView { HeightRequest = 1, BackgroundColor = Color.FromHex("e6e6e6") },
                    }
                };
                var TapIamgeChange = new TapGestureRecognizer();
                TapIamgeChange.Tapped += (object sender, EventArgs e) =>
                {
                    // The state is read from the image source's text form, so taps do nothing
                    // unless the icon matches one of these exact strings.
                    if (img.Source.ToString() == "File: UnChecked.png")
                    {
                        // With five names already stored, a further tap leaves the list and the
                        // icon unchanged.
                        if (Normal.Globe.customerTagList.Count == 5)
                        {
                            return;
                        }
                        Normal.Globe.customerTagList.Add(lab.Text);
                        img.Source = Normal.StyleKit.Icons.Checked;
                    }
                    else if (img.Source.ToString() == "File: Checked.png")
                    {
                        Normal.Globe.customerTagList.Remove(lab.Text);
                        img.Source = Normal.StyleKit.Icons.UnChecked;
                    }
                };
                layout.GestureRecognizers.Add(TapIamgeChange);
                var menuAction = new MenuItem { Text = "删除", IsDestructive = true };
                // The row's ID is passed as the command parameter so the handler knows which tag
                // to delete.
                menuAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("ID"));
                menuAction.Clicked += (sender, e) =>
               {
                   var mi = ((MenuItem)sender).CommandParameter.ToString();
                   if (string.IsNullOrWhiteSpace(mi)) return;

                   if (string.IsNullOrWhiteSpace(lab.Text)) return;


                   var Tag = _data.FirstOrDefault(t => t.ID == new Guid(mi));

                   try
                   {
                       // A tag not found in the collection is skipped without calling the service.
                       if (Tag == null) return;
                       Service.TagService.Delete(new Guid(mi));
                       Normal.Globe.customerTagList.Remove(lab.Text);

                       // Removing the tag from the observable collection notifies any list bound
                       // to it.
                       _data.Remove(Tag);

                   }
                   catch (Exception ex)
                   {
                       // If the delete fails, the tag stays in both lists, the user sees an alert,
                       // and the message goes to Normal.Globe.Login.
                       Application.Current.MainPage.DisplayAlert("出错啦", "删除标签失败" + Normal.Globe.MessageFormat(ex.Message), "确定");
                       Normal.Globe.Login(ex.Message);
                   }



               };
                ContextActions.Add(menuAction);
                View = layout;
            }

        }
    }
}
