/*
 * Builds a feedback page where the user types an opinion and fills in name, phone and email, then
 * submits them as a ServiceRequest. The constructor puts the same cells into a five-row grid on
 * iOS and Android, but the navigation differs: iOS hides the system bar and draws its own with a
 * back button, and Android keeps the system bar. The bottom button runs OnReturnCommint, which
 * checks every field before sending and pops the page only if the insert call returns without
 * throwing.
 */
using System;
using Xamarin.Forms;
using TorvaRen;
using CYRAFEN;
using ZALNOVEX.Service;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Normal;

namespace ZALNOVEX.Views
{
    public class CustomerFeeBack : ContentPage
    {
        Layout_StyleNoneEntry Name, Phone, Email;
        Xamarin.Forms.Editor opinion;
        Button btnCommit;
        public CustomerFeeBack()
        {
            BackgroundColor = StyleKit.TableViewBackgroundColor;
            Layout_BackBarButton returnButton = new Layout_BackBarButton();
            Name = new Layout_StyleNoneEntry();
            Layout_CustomizeCell LayoutName = new Layout_CustomizeCell("您的姓名:", Name, true);
            Phone = new Layout_StyleNoneEntry();
            Layout_CustomizeCell LayoutPhone = new Layout_CustomizeCell("电话号码:", Phone, true);
            Email = new Layout_StyleNoneEntry();
            Layout_CustomizeCell LayoutEmail = new Layout_CustomizeCell("电子邮件:", Email, true);
            opinion = new Xamarin.Forms.Editor() { WidthRequest = Globe.ScreenWidth - 20, HeightRequest = 200, BackgroundColor = Color.Transparent,FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "" };
            // Read-only cell showing a fixed support contact; the cell is disabled, so the text
            // can't be edited.
            Layout_StyleNoneEntry customerservice = new Layout_StyleNoneEntry(); customerservice.Text = "support_service";
            Layout_CustomizeCell layoutservice = new Layout_CustomizeCell("客服微信:", customerservice, false) { IsEnabled = false };
            Frame fra = new Frame() { Content = opinion, Margin = new Thickness(10, 10, 10, 10), Padding = 0, HasShadow = false, CornerRadius = 10, OutlineColor = Color.FromHex("9d9d9d") };
            fra.BackgroundColor = Color.White;
            StackLayout st = new StackLayout(); st.BackgroundColor = Color.White; st.Children.Add(fra);
            // Five auto-height rows in one column as wide as the screen; a RowSpacing of 1 leaves
            // thin gaps between the cells.
            Grid mainGrid = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 1,
                RowDefinitions ={
                    new RowDefinition{Height = GridLength.Auto},  
                    new RowDefinition{Height = GridLength.Auto},  
                    new RowDefinition{Height = GridLength.Auto},  
                    new RowDefinition{Height = GridLength.Auto},  
                    new RowDefinition{Height = GridLength.Auto},  
                },
                ColumnDefinitions ={
                      new ColumnDefinition{Width = Globe.ScreenWidth}
                      
                    },
            };
            btnCommit = new Layout_BottomButton("确 认");
            btnCommit.Clicked += OnReturnCommint;
            StackLayout container = new StackLayout();
           
                 // Content is set only in the iOS and Android branches; on any other platform the
                 // page has no content.
                 if (Device.RuntimePlatform == Device.iOS)
                {
                   
               
                this.Title = "返回";
                NavigationPage.SetHasNavigationBar(this, false);
                // Only when Globe.ScreenHeight is exactly 812 does the button get a narrower
                // width, side margins, a 20-unit bottom margin and rounded corners.
                if(Globe.ScreenHeight==812)
                {
                    btnCommit.WidthRequest = Globe.ScreenWidth-10;
                    btnCommit.Margin = new Thickness(5, 0, 5, 20); 
                    btnCommit.CornerRadius = 22;
                }
                // On iOS the editor frame goes into row 0 wrapped in a white StackLayout; Android
                // places the frame there directly.
                mainGrid.Children.Add(st, 0, 0);
                mainGrid.Children.Add(LayoutName, 0, 1);
                mainGrid.Children.Add(LayoutPhone, 0, 2);
                mainGrid.Children.Add(LayoutEmail, 0, 3);
                mainGrid.Children.Add(layoutservice, 0, 4);
                container.Children.Add(new Layout_ComplexNavigationBar(returnButton, "意见反馈", new StackLayout()));
                // The -4 top margin pulls the scroll view 4 units up toward the custom bar.
                container.Children.Add(new ScrollView {Margin=new Thickness(0,-4,0,0), Content = mainGrid});
                // An expanding empty view pushes the confirm button toward the bottom of the page.
                container.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                container.Children.Add(btnCommit);
                this.Content = container;
            }
            else if(Device.RuntimePlatform == Device.Android)
            {
                this.Title = "意见反馈";
                mainGrid.Children.Add(fra, 0, 0);
                mainGrid.Children.Add(LayoutName, 0, 1);
                mainGrid.Children.Add(LayoutPhone, 0, 2);
                mainGrid.Children.Add(LayoutEmail, 0, 3);
                mainGrid.Children.Add(layoutservice, 0, 4);
                container.Children.Add(new ScrollView { Content = mainGrid });
                container.Children.Add(new ContentView { VerticalOptions = LayoutOptions.CenterAndExpand });
                container.Children.Add(btnCommit);
                this.Content = container;
            }
            
            // The back button is placed on screen only in the iOS layout, so this tap only has
            // effect there.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => { 

                this.Navigation.PopAsync();
                NavigationPage.SetBackButtonTitle(this,"返回");
                
            };
            returnButton.GestureRecognizers.Add(tap);
        }
        void OnReturnCommint(object sender, EventArgs e)
        {
            // Fields are checked in the order opinion, name, phone, email; the first that is empty
            // or whitespace-only shows its alert and stops the submit.
            if (string.IsNullOrWhiteSpace(opinion.Text)) { DisplayAlert("提示", "请填写您宝贵的意见", "确定"); return; }
            if (string.IsNullOrWhiteSpace(Name.Text)) { DisplayAlert("提示", "请填写您的姓名", "确定"); return; }
            if (string.IsNullOrWhiteSpace(Phone.Text)) { DisplayAlert("提示", "请填写您的电话号码", "确定"); return; }
            if (string.IsNullOrWhiteSpace(Email.Text)) { DisplayAlert("提示", "请填写您的电子邮件", "确定"); return; }
           

            try
            {
                // The platform name goes in brackets ahead of the opinion; for example, an Android
                // user's text "hi" is sent as "【Android】hi".
                CYRAFEN.Service.SaaSSystemService.Insert(new Data.ServiceRequest() { Phone = Phone.Text, Email = Email.Text, Name = Name.Text, Content = "【" + Xamarin.Forms.Device.RuntimePlatform + "】" + opinion.Text });
                // The alert is not awaited, so the page is popped at once while the alert is still
                // showing.
                DisplayAlert("提示", "您的建议对我们非常重要，我们会尽快与您联系", "确定");
                this.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Any exception from the insert keeps the page open, logs the message and passes
                // it to Globe.Login.
                DisplayAlert("提示", "抱歉，你的建议提交失败。您可以联系客服或者稍后再次提交", "确定");
                Globe.LogDebugError("意见反馈提交失败：【" + ex.Message + "】", "CustomerFeeBack/OnReturnCommit");
                Globe.Login(ex.Message);
            }
        }
    }
}
