// 替身：界面插件 Rg.Plugins.Popup、ZXing.Net.Mobile.Forms、Xam.Plugin.Media、IconEntry.FormsPlugin、Xfx.Controls，
// 以及 Xamarin.Essentials 的安全存储。扫码和相机、相册、安全存储是设备：扫码页在宿主交给它文字时触发 OnScanResult；相册和相机返回宿主交给它的文件。
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    /// <summary>
    /// 弹出层的栈
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToArray(); }
        }

        /// <summary>
        /// Animate is ignored and nothing is shown: the page is only added to the list and sent its
        /// appearing event, while the real plugin displays it.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
                _stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            bool removed;
            lock (_stack)
                removed = _stack.Remove(page);
            if (removed)
                page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);
        public static Task RemovePopupPageAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(ZXing.Result result);

        public bool IsScanning { get; set; } = true;

        public event ScanResultDelegate OnScanResult;

        /// <summary>
        /// 宿主（摄像头）扫到了一段文字
        /// </summary>
        public void Scan(string text)
        {
            // The result always reports QR_CODE as its format, with no raw bytes or points, while
            // the real scanner reports what it decoded.
            if (IsScanning)
                OnScanResult?.Invoke(new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool AllowCropping { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class PickMediaOptions
    {
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    /// <summary>
    /// 相机和相册：返回宿主交给它的照片文件，没有则为 null（用户取消）
    /// </summary>
    public class CrossMedia : IMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public Queue<string> Photos { get; } = new Queue<string>();

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// The options are ignored and no camera opens: this returns the next queued file, or null
        /// when the queue is empty, while the real plugin opens the camera and saves the photo as
        /// the options say.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => PickPhotoAsync();

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            lock (Photos)
                return Task.FromResult(Photos.Count > 0 ? new MediaFile(Photos.Dequeue()) : null);
        }
    }
}

namespace IconEntry.FormsPlugin.Abstractions
{
    public class IconEntry : Entry
    {
        public string Icon { get; set; }
    }
}

namespace Xfx
{
    public class XfxComboBox : Entry
    {
    }
}

namespace Xamarin.Essentials
{
    /// <summary>
    /// 手机的安全存储（Android Keystore、iOS Keychain）：设备，这里只在内存里保存，应用再次启动时还在
    /// </summary>
    public static class SecureStorage
    {
        static readonly Dictionary<string, string> Saved = new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            string value;
            lock (Saved)
                return Task.FromResult(Saved.TryGetValue(key, out value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Saved)
                Saved[key] = value;
            return Task.CompletedTask;
        }
    }
}
