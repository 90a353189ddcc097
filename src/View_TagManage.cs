/*
 * Builds one tag card. A single-row bordered grid holds a status strip, the tag name, its kind and
 * a config icon, laid over a stretched shadow image in a RelativeLayout. The layout goes into the
 * caller's Frame, which becomes this view's content.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;
using Rg.Plugins.Popup.Services;
using CYRAFEN.Service;

namespace CYRAFEN
{
	public class View_TagManage:ContentView
	{
		public static RelativeLayout layout;
		public View_TagManage (TagService_TagModel data,Frame frm)
		{
			// Left and top padding are zero, so the padding draws border lines only on the right
			// and bottom. The spacing draws the lines between the four cells.
			var gridContent = new Grid {
				Padding = new Thickness (0, 0, 1, 1),
				RowSpacing = 1,
				ColumnSpacing = 1
			};
			gridContent.BackgroundColor = StyleKit.CardBorderColor;
			gridContent.VerticalOptions = LayoutOptions.FillAndExpand;
			gridContent.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (30, GridUnitType.Absolute) });
			gridContent.ColumnDefinitions.Add (new ColumnDefinition{Width = new GridLength(4,GridUnitType.Absolute)});
			gridContent.ColumnDefinitions.Add (new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)});
			gridContent.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (100, GridUnitType.Absolute) });
			gridContent.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (50, GridUnitType.Absolute) });

			gridContent.Children.Add(new TagManage_Status(),0,0);
			gridContent.Children.Add (new CustomerManage_IconLabel (new FileImageSource () {
				File = CYRAFEN.Normal.StyleKit.Icons.Report}, data.TagName), 1,0);
			
			// TagType 10 is labelled 客户 (customer), and every other value falls through to 供应商
			// (supplier).
			gridContent.Children.Add (new CustomerManage_IconLabel (new FileImageSource () {
				File = CYRAFEN.Normal.StyleKit.Icons.Report}, data.TagType==10?"客户":"供应商"), 2,0);


			gridContent.Children.Add (new ConfigIcon_OrderManage(),3,0);
			// Each construction replaces the static layout, so it refers only to the latest tag
			// card.
			layout = new RelativeLayout ();
			layout.HorizontalOptions=LayoutOptions.FillAndExpand;
			layout.HeightRequest=50;
			layout.Padding=new Thickness(0);
			Image shadowImg = new Image {
				Source = CYRAFEN.Normal.StyleKit.Icons.Shadow0240,
				Aspect=Aspect.Fill
			};
			layout.Children.Add (shadowImg, 
				Constraint.Constant (0), 
				Constraint.Constant (0), 
				Constraint.RelativeToParent((parent) => {
					return parent.Width;
				}), Constraint.RelativeToParent((parent) => {
					return parent.Height;
				}));
			// The grid sits at 10,10 with its width 18 less than the parent's and its height 22
			// less, so with the height of 50 it gets 28.
			layout.Children.Add (gridContent, 
				Constraint.Constant (10), 
				Constraint.Constant (10), 
				Constraint.RelativeToParent ((parent) => {
					return parent.Width - 18;
				}), Constraint.RelativeToParent ((parent) => {
					return parent.Height-22;
				}));


			frm.Content = layout;
			this.Content = frm;
		}

	}
}
