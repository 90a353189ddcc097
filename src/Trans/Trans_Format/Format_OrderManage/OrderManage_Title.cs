/*
 * Builds the header row of an order card, with an order-number icon, the order number and the
 * customer name across the left two-thirds, and the creation date right-aligned in the last third.
 * The 10-unit top margin opens a gap above each card when headers are stacked in a list.
 */
using Xamarin.Forms;
using static CYRAFEN.Service.StockOutService;
using CYRAFEN.Normal;

namespace CYRAFEN.Trans.Trans_Format.Format_OrderManage
{
    public class OrderManage_Title : ContentView
    {
        public OrderManage_Title(StockOutService_StockOutListView data)
        {
            // The white background and top margin set each header apart from the grey content rows
            // below it.
            Content = new StackLayout
            {
                BackgroundColor=Color.White,
                Margin=new Thickness(0,10,0,0),
                Orientation=StackOrientation.Horizontal,
                Padding=new Thickness(5,5,5,5),
                Children=
                {
                    new StackLayout
                    {
                        // Two-thirds of the screen width for the number and customer, and
                        // one-third for the date. The customer text starts with a space so it does
                        // not touch the order number.
                        WidthRequest=Globe.ScreenWidth/3*2,
                        Orientation=StackOrientation.Horizontal,
                        Children=
                        {
                            new Image
                            {
                                // The icon comes from the shared StyleKit icons and has no
                                // explicit size, so it renders at its own size.
                                Source=StyleKit.Icons.OrderNo
                            },
                            new Label
                            {
                                Text=data.NO,
                                FontSize=.38*Globe.Rem,
                                VerticalOptions=LayoutOptions.Center,
                                FontFamily=Device.RuntimePlatform==Device.iOS?StyleKit.FontFamily.Avenir_Book:""
                            },
                            new Label
                            {
                                Text=" "+data.Customer,
                                FontSize=.36*Globe.Rem,
                                VerticalOptions=LayoutOptions.Center,
                                FontFamily=Device.RuntimePlatform==Device.iOS?StyleKit.FontFamily.Avenir_Book:""
                            }
                        }
                    },
                    new ContentView
                    {
                        WidthRequest=Globe.ScreenWidth/3,
                        VerticalOptions=LayoutOptions.Center,
                        Padding=new Thickness(0,0,5,0),
                        Content=new StackLayout{
                            Children=
                            {
                                new Label
                            {
                                // In .NET, "yyy" gives the year with at least three digits, so a
                                // four-digit year prints in full. Avenir Book is applied on iOS
                                // only, and the empty string leaves the default font elsewhere.
                                Text=data.CreateTime.ToString("yyy-MM-dd"),
                                FontSize=.38*Globe.Rem,
                                TextColor=Color.FromHex("B8860B"),
                                VerticalOptions=LayoutOptions.Center,
                                FontFamily=Device.RuntimePlatform==Device.iOS?StyleKit.FontFamily.Avenir_Book:"",
                                HorizontalOptions=LayoutOptions.End
                            }
                            }
                        }
                    }
                   
                }
            };
        }
    }
}
