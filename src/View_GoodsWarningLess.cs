/*
 * Builds a card for one low-stock warning item: a thumbnail, the name, the tags, the current
 * quantity in red and the warning quantity, all over the shared shadow background. The thumbnail
 * source comes from the Thumbnail string or a placeholder image. Tapping the thumbnail opens a
 * popup with a screen-sized image that uses the same source.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.IO;
using Xamarin.Forms;
using CYRAFEN.Normal;
using static CYRAFEN.Normal.StyleKit;
using CYRAFEN.Service;

namespace CYRAFEN
{
  /// <summary>
  ///  预警库存
  /// </summary>
  public class View_GoodsWarningLess : ContentView
  {
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="data"></param>
    public View_GoodsWarningLess(GoodsWarningRecordsService_GoodsWaring data)
    {
      var img = new Image()
      {
        HeightRequest = 80,
        WidthRequest = 80
      };

      // An empty or whitespace-only thumbnail falls through to the NoImage placeholder.
      if (!string.IsNullOrWhiteSpace(data.Thumbnail))
      {
        var bytes = ImageSourceFormat.SourceFormat(data.Thumbnail);
        // A null result means the string is used directly as the source, through the implicit
        // string conversion to ImageSource (file or URI).
        if (bytes == null)
        {
          img.Source = data.Thumbnail;
        }
        else
          img.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
      }
      else
      {
        img.Source = Images.NoImage;
      }

      var tap = new TapGestureRecognizer();
      // Created once at construction and reused by every tap; it takes the thumbnail's source as
      // already chosen above.
      var bigimg = new Image()
      {
        Source = img.Source,
        HeightRequest = Globe.ScreenHeight,
        WidthRequest = Globe.ScreenWidth,
      };
      tap.Tapped += async (s, e) =>
      {
        await Navigation.PushPopupAsync(new ZALNOVEX.Views.ImageView(bigimg), true);
      };
      img.GestureRecognizers.Add(tap);

      var label = new Label() { FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray };
      // Each tag is appended with a trailing space, so the tags "a" and "b" give "a b ". With no
      // tags the label text stays unset.
      foreach (var item in data.Tag)
      {
        label.Text += item+" ";
      }
      var layout = new StackLayout
      {
        Orientation = StackOrientation.Horizontal,
        Children =
        {
          img,
          new StackLayout
          {
            WidthRequest=Globe.ScreenWidth/3*2,
            Children=
            {
               new Label{ Text=data.Name, FontSize = 0.3 * Globe.Rem, LineBreakMode = LineBreakMode.TailTruncation },
               new StackLayout
               {
                 Orientation = StackOrientation.Horizontal,
                 Children=
                 {new Label{ Text ="商品标签:", FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                   label,
                 }
               },
               new StackLayout
               {
                 Orientation = StackOrientation.Horizontal,
                 Children=
                 {new Label{ Text ="商品数量:", FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                   new Label{Text=Globe.QuantityAccuracyFormat((decimal)data.TotalCount)+data.Unit, FontSize = 0.3 * Globe.Rem, TextColor = Color.Red }
                 }
               },
               new StackLayout
               {
                 Orientation = StackOrientation.Horizontal,
                 Children=
                 {new Label{ Text ="预警数量:", FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray },
                   new Label{Text=Globe.QuantityAccuracyFormat((decimal)data.WarningQty)+data.Unit, FontSize = 0.3 * Globe.Rem, TextColor = Color.Gray }
                 }
               },

            }
          }
        }
      };

      // This is the same 125-high shadow card as the other list views, so the content is 103 high.
      var pr = new RelativeLayout()
      {
        HorizontalOptions = LayoutOptions.FillAndExpand,
        HeightRequest = 125,
        Padding = 0,
      };
      var shadow = new Image() { Source = Icons.Shadow0240, Aspect = Aspect.AspectFill };
      pr.Children.Add(shadow, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => { return parent.Width; }), Constraint.RelativeToParent((parent) => { return parent.Height; }));
      pr.Children.Add(layout, Constraint.Constant(10), Constraint.Constant(10), Constraint.RelativeToParent((parent) => { return parent.Width - 18; }), Constraint.RelativeToParent((parent) => { return parent.Height - 22; }));
      Content = pr;
    }
  }
}
