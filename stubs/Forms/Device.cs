// 替身：Xamarin.Forms 的 Device。RuntimePlatform 由宿主设置。
namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        public static string RuntimePlatform { get; set; } = Android;
    }
}
