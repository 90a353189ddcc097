/*
 * Copies a picked photo into bytes, shows them in the given Image, disposes the file and returns
 * the bytes.
 */
using System.IO;
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 拍照／相册取得的照片：显示到图片上，并返回照片的字节
    /// </summary>
    public class MediaPlugin
    {
        public byte[] TakePhoto(Plugin.Media.Abstractions.MediaFile file, Image image)
        {
            byte[] bytes;
            using (var stream = file.GetStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                bytes = memory.ToArray();
            }
            // The source reads from the copied bytes, not from the file, so the file can be
            // disposed next.
            image.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
            file.Dispose();
            return bytes;
        }
    }
}
