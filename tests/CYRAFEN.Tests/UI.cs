/*
 * Drives Xamarin.Forms pages without a device. Elements are found by walking PhoneHost's element
 * tree, text is set directly, and buttons and tap gestures are fired in code. Navigation calls are
 * not awaited, so callers follow them with WaitPage or WaitFor, which poll until the expected page
 * is on top. Alerts and action-sheet answers go through the shared Page.Alerts and Page.Answers
 * collections. Answer must be queued before the tap that raises the dialog, and LastAlert reads
 * the newest alert.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CYRAFEN.Host;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    /// <summary>
    /// 像用户那样操作页面：找元素、输入、点击、读提示框
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// 像宿主那样启动 App，并在登录页登录一个新账号
        /// </summary>
        public static App LogIn(out string phone)
        {
            phone = TestServer.RegisterAndLogin("pw");
            var app = Start();
            var login = (Login)PhoneHost.Shown(app);
            // Only entries whose runtime type is BorderEntry count. The first is the phone field
            // and the second the password field.
            var entries = All<Entry>(login).Where(e => e.GetType().Name == "BorderEntry").ToList();
            entries[0].Text = phone;
            entries[1].Text = "pw";
            Click(login, "登  录");
            // A Main root page shows that the login went through.
            Assert.IsType<Main>(((NavigationPage)app.MainPage).RootPage);
            return app;
        }

        /// <summary>
        /// 新装的手机上像宿主那样启动 App
        /// </summary>
        public static App Start()
        {
            // Stored properties from a previous app are cleared, so the new app does not pick up
            // an earlier login.
            Application.Current?.Properties.Clear();
            return PhoneHost.Start(TestServer.Server.Url);
        }

        /// <summary>
        /// 像调用者那样打开页面
        /// </summary>
        public static T Open<T>(App app, T page) where T : Page
        {
            ((NavigationPage)app.MainPage).Navigation.PushAsync(page);
            return page;
        }

        public static void Back(App app)
        {
            ((NavigationPage)app.MainPage).Navigation.PopAsync();
        }

        /// <summary>
        /// Android 导航栏右边的按钮
        /// </summary>
        public static void Toolbar(Page page, int index = 0)
        {
            page.ToolbarItems[index].Activate();
        }

        /// <summary>
        /// 点导航条右边的按钮（iOS 式的页面）
        /// </summary>
        public static void NavRight(Page page)
        {
            // The right-hand button is taken to be the third child of the navigation bar.
            Tap(Find<Layout_ComplexNavigationBar>(page).Children[2]);
        }

        public static void Pick(Picker picker, string item)
        {
            // IndexOf gives -1 for a missing item, and the assertion then fails right away instead
            // of leaving the picker unselected.
            picker.SelectedIndex = picker.Items.IndexOf(item);
            Assert.NotEqual(-1, picker.SelectedIndex);
        }

        public static IEnumerable<T> All<T>(Element root) => PhoneHost.Tree(root).OfType<T>();

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            // When nothing matches, the exception lists every text on the page, showing where the
            // test stood.
            return All<T>(root).FirstOrDefault(e => match == null || match(e))
                ?? throw new Exception("找不到 " + typeof(T).Name + "：" + string.Join(" | ", PhoneHost.Texts(root)));
        }

        public static List<string> Texts(Element root) => PhoneHost.Texts(root).ToList();

        public static string Text(Element root) => string.Join(" | ", PhoneHost.Texts(root));

        public static void Click(Element root, string text)
        {
            // Only visible buttons are matched, so a hidden button with the same text is skipped.
            Find<Button>(root, b => b.Text == text && b.IsVisible).SendClicked();
        }

        /// <summary>
        /// 点文字：由文字所在的元素往上找到有点击手势的元素
        /// </summary>
        public static void Tap(Element root, string text)
        {
            // When Text is null, a label's formatted text is compared by its string form.
            var label = Find<Label>(root, l => (l.Text ?? l.FormattedText?.ToString()) == text);
            Tap(label);
        }

        public static void Tap(Element element)
        {
            // Walks up from the element to the nearest View that has a tap gesture, so tapping a
            // label inside a list cell fires the cell's handler.
            for (var e = element; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    v.SendTapped();
                    return;
                }
            throw new Exception("没有可点的元素");
        }

        /// <summary>
        /// 等到条件成立（页面的处理方法里有 await Task.Delay）
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what = "")
        {
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms and gives up after 10 seconds, naming what it waited for.
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(10))
                    throw new TimeoutException("等不到：" + what);
                Thread.Sleep(20);
            }
        }

        public static Page Top(App app) => PhoneHost.Shown(app);

        /// <summary>
        /// 搜索 prefix 并翻到第二页，再搜索一次再翻页：第二次也接着第一页列出，共 pageSize + 1 条以 prefix 开头的
        /// </summary>
        public static void LoadMoreAfterANewSearch(Page page, SearchBar searchbar, string prefix, int pageSize = 10)
        {
            searchbar.Text = prefix;
            for (var i = 0; i < 2; i++)
            {
                // Example with pageSize 10 and 11 matches: each round searches afresh and then
                // loads more. The second round must restart at page one and show the 11 names
                // again, not an empty third page.
                searchbar.OnSearchButtonPressed();
                Click(page, "加载更多...");
            }
            // The prefix itself is excluded because the search bar's own text is collected too.
            Assert.Equal(pageSize + 1, Texts(page).Where(t => t.StartsWith(prefix) && t != prefix).Distinct().Count());
        }

        /// <summary>
        /// 等到新页面出现
        /// </summary>
        public static T WaitPage<T>(App app) where T : Page
        {
            // Page.IsChanging must also be false, so a page still in transition is not returned.
            // The timeout message names the current page and the last alert.
            WaitFor(() => Top(app) is T && !Page.IsChanging, typeof(T).Name + "，现在是 " + Top(app).GetType().Name + "：" + LastAlert());
            return (T)Top(app);
        }

        public static string LastAlert()
        {
            // Reads under a lock on the shared list, since page handlers may add alerts while the
            // test is polling.
            lock (Page.Alerts)
                return Page.Alerts.LastOrDefault()?.ToString();
        }

        public static int AlertCount()
        {
            lock (Page.Alerts)
                return Page.Alerts.Count;
        }

        /// <summary>
        /// 下一次提示框的回答
        /// </summary>
        public static void Answer(object answer)
        {
            lock (Page.Answers)
                Page.Answers.Enqueue(answer);
        }
    }
}
