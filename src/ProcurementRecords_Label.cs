/*
 * A gray label preset sized from Globe.Rem that uses a separate font family on iOS.
 */
using Xamarin.Forms;
using CYRAFEN.Normal;

namespace CYRAFEN
{
	public class ProcurementRecords_Label : Label
	{
		public ProcurementRecords_Label (string text)
		{
			Text = text;
			FontSize = 0.4 * Globe.Rem;
			TextColor = Color.Gray;
			FontFamily = Device.RuntimePlatform == Device.iOS ? Globe.FontFamily_IOS : "";
		}
	}
}
