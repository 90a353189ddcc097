using Xamarin.Forms;

namespace CYRAFEN.Api.Controls
{
    /// <summary>
    /// 无边框输入框（边框由各平台的渲染器去掉）
    /// </summary>
    public class StyleNoneEntry : Entry
    {
    }

    /// <summary>
    /// 无边框选择框
    /// </summary>
    public class StyleNonePicker : Picker
    {
    }

    /// <summary>
    /// 带边框的输入框（Android）
    /// </summary>
    public class BorderEntry : Entry
    {
    }

    /// <summary>
    /// 圆形图片（头像）
    /// </summary>
    public class ImageCircle : Image
    {
        /// <summary>
        /// The default thickness of 0 means no border is drawn unless one is set.
        /// </summary>
        public Color BorderColor { get; set; } = Color.Default;
        public int BorderThickness { get; set; }
    }
}
