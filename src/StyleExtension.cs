/*
 * Adds a setter to a Style and returns that same Style, so several Set calls can be chained.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public static class StyleExtension
    {
        /// <summary>
        /// 给样式加一个设置，返回样式本身以便连写
        /// </summary>
        public static Style Set(this Style style, BindableProperty property, object value)
        {
            style.Setters.Add(new Setter { Property = property, Value = value });
            return style;
        }
    }
}
