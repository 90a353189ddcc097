/*
 * Page whose only content is a Layout_NothingImage inside a vertical stack; nothing else is added
 * to it.
 */
using Xamarin.Forms;
using CYRAFEN.Trans.Trans_Layout;

namespace CYRAFEN.Trans.Trans_Views
{
    public class View_InvokeDemo : ContentPage
    {
        public View_InvokeDemo()
        {
            Layout_NothingImage img = new Layout_NothingImage();
            StackLayout stack = new StackLayout {
                Children = {
                img,
                }
            };
            Content = stack;
        }
    }
}
