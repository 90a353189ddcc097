// 应用的宿主：设置平台和屏幕，指向服务器，注册支付实现，创建并启动 App，打印显示的页面。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Api;
using CYRAFEN.Api.Controls;
using CYRAFEN.Normal;
using Xamarin.Forms;

namespace CYRAFEN.Host
{
    public static class PhoneHost
    {
        /// <summary>
        /// 像手机启动应用那样启动 App
        /// </summary>
        public static App Start(string url)
        {
            // These settings and registrations come before new App so that anything App reads
            // while being built or started already sees them.
            Device.RuntimePlatform = Device.Android;
            Globe.ScreenWidth = 360;
            Globe.ScreenHeight = 640;
            ApiClient.Instance.Url = url;
            DependencyService.Register<ALiPayService, AlipayStandIn>();
            DependencyService.Register<InAppPurchase, InAppPurchaseStandIn>();
            var app = new App();
            app.SendStart();
            return app;
        }

        /// <summary>
        /// 正在显示的页面
        /// </summary>
        public static Page Shown(Application app)
        {
            var page = app.MainPage;
            // A NavigationPage showing a TabbedPage that shows a ContentPage ends at that
            // ContentPage. A null MainPage matches no case and is returned as null.
            while (true)
            {
                if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabbed)
                    page = tabbed.CurrentPage;
                else
                    return page;
            }
        }

        /// <summary>
        /// 元素树中所有元素（深度优先）
        /// </summary>
        public static IEnumerable<Element> Tree(Element root)
        {
            // This also ends a branch where a ContentPage has no Content or a ViewCell has no
            // View, because that child arrives here as null.
            if (root == null)
                yield break;
            yield return root;
            IEnumerable<Element> children = Enumerable.Empty<Element>();
            // Only these kinds have children, and anything else is a leaf. TableView sections are
            // flattened into one cell sequence.
            if (root is ContentPage page)
                children = new[] { page.Content };
            else if (root is Layout layout)
                children = layout.LogicalChildren;
            else if (root is ViewCell cell)
                children = new[] { cell.View };
            else if (root is ListView list)
                children = list.Cells;
            else if (root is TableView table)
                children = table.Root.SelectMany(s => s);
            foreach (var child in Snapshot(children))
                foreach (var e in Tree(child))
                    yield return e;
        }

        /// <summary>
        /// 子元素的快照（页面的后台处理可能正在改动它们）
        /// </summary>
        static List<Element> Snapshot(IEnumerable<Element> children)
        {
            // ToList throws InvalidOperationException when the collection changes mid-copy, so the
            // loop retries until one full copy succeeds.
            while (true)
            {
                try
                {
                    return children.ToList();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// 页面上可见的文字
        /// </summary>
        public static IEnumerable<string> Texts(Element root)
        {
            foreach (var e in Tree(root))
            {
                // Cells and other non-visual elements are never filtered by visibility.
                if (e is VisualElement v && !v.IsVisible)
                    continue;
                string text = null;
                // An EntryCell joins label and text with no separator, so "Name" and "Ann" give
                // "NameAnn". A null part counts as empty.
                if (e is Label label)
                    text = label.Text ?? label.FormattedText?.ToString();
                else if (e is Button button)
                    text = button.Text;
                else if (e is InputView input)
                    text = string.IsNullOrEmpty(input.Text) ? input.Placeholder : input.Text;
                else if (e is EntryCell entryCell)
                    text = entryCell.Label + entryCell.Text;
                if (!string.IsNullOrWhiteSpace(text))
                    yield return text;
            }
        }

        public static void Main(string[] args)
        {
            var url = Environment.GetEnvironmentVariable("CYRAFEN_API_URL") ?? "http://127.0.0.1:5080/";
            var app = Start(url);
            var page = Shown(app);
            Console.WriteLine(page.GetType().FullName + "：" + page.Title);
            foreach (var text in Texts(page))
                Console.WriteLine("  " + text);
        }
    }
}
