// 替身：Xamarin.Forms 的页面、导航与应用。INavigation 保存真实的页面栈；
// DisplayAlert/DisplayActionSheet 记下显示的内容，并从调用者可填的队列取回答（默认：第一个按钮／取消）。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// 一次提示框：标题、消息和按钮
    /// </summary>
    public class Alert
    {
        public Page Page { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string[] Buttons { get; set; }

        public override string ToString() => Title + "：" + Message;
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        void RemovePage(Page page);
    }

    public class Page : VisualElement
    {
        /// <summary>
        /// 所有页面显示过的提示框
        /// </summary>
        public static readonly List<Alert> Alerts = new List<Alert>();

        /// <summary>
        /// 提示框的回答：DisplayAlert 取 bool，DisplayActionSheet 取 string
        /// </summary>
        public static readonly Queue<object> Answers = new Queue<object>();

        internal INavigation OwnNavigation;

        static int _changing;

        /// <summary>
        /// 正在换页（压入、弹出及其 OnAppearing 的同步部分）
        /// </summary>
        public static bool IsChanging => Volatile.Read(ref _changing) > 0;

        internal static void Change(Action action)
        {
            Interlocked.Increment(ref _changing);
            try
            {
                action();
            }
            finally
            {
                Interlocked.Decrement(ref _changing);
            }
        }

        public string Title { get; set; }
        public FileImageSource Icon { get; set; }
        public Thickness Padding { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();

        public override INavigation Navigation => OwnNavigation ?? base.Navigation ?? (OwnNavigation = new NavigationProxy(null));

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        internal void SendAppearing()
        {
            OnAppearing();
        }

        internal void SendDisappearing()
        {
            OnDisappearing();
        }

        static object Answer(object byDefault)
        {
            lock (Answers)
                return Answers.Count > 0 ? Answers.Dequeue() : byDefault;
        }

        void Record(string title, string message, params string[] buttons)
        {
            lock (Alerts)
                Alerts.Add(new Alert { Page = this, Title = title, Message = message, Buttons = buttons.Where(b => b != null).ToArray() });
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Record(title, message, cancel);
            // Completes at once after taking one queued answer, if there is one; Xamarin.Forms
            // completes this task only when the user closes the dialog.
            Answer(null);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Record(title, message, accept, cancel);
            // Returns the queued answer, or true, at once; Xamarin.Forms shows a dialog and
            // completes the task when the user picks a button.
            return Task.FromResult((bool)Answer(true));
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            Record(title, null, new[] { cancel, destruction }.Concat(buttons).ToArray());
            // Returns the queued answer, or the cancel text, at once; Xamarin.Forms waits for the
            // user's choice.
            return Task.FromResult((string)Answer(cancel));
        }
    }

    public class ContentPage : Page
    {
        View _content;

        public View Content
        {
            get { return _content; }
            set { _content = value; if (value != null) value.Parent = this; }
        }

        protected override IEnumerable<BindableObject> BindingChildren => new[] { _content };
    }

    /// <summary>
    /// 页面栈：压入的页面出现，被盖住或弹出的页面消失
    /// </summary>
    public class NavigationProxy : INavigation
    {
        readonly List<Page> _stack = new List<Page>();

        public NavigationProxy(Page root)
        {
            if (root != null)
                Add(root);
        }

        public IReadOnlyList<Page> NavigationStack => _stack.ToList();

        Page Top => _stack.LastOrDefault();

        void Add(Page page)
        {
            page.OwnNavigation = this;
            _stack.Add(page);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated flag is ignored: the old page disappears and the new one appears
        /// synchronously, and the returned task is already complete. Xamarin.Forms animates the
        /// push and completes the task when the transition ends.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            Page.Change(() =>
            {
                var top = Top;
                Add(page);
                top?.SendDisappearing();
                page.SendAppearing();
            });
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count < 2)
                return Task.FromResult<Page>(null);
            var page = _stack.Last();
            Page.Change(() =>
            {
                _stack.Remove(page);
                page.SendDisappearing();
                _stack.Last().SendAppearing();
            });
            return Task.FromResult(page);
        }

        public Task PopToRootAsync()
        {
            while (_stack.Count > 1)
                PopAsync();
            return Task.CompletedTask;
        }

        public void RemovePage(Page page)
        {
            _stack.Remove(page);
        }
    }

    public class NavigationPage : Page
    {
        public NavigationPage(Page root)
        {
            OwnNavigation = new NavigationProxy(root);
        }

        public Color BarBackgroundColor { get; set; } = Color.Default;

        public Page RootPage => Navigation.NavigationStack.First();
        public Page CurrentPage => Navigation.NavigationStack.Last();

        /// <summary>
        /// 导航条是否显示：不绘制，所以不记
        /// </summary>
        public static void SetHasNavigationBar(BindableObject page, bool value)
        {
        }

        public static void SetBackButtonTitle(BindableObject page, string title)
        {
        }

        protected override void OnAppearing()
        {
            CurrentPage.SendAppearing();
        }

        protected override void OnDisappearing()
        {
            CurrentPage.SendDisappearing();
        }
    }

    public class TabbedPage : Page
    {
        Page _currentPage;

        public TabbedPage()
        {
            Children = new ElementCollection<Page>(this);
        }

        public IList<Page> Children { get; }

        public Page CurrentPage
        {
            get { return _currentPage ?? Children.FirstOrDefault(); }
            set
            {
                var old = CurrentPage;
                _currentPage = value;
                if (old == value)
                    return;
                old?.SendDisappearing();
                value?.SendAppearing();
            }
        }

        protected override void OnAppearing()
        {
            CurrentPage?.SendAppearing();
        }

        protected override void OnDisappearing()
        {
            CurrentPage?.SendDisappearing();
        }
    }

    public class Application : Element
    {
        Page _mainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        /// <summary>
        /// A static in-memory dictionary that every Application instance shares; Xamarin.Forms
        /// keeps properties per app and can save them to the device.
        /// </summary>
        static readonly IDictionary<string, object> Saved = new Dictionary<string, object>();

        /// <summary>
        /// 保存在手机上的设置：应用再次启动时还在
        /// </summary>
        public IDictionary<string, object> Properties => Saved;

        public Page MainPage
        {
            get { return _mainPage; }
            set
            {
                Page.Change(() =>
                {
                    var old = _mainPage;
                    _mainPage = value;
                    old?.SendDisappearing();
                    value?.SendAppearing();
                });
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        /// <summary>
        /// 宿主（手机平台）启动应用
        /// </summary>
        public void SendStart() => OnStart();
    }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        /// <summary>
        /// 由宿主设置
        /// </summary>
        public static string RuntimePlatform { get; set; } = Android;

        public static TargetPlatform OS => RuntimePlatform == iOS ? TargetPlatform.iOS : RuntimePlatform == Android ? TargetPlatform.Android : TargetPlatform.Other;

        public static class Styles
        {
            public static readonly Style TitleStyle = new Style(typeof(Label));
        }

        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
        {
            var action = RuntimePlatform == Device.iOS ? iOS : RuntimePlatform == Device.Android ? Android : WinPhone;
            (action ?? Default)?.Invoke();
        }

        public static T OnPlatform<T>(T iOS, T Android, T WinPhone)
        {
            return RuntimePlatform == Device.iOS ? iOS : RuntimePlatform == Device.Android ? Android : WinPhone;
        }

        /// <summary>
        /// Runs the action at once on the calling thread; Xamarin.Forms queues it to the UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => funcTask();

        /// <summary>
        /// 打开过的网址
        /// </summary>
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        public static void OpenUri(Uri uri) => OpenedUris.Add(uri);

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            System.Threading.Timer timer = null;
            // The callback runs on a thread-pool thread, while Xamarin.Forms calls it on the UI
            // thread.
            timer = new System.Threading.Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }
    }

    public static class DependencyService
    {
        static readonly List<Type> Types = new List<Type>();
        static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class => Register<T, T>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (Types)
                Types.Insert(0, typeof(TImpl));
        }

        public static T Get<T>() where T : class
        {
            lock (Types)
            {
                var type = Types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (type == null)
                    return null;
                object instance;
                if (!Instances.TryGetValue(type, out instance))
                    Instances[type] = instance = Activator.CreateInstance(type);
                return (T)instance;
            }
        }
    }
}
