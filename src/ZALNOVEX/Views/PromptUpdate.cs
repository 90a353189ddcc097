/*
 * Shows an update prompt as a popup: a rounded card made of a coloured bar over a background
 * image, with the version texts and a confirm button drawn on top of it. The card and the text
 * stack are both placed at the left edge of a RelativeLayout, so they overlap, and the text stack,
 * added later, lies above the card. The confirm button runs GoToUpdate; tapping outside the card
 * closes the popup.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using CYRAFEN.Normal;


namespace ZALNOVEX.Views
{
    public class PromptUpdate:PopupPage
    {
        Image img_bg;
        Frame propFrm;
        Button btntop;
     
        Label newVersionlab, updatelab,checklab ;
        Button updatebtn;
        public PromptUpdate()
        {
            this.CloseWhenBackgroundIsClicked = true;
            Label title = new Label(); title.Text = "新版本";title.FontSize = 0.5 * Globe.Rem;
            // The -15 top margin pulls the image up over the lower part of the coloured button
            // above it.
            img_bg = new Image { Source = StyleKit.Images.prop_bg, Margin = new Thickness(0, -15, 0, 0) };
            btntop = new Button() { BackgroundColor = StyleKit.BarBackgroundColor,CornerRadius=10};
            StackLayout stacksty = new StackLayout(){Children ={ btntop,img_bg } };
            StackLayout stack = stacksty;
            // Side margins of one eighth of the screen each leave the card three quarters of the
            // screen wide, the same width as the text stack.
            propFrm = new Frame() { HeightRequest = 300, Content = stack, HasShadow = false, Padding = 0, Margin = new Thickness(Globe.ScreenWidth / 8, 0, Globe.ScreenWidth / 8,0), CornerRadius = 10 };
            newVersionlab = new Label
            {
                Text = "新版本",
                FontSize = 0.5 * Globe.Rem,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center
            };
            updatelab = new Label
            {
                Text = "更新",
                FontSize = 0.4 * Globe.Rem,
                TextColor = Color.White,
                FontFamily =Device.RuntimePlatform== Device.iOS? Globe.FontFamily_IOS:"",
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            // The version in this text is fixed here and not read from any value.
            checklab = new Label
            {
                Text = "检测到新版本1.11",
                FontSize = 0.4 * Globe.Rem,
                TextColor = Color.White,
                FontFamily =Device.RuntimePlatform == Device.iOS? Globe.FontFamily_IOS:"",
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 30, 0, 0)
            };
            // The 80-unit top margin leaves space below the labels, and the 80-unit side padding
            // of the stack that wraps the button narrows it.
            updatebtn = new Button()
            {
                Text = "确定更新",
                FontSize = 0.4 * Globe.Rem,
                TextColor = Color.White,
                BackgroundColor = StyleKit.BarBackgroundColor,
                Margin = new Thickness(0, 80, 0, 0),
                CornerRadius = 20
            };
            updatebtn.Clicked += GoToUpdate;
            StackLayout document = new StackLayout()
            {TranslationX = 0, TranslationY = 0,Margin = new Thickness(Globe.ScreenWidth / 8, 0, Globe.ScreenWidth / 8,0), Padding = new Thickness(0, 30, 0, 0), WidthRequest = Globe.ScreenWidth / 4 * 3
                , Children =
                {
                    newVersionlab,updatelab,checklab,
                    new StackLayout { Padding=new Thickness(80,0,80,0),Margin=new Thickness(0,10,0,10),
                         Children =
                            {
                                updatebtn
                            }
                    }
               }
            };
            RelativeLayout relative = new RelativeLayout();
            
           
            
            // Only an X constraint is given, so both children sit at the layout's origin and
            // overlap.
            relative.Children.Add(propFrm,
                                    Constraint.RelativeToParent((parent) =>
                                    {
                                        
                                        // Sets the page height as a side effect each time the
                                        // layout evaluates this constraint.
                                        this.HeightRequest = Globe.ScreenHeight;
                                        return 0;
                                    }));
            relative.Children.Add(document,
                                    Constraint.RelativeToParent((parent) =>
                                    {
                                        return 0;
                                    }));
            // Centres the overlapping card and text vertically on the page.
            StackLayout bot = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand };
            bot.Children.Add(relative);
            Content = bot;
            
        }
        /// <summary>
        /// Opens a fixed store link only on iOS; on other platforms the button does nothing, and
        /// the popup stays open in either case.
        /// </summary>
        void GoToUpdate(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.OpenUri(new Uri("https://itunes.apple.com/cn/app/忆库宝-库存管理专家/id985056782?mt=8"));
            }

        }
    }
}
