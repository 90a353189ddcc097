/*
 * Draws a compact 20-high horizontal row of two icon-and-label pairs with fixed place text, used
 * beneath the order labels in Details_OrderManage. Two local styles give the pairs identical
 * sizing and colour, and a transparent spacer separates the pairs.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class Region_OrderManage :ContentView

    {
        public  Region_OrderManage()
        {
            // The style gives both labels font size 8, medium grey and vertical centring.
            // Assigning it through Style applies these setters, while any property set directly on
            // a label would override the matching setter.
            Style labelStyle = new Style(typeof(Label))
            {
                Setters =
                    {
                        new Setter
                        {
                            Property=Label.FontSizeProperty,
                            Value=8
                        },
                        new Setter
                        {
                            Property =Label.TextColorProperty,
                            Value=StyleKit.MediumGrey
                        },
                        new Setter
                        {
                            Property=Label.VerticalOptionsProperty,
                            Value=LayoutOptions.Center
                        },
                    },
            };

            // Both icons take 10 by 10 and vertical centring from this style, which keeps them
            // aligned with the 8-point text in the 20-high row.
            Style imageStyle = new Style(typeof(Image))
            {
                Setters =
                    {
                        new Setter
                        {
                            Property=Image.HeightRequestProperty,
                            Value=10,
                        },
                        new Setter
                        {
                            Property=Image.WidthRequestProperty,
                            Value=10
                        },
                        new Setter
                        {
                            Property=Image.VerticalOptionsProperty,
                            Value=LayoutOptions.Center
                        },
                    },
            };


            // The row holds, in order: calendar icon, first label, a 20-wide transparent BoxView
            // acting as a gap, clock icon, second label. Padding 0 lets the row's height equal its
            // 20-unit request.
            var layout = new StackLayout
            {
                HeightRequest = 20,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        new Image
                        {
                            // Only Style sizes the icon here. The source is set per image because
                            // the two pairs use different icons.
                            Style=imageStyle,
                             Source=CYRAFEN.Normal.StyleKit.Icons.SmallCalendar

                        },
                        new Label
                        {
                           Text="无锡",
                           Style=labelStyle
                        },
                        new BoxView
                        {
                            Color=Color.Transparent,
                            WidthRequest=20,
                        },
                        new Image
                        {
                            Style=imageStyle,
                             Source=CYRAFEN.Normal.StyleKit.Icons.SmallClock

                        },
                        new Label
                        {
                           Text="上海",
                           Style=labelStyle
                        }

                    }
            };
             Content = layout;



        }

    }
}
