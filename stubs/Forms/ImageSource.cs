// 替身：Xamarin.Forms 的图片来源，只记下文件名、网址或流。
namespace Xamarin.Forms
{
    public class ImageSource
    {
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }
}
