/*
 * Edit page for one tag's name and type. The constructor shows the name from the passed
 * TagService_TagModel. OnAppearing then loads the stored Tag by its ID into entity and fills the
 * type picker, selecting by TagType: 10 picks the first option and 20 the second. SaveTag
 * validates the inputs, copies them onto entity rather than onto _data, saves through TagService
 * and pops the page, so GetEntity must have succeeded first.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Data;
using CYRAFEN.Normal;

namespace CYRAFEN
{
    public class TagDetails : ContentPage
    {
        public Entry etTagName;
        public Picker pkType;
        public Tag entity;
        public CYRAFEN.Service.TagService_TagModel _data;

        public TagDetails(CYRAFEN.Service.TagService_TagModel data)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            var layout_BackBarButton_tapped2 = new Layout_BackBarButton();
            _data = data;
            etTagName = new Entry
                {
                    Text =data.TagName,
                    WidthRequest = 200
                };

            pkType = new Picker()
            {
                WidthRequest = 200
            };
            var btnOk = new Layout_BottomButton("保 存");
            btnOk.Clicked += SaveTag;

            StackLayout _stackLayout = new StackLayout
            {
                HeightRequest = Globe.ScreenHeight,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                    {
                    new StackLayout{
                        Orientation =StackOrientation.Horizontal, 
                        Children={ new Label { Text = "名称", VerticalOptions = LayoutOptions.Center }, etTagName}
                    },
                    new StackLayout{
                        Orientation =StackOrientation.Horizontal,
                        Children={ new Label { Text = "类型", VerticalOptions = LayoutOptions.Center }, pkType}
                    }         
                    }
            };
            var layout_BackBarButton_tapped3 = new TapGestureRecognizer();
            layout_BackBarButton_tapped3.Tapped += async(sender, e) =>
            {
                await Navigation.PopAsync(); //返回
            };
            // The back button in the navigation bar pops this page without saving.
            layout_BackBarButton_tapped2.GestureRecognizers.Add(layout_BackBarButton_tapped3);
            StackLayout _layout = new StackLayout()
            {
                Children = { new Layout_ComplexNavigationBar(layout_BackBarButton_tapped2, "详情", new StackLayout()), _stackLayout, btnOk }
            };

            Content = _layout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetEntity();
            pkType.Items.Add("客户");
            pkType.Items.Add("供应商");
            // TagType values other than 10 or 20 leave the picker unselected, and SaveTag rejects
            // the form until a type is picked.
            if (_data.TagType == 10)
            {
                pkType.SelectedIndex = 0;
            }
            else if (_data.TagType == 20)
            {
                pkType.SelectedIndex = 1;
            }
        }

        public void GetEntity()
        {
            try
            {
                // On failure entity stays unset; SaveTag's assignment to it then throws into its
                // catch, so the save fails with an alert.
                entity = CYRAFEN.Service.TagService.GetByID(_data.ID);
            }
            catch (Exception ex)
            {
                DisplayAlert("出错啦", ex.Message, "确定");
                Globe.Login(ex.Message);
            }
        }

        public void SaveTag(object sender, EventArgs e)
        {
             // Checks a blank name first, then a missing type; each shows a prompt and returns
             // without saving.
             if (string.IsNullOrWhiteSpace (etTagName.Text))
             {
                 DisplayAlert("提示", "请填写标签名称", "确定");
                 return;
             }
             else if (pkType.SelectedIndex == -1)
             {
                 DisplayAlert("提示", "请选择标签类型", "确定");
                return;
             }
             try
             {
                 entity.TagName = etTagName.Text;
                 // Maps the selected text back to the stored code: the first option gives 10 and
                 // anything else gives 20, mirroring OnAppearing.
                 entity.TagType = pkType.Items[pkType.SelectedIndex] == "客户" ? 10 : 20;
                CYRAFEN.Service.TagService.Save(entity);
                DisplayAlert("提示", "保存标签信息成功", "确定");
                Navigation.PopAsync();
             }
             catch (Exception ex)
             {
                 DisplayAlert("出错啦", "保存标签信息失败" + ex.Message, "确定");
                 Globe.Login(ex.Message);
             }
        }
    }
}
