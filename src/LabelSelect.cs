/*
 * A page for choosing from a list of tags shared through Normal.Globe, which also lets the user
 * add a new tag. The constructor builds the scrolling list area and a hidden overlay (a dark mask
 * and a dialog) held in lyout. Tapping the add control shows the overlay, and confirming appends
 * to Normal.Globe.tag and may add the name to Normal.Globe.selecttag. OnAppearing sets each tag's
 * Has mark from selecttag and then adds an InfoSelect_LabelCheckedList built from Normal.Globe.tag
 * to stack. The constructor clears Normal.Globe.IsSleep, and OnAppearing fills the list only while
 * that flag is false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace CYRAFEN
{
    public class LabelSelect : ContentPage
    {
        #region ctrl
        /// <summary>
        /// Holds the tag check list; both the confirm handler and OnAppearing put an
        /// InfoSelect_LabelCheckedList into it.
        /// </summary>
        public StackLayout stack;
        /// <summary>
        /// The add-tag overlay; it is hidden at start, shown by the add controls, and hidden again
        /// by a mask tap or a successful confirm.
        /// </summary>
        public RelativeLayout lyout;
        public ObservableCollection<string> taglist = new ObservableCollection<string>();
        #endregion

        #region Init
        public LabelSelect()
        {

            #region Style
            this.BackgroundColor = Color.White;
            // Cleared here so the OnAppearing check lets the list be filled when the page first
            // shows.
            Normal.Globe.IsSleep = false;
            #endregion

            #region ctrl
            Label Insert = new Label
            {
                Text = "添加",
                FontSize = 0.46 * Normal.Globe.Rem,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold
            };
            var btnback = new Layout_BackBarButton();
            var InsertContainer = new StackLayout
            {
                Children = { Insert }
            };
            var returnkeyevent = new TapGestureRecognizer();
            // The back control pops this page off the navigation stack.
            returnkeyevent.Tapped += (sender, e) =>
            {
                Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this, "返回");
            };
            var inserttag = new TapGestureRecognizer();
            // Flashes the label to the background colour for 100 ms as tap feedback, then shows
            // the overlay.
            inserttag.Tapped += async (sender, e) =>
            {
                Insert.TextColor = Normal.StyleKit.BackgroundColor;
                await Task.Delay(100);
                Insert.TextColor = Color.White;

                lyout.IsVisible = true;
            };
            btnback.GestureRecognizers.Add(returnkeyevent);
            InsertContainer.GestureRecognizers.Add(inserttag);

            #region 主内容部分
            stack = new StackLayout();
            var FrameGeture = new ScrollView()
            {
                Content = stack,
                HeightRequest = Normal.Globe.ScreenHeight - 46,
                WidthRequest = Normal.Globe.ScreenWidth
            };
            #endregion

            #endregion

            #region 新增标签
            // A half-transparent black layer covering the screen behind the dialog; tapping it
            // hides the overlay without adding anything.
            var lymask = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                WidthRequest = Normal.Globe.ScreenWidth,
                HeightRequest = Normal.Globe.ScreenHeight,
                HorizontalOptions = LayoutOptions.Center
            };
            var TapMask = new TapGestureRecognizer();
            TapMask.Tapped += (sender, e) =>
            {
                lyout.IsVisible = false;
            };
            lymask.GestureRecognizers.Add(TapMask);
            var tagContainer = new StackLayout();
            var etTag_IOS = new Entry
            {
                Margin = new Thickness(10, 0, 10, 0)
            };
            var etTag_Android = new Api.Controls.BorderEntry
            {
                Margin = new Thickness(10, 0, 10, 0)
            };
            // Only the entry for the current platform is placed in the dialog, so on any other
            // platform no field is shown for typing.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    tagContainer.Children.Add(etTag_IOS);
                    break;
                case Device.Android:
                    tagContainer.Children.Add(etTag_Android);
                    break;
                default:
                    break;
            }
            var Btn_Ok = new Button
            {
                Text = "确 定",
                FontSize = 0.36 * Normal.Globe.Rem,
                TextColor = Normal.StyleKit.BarBackgroundColor,
                BackgroundColor = Color.Transparent,
                HeightRequest = 40
            };
            Btn_Ok.Clicked += (sender, e) =>
            {
                // Reads the text from whichever entry the switch above placed in the dialog.
                var text = Device.RuntimePlatform == Device.iOS ? etTag_IOS.Text : etTag_Android.Text;
                if (string.IsNullOrWhiteSpace(text))
                    return;
                // Names are limited to ten characters: an 11-character name shows the alert and
                // nothing is added.
                if (text.Length > 10)
                {
                    DisplayAlert("提示", "标签名称仅限十个字符", "确定");
                    return;
                }
                // The duplicate check compares only against names in selecttag, so it rejects a
                // name that is already selected.
                if (Normal.Globe.selecttag.ToList() != null)
                    if (Normal.Globe.selecttag.ToList().Count != 0)
                        if (Normal.Globe.selecttag.ToList().Where(t => t == text).Any())
                        {
                            DisplayAlert("提示", "已存在重名标签", "确定");
                            return;
                        }
                // The new tag goes at the end of the shared list, so Last() below refers to it.
                Normal.Globe.tag.Add(new CustomerTag.Tags { TagName = text });

                // At most five tags are auto-selected: with 4 selected, the new tag is checked and
                // the count becomes 5; with 5 selected, it is added unchecked and selecttag is
                // unchanged.
                if (Normal.Globe.selecttag.Count < 5)
                {
                    Normal.Globe.tag.Last().Has = (string)Normal.StyleKit.Icons.Checked;
                    Normal.Globe.selecttag.Add(text);
                }
                else
                {
                    Normal.Globe.tag.Last().Has = (string)Normal.StyleKit.Icons.UnChecked;
                }

                // Clearing first leaves a single list view, rebuilt from the updated tag
                // collection.
                stack.Children.Clear();
                stack.Children.Add(new InfoSelect_LabelCheckedList(Normal.Globe.tag));
                lyout.IsVisible = false;
            };
            var contenter = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = 200,
                Children = {
                        new Label{
                            Text = "新增商品标签",
                            FontSize = 0.4 * Normal.Globe.Rem,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0,10,0,0)
                        },
                        new Label{
                            Text = "十个字符以内",
                            FontSize = 0.28 * Normal.Globe.Rem,
                            FontFamily = Device.RuntimePlatform == Device.iOS ? Normal.StyleKit.FontFamily.Avenir_Book : "",
                            HorizontalOptions = LayoutOptions.Center
                        },
                        tagContainer,
                        new BoxView{
                            HeightRequest = 1,
                            BackgroundColor = Normal.StyleKit.BackgroundColor
                        },
                        Btn_Ok
                    },
            };
            var dialog = new Frame()
            {
                Content = contenter,
                OutlineColor = Color.Silver,
                HasShadow = false,
                CornerRadius = 8,
                Padding = 0,
                Margin = 0
            };

            lyout = new RelativeLayout
            {
                WidthRequest = Normal.Globe.ScreenWidth,
                IsVisible = false
            };
            // The mask is placed only by its x position, at the overlay's left edge.
            lyout.Children.Add(lymask,
                Constraint.RelativeToParent(parent =>
                {
                    return 0;

                }));
            // The dialog is placed at a quarter of the parent width and a fifth of its height,
            // e.g. a 400×800 parent puts it at (100, 160).
            lyout.Children.Add(dialog,
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width / 4;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Height / 5;
                }));
            #endregion

            #region 整体布局
            // On iOS the system bar is hidden and a custom bar holds the back and add controls. On
            // Android the page title and a toolbar item are used. Any other platform gets only the
            // empty layout.
            var ly = new StackLayout();
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                ly.Children.Add(new Layout_ComplexNavigationBar(btnback, "选择标签", InsertContainer));
                ly.Children.Add(FrameGeture);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.Title = "选择标签";
                var toollabel = new ToolbarItem() { Text = "添加" };
                this.ToolbarItems.Add(toollabel);
                // The Android toolbar item only shows the overlay, doing the same job as the iOS
                // add label.
                toollabel.Clicked += async (sender, e) =>
                {
                    lyout.IsVisible = true;
                };
                ly.Children.Add(FrameGeture);
            }
            #endregion

            // lyout is added after ly so that, when visible, the overlay is drawn above the page
            // content.
            var root = new RelativeLayout();
            root.Children.Add(ly,
                Constraint.RelativeToParent(parent =>
                {
                    return 0;

                }));
            root.Children.Add(lyout,
    Constraint.RelativeToParent(parent =>
    {
        return 0;

    }));
            var page = new StackLayout();
            page.Children.Add(root);
            Content = page;
        }
        #endregion

        /// <summary>
        /// Runs each time the page shows; it rebuilds the marks only while IsSleep is false and the
        /// shared tag list is non-empty.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!Normal.Globe.IsSleep)
                if (Normal.Globe.tag != null)
                    if (Normal.Globe.tag.Count != 0)
                    {
                        foreach (var i in Normal.Globe.tag)
                        {
                            // Each tag ends up Checked if its name appears in selecttag and
                            // UnChecked otherwise; with a null or empty selecttag every tag is
                            // unchecked.
                            if (Normal.Globe.selecttag != null && Normal.Globe.selecttag.Count != 0)
                            {
                                foreach (var n in Normal.Globe.selecttag)
                                {
                                    if (n == i.TagName)
                                    {
                                        i.Has = (string)Normal.StyleKit.Icons.Checked;
                                        break;
                                    }
                                    // Each non-matching name sets UnChecked, but a later match
                                    // overwrites it and breaks out of the loop, so the final mark
                                    // shows whether any selected name matched.
                                    i.Has = (string)Normal.StyleKit.Icons.UnChecked;
                                }
                            }
                            else
                                i.Has = (string)Normal.StyleKit.Icons.UnChecked;
                        }

                        // The list view is built from the tags after their Has marks have been set
                        // above.
                        stack.Children.Add(new InfoSelect_LabelCheckedList(Normal.Globe.tag));
                    }
        }
    }
}
