/*
 * Tag management page that lists tags from TagService ten at a time, with a search bar, a
 * load-more button and, per tag, an action sheet to delete or view it. Showing the page, pressing
 * search or clearing the search text all reset the page counter, clear mainLayout and call
 * GetTag(0). Load-more increments the counter and appends the next page. GetTag reads the search
 * text itself, wraps each result in a Frame-backed View_TagManage, and decides whether the
 * load-more button and the "nothing" image are visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;
using CYRAFEN.Trans;
using static CYRAFEN.Normal.Globe;

namespace CYRAFEN
{
    public class TagManage : ContentPage
    {
        /// <summary>
        /// Static container for the tag rows. GetTag only appends to it, and every reset clears it
        /// first.
        /// </summary>
        public static StackLayout mainLayout;
        Button btnLoadMore;
        public SearchBar searchbar;
        /// <summary>
        /// Zero-based page index passed to TagService.Search. It is reset to 0 whenever the list is
        /// rebuilt from the top.
        /// </summary>
        int count = 0;
        ActivityIndicator _activityIndicator;
        /// <summary>
        /// These labels are both shown in the action sheet and compared with its returned string to
        /// choose the action.
        /// </summary>
        private string DELETE = "删除";
        private string VIEW = "查看";
        public static ObservableCollection<TagService_TagModel> data;
        public Image img;
        /// <summary>
        /// Counts TextChanged events so that the first one can be ignored.
        /// </summary>
        public int index;
        public TagManage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Normal.StyleKit.BackgroundColor;


            searchbar = new SearchBar()
            {
                Placeholder = "标签名称",
                HeightRequest = 42,
            };
            searchbar.SearchButtonPressed += SearchTags;
            searchbar.TextChanged += TextChangedSearch;
            var img_AddUser = new Image()
            {
                Source = Normal.StyleKit.Icons.NavigationBar_Add,
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.End,
            };

            var BackButton = new Layout_BackBarButton();
            var AddButton = new StackLayout()
            {
                Children =
                {
                    img_AddUser
                }
            };
            img = new Trans.Trans_Layout.Layout_NothingImage();
            btnLoadMore = new Trans.Trans_Layout.Layout_LoadMoreButton();
            btnLoadMore.Clicked += LoadMoreCustomer;
            _activityIndicator = new Trans.Trans_Layout.Layout_ActivityIndicator();
            mainLayout = new StackLayout();
            var realmainLayout = new ScrollView()
            {
                Padding = 0,
                Margin = 0,
                Content = new StackLayout()
                {
                    Children =
                    {
                        mainLayout,
                        btnLoadMore
                    }
                }
            };


            // Single-column grid with the navigation bar in row 0 and the search bar in row 1.
            var _grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto }
              },
            };
            _grid.Children.Add(new Layout_ComplexNavigationBar(BackButton, "标签管理", AddButton), 0, 0);
            _grid.Children.Add(searchbar, 0, 1);

            var mainLayout1 = new StackLayout()
            {
                Padding = 0,
                Margin = 0,
                Children =
                    {
                        _grid,
                        _activityIndicator,
                        img,
                        realmainLayout
                    }
            };

            TapGestureRecognizer backtap = new TapGestureRecognizer();
            TapGestureRecognizer addtap = new TapGestureRecognizer();
            backtap.Tapped += (object sender, EventArgs e) =>
            {
                Navigation.PopAsync();
            };
            addtap.Tapped += (object sender, EventArgs e) =>
            {
                    // The add button opens TagDetails with a fresh, empty tag model.
                    Navigation.PushAsync(new TagDetails(new TagService_TagModel()));

            };
            BackButton.GestureRecognizers.Add(backtap);
            AddButton.GestureRecognizers.Add(addtap);
            var layout = new StackLayout()
            {
                Children =
                {
                    mainLayout1
                }
            };
            this.Content = layout;
        }
        /// <summary>
        /// Rebuilds the list from page 0 every time the page appears, so it reflects current
        /// service data, for example after returning from TagDetails.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            count = 0;
            mainLayout.Children.Clear();
            GetTag(0);
            _activityIndicator.IsVisible = false;
        }

        /// <summary>
        /// Appends the next page without clearing rows that are already shown.
        /// </summary>
        public void LoadMoreCustomer(object sender, EventArgs e)
        {
            count++;
            GetTag(count);
        }

        private void TextChangedSearch(object sender, TextChangedEventArgs e)
        {
            index++;
            // The first text change is skipped. After that, only text that becomes empty or
            // whitespace reloads the unfiltered first page; any other typing waits for the search
            // button.
            if (index == 1)
                return;
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                mainLayout.Children.Clear();
                _activityIndicator.IsVisible = true;
                count = 0;
                GetTag(0);
                _activityIndicator.IsVisible = false;

            }
        }
        private void SearchTags(object sender, EventArgs e)
        {
            mainLayout.Children.Clear();
            _activityIndicator.IsVisible = true;
            count = 0;
            GetTag(0);
            _activityIndicator.IsVisible = false;
        }
        public void GetTag(int Count)
        {
            try
            {
                var text = searchbar.Text;
                // A null or whitespace query is sent as an empty string.
                if (string.IsNullOrWhiteSpace(text))
                {
                    text = "";
                }
                // Requests up to 10 tags for page Count that match the current search text.
                var datanew = TagService.Search(text, 0, 10, Count);
                if (datanew != null && datanew.Count != 0)
                {
                    img.IsVisible = false;
                    foreach (var item in datanew)
                    {
                        var frm = new Frame()
                        {
                            Padding = new Thickness(0),
                            HasShadow = false,
                        };
                        var view = new View_TagManage(item, frm);
                        var menuTap = new TapGestureRecognizer();
                        // Tap feedback nudges the margin of the static View_TagManage.layout and
                        // shows the frame shadow for 100 ms, then restores both before opening the
                        // action sheet.
                        menuTap.Tapped += async (object sender, EventArgs e) =>
                        {
                            View_TagManage.layout.Margin = new Thickness(0.4,0,0,0);
                            frm.HasShadow = true;
                            await Task.Delay(100);
                            frm.HasShadow = false;
                            View_TagManage.layout.Margin = new Thickness(0);
                            var result = await DisplayActionSheet(null, "取消", DELETE, VIEW);
                            if (result == DELETE)
                            {
                                // The row is removed only when DeleteTag reports success, so a
                                // failed delete leaves it in the list.
                                if (DeleteTag(item.ID))
                                    mainLayout.Children.Remove(view);
                            }
                            else if (result == VIEW)
                            {
                                await Navigation.PushAsync(new TagDetails(item));
                            }
                        };

                        frm.GestureRecognizers.Add(menuTap);


                        mainLayout.Children.Add(view);
                    }
                    // A full page of 10 means more tags may exist. For example, with 23 tags,
                    // pages 0 and 1 return 10 each and keep the button visible, and page 2 returns
                    // 3 and hides it.
                    if (datanew.Count == 10)
                    {
                        btnLoadMore.IsVisible = true;
                    }
                    else if (datanew.Count < 10)
                    {
                        btnLoadMore.IsVisible = false;
                    };

                }
                else
                {
                    // An empty page hides load-more. The placeholder image appears only when no
                    // rows are shown, so earlier pages stay visible.
                    btnLoadMore.IsVisible = false;
                    if (mainLayout.Children.Count == 0 || mainLayout.Children == null)
                    {
                        img.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the user sees an alert, the message is passed to Globe.Login, and the
                // rows already shown are left unchanged.
                DisplayAlert("出错啦", "获取标签失败" + ex.Message, "确定");
                Globe.Login(ex.Message);
            }
        }

        /// <summary>
        /// Returns true after TagService.Delete completes, or false after alerting and logging the
        /// exception.
        /// </summary>
        public bool DeleteTag(Guid TagID)
        {
            try
            {
                TagService.Delete(TagID);
                return true;
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", "删除标签失败" + ex.Message, "确定");
                Globe.Login(ex.Message);
                return false;
            }
        }

    }
}
