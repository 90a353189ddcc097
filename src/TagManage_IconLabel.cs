/*
 * Builds a small horizontal chip on the card footer background: an icon sized 0.28 Rem square next
 * to bold, light-coloured text of the same font size.
 */
using System;

using Xamarin.Forms;

namespace CYRAFEN
{
    public class TagManage_IconLabel : ContentView
    {
        public static Service.TagService_TagModel _data;
        /// <summary>
        /// This field is static and shared by all instances. Each constructor replaces it, so it
        /// points at the label of the most recently built chip.
        /// </summary>
        public static Label label;

        public TagManage_IconLabel(FileImageSource file, String Name)
        {
            BackgroundColor = Normal.StyleKit.CardFooterBackgroundColor;

            label = new Label
            {
                Text = Name,
                FontSize = 0.28 * Normal.Globe.Rem,
                FontAttributes = FontAttributes.Bold,
                TextColor = Normal.StyleKit.LightTextColor,
            };

            var StackLayout_Iconlabel = new StackLayout
            {
                Padding = 5,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = {         
                        new Image
                        {
                            // The icon's height and width equal the text's font size, so the icon
                            // and the label look the same size.
                            Source = file,
                            HeightRequest = 0.28 * Normal.Globe.Rem,
                            WidthRequest = 0.28 * Normal.Globe.Rem,
                        },
                        label
                    }
            };

            Content = StackLayout_Iconlabel;
        }
    }
}
