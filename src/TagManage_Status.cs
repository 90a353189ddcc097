/*
 * Fills all the space it is given with a plain box in the StyleKit completed-status colour, and
 * has no text or state of its own.
 */
using Xamarin.Forms;

namespace CYRAFEN
{
    public class TagManage_Status : ContentView
    {
        public TagManage_Status()
        {
            var CompletedStatus = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Normal.StyleKit.Status.CompletedColor,
            };

            Content = CompletedStatus;
        }

    }
}
