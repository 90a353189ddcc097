/*
 * Lets the user choose a storage bin by walking down a hierarchy of bin records, with one picker
 * for each of five depth levels. The constructor builds the pickers, tags each with its level
 * label and lays them out under a navigation bar with a back button. OnAppearing fills the first
 * picker with records of depth 10. Each later selection filters the full list for records one
 * depth deeper (20, 30, 40, 50) whose ParentID is the chosen record's ID, and fills the next
 * picker with them. Globe.BinID is set when the chosen record has no children or sits at the fifth
 * level, and Globe.BinTag collects the chosen names as a "/"-separated path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
	public class BinSelect : ContentPage
	{
		private Picker pkBin1;
		private Picker pkBin2;
		private Picker pkBin3;
		private Picker pkBin4;
		private Picker pkBin5;
		/// <summary>
		/// Full flat list of bin records; every level's list below is filtered from it.
		/// </summary>
		List<PurchaseSIService_Bin> data;
		/// <summary>
		/// Each deepNN list keeps the same order as the names shown in its picker, so that picker's
		/// SelectedIndex indexes straight into the list.
		/// </summary>
		List<PurchaseSIService_Bin> deep10;
		List<PurchaseSIService_Bin> deep20;
		List<PurchaseSIService_Bin> deep30;
		List<PurchaseSIService_Bin> deep40;
		List<PurchaseSIService_Bin> deep50;
		/// <summary>
		/// These labels serve as row captions and as picker ClassId values, and the switch in
		/// OnPickerSelectedIndexChanged matches the same literal text, so they must stay identical.
		/// </summary>
		private string JDFIRST = "节点一";
		private string JDSECOND = "节点二";
		private string JDTHIRD = "节点三";
		private string JDFORTH = "节点四";
		private string JDFIFTH = "节点五";
		public BinSelect(List<PurchaseSIService_Bin> model)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			data = model;
			Layout_BackBarButton btnReturn = new Layout_BackBarButton();
			pkBin1 = new Picker()
			{
				WidthRequest = 200,
			};
			// pkBin1's handler is attached in OnAppearing instead of here.
			pkBin1.ClassId = JDFIRST;
			pkBin2 = new Picker()
			{
				WidthRequest = 200,
			};
			pkBin2.ClassId = JDSECOND;
			pkBin2.SelectedIndexChanged += OnPickerSelectedIndexChanged;
			pkBin3 = new Picker()
			{
				WidthRequest = 200,
			};
			pkBin3.ClassId = JDTHIRD;
			pkBin3.SelectedIndexChanged += OnPickerSelectedIndexChanged;
			pkBin4 = new Picker()
			{
				WidthRequest = 200,
			};
			pkBin4.ClassId = JDFORTH;
			pkBin4.SelectedIndexChanged += OnPickerSelectedIndexChanged;
			pkBin5 = new Picker()
			{
				WidthRequest = 200,
			};
			pkBin5.ClassId = JDFIFTH;
			pkBin5.SelectedIndexChanged += OnPickerSelectedIndexChanged;
			StackLayout body = new StackLayout()
			{
				Children =
				{
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children=
						{
						   new InfoSelect_BinSelect(JDFIRST),
						   pkBin1
						}
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children=
						{
						   new InfoSelect_BinSelect(JDSECOND),
						   pkBin2
						}
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children=
						{
						   new InfoSelect_BinSelect(JDTHIRD),
						   pkBin3
						}
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children=
						{
						   new InfoSelect_BinSelect(JDFORTH),
						   pkBin4
						}
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children=
						{
						   new InfoSelect_BinSelect(JDFIFTH),
						   pkBin5
						}
					},
				},
				Margin = new Thickness(5, 15, 0, 0)
			};
			// Tapping the back button pops this page off the navigation stack.
			btnReturn.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					Navigation.PopAsync();
					NavigationPage.SetBackButtonTitle(this, "返回");

				})
			});
			Content = new StackLayout
			{
				Children =
				{ new Layout_ComplexNavigationBar(btnReturn, "库位选择", new StackLayout()), body}
			};

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (data != null)
			{
				// Only depth-10 records form the top level; e.g. a record with Deep 20 never
				// appears in pkBin1.
				deep10 = data.Where(t => t.Deep == 10).ToList();
				List<string> ckInfo1 = deep10.Select(t => t.Name).ToList();
				if (ckInfo1 != null && ckInfo1.Count > 0)
				{
					pkBin1.ItemsSource = ckInfo1;
					pkBin1.Title = "请选择";


				}

			}
			// Removing before adding stops repeated OnAppearing calls from attaching the handler
			// more than once.
			pkBin1.SelectedIndexChanged -= OnPickerSelectedIndexChanged;
			pkBin1.SelectedIndexChanged += OnPickerSelectedIndexChanged;
		}
		public void OnPickerSelectedIndexChanged(object sender, EventArgs e)
		{
			var picker = (Picker)sender;
			if (picker.SelectedIndex == -1)
				return;
			switch (picker.ClassId.ToString())
			{
				case "节点一":
					// Children of the chosen level-one record: if the second name is picked,
					// deep10[1].ID must equal their ParentID.
					deep20 = data.Where(t => t.Deep == 20 && t.ParentID == deep10[pkBin1.SelectedIndex].ID).ToList();
					List<string> ckInfo2 = deep20.Select(t => t.Name).ToList();
					if (ckInfo2 != null && ckInfo2.Count > 0)
					{
						pkBin2.ItemsSource = ckInfo2;
						pkBin2.Title = "请选择";
					}
					else
                    {
						// No children means this record is the final bin, so its ID becomes the
						// selection; the first record with that name is used.
						Globe.BinID = deep10.FirstOrDefault(t => t.Name == pkBin1.Items[pkBin1.SelectedIndex]).ID;
					}
					// Picking at level one restarts the path with just this name.
					Globe.BinTag = pkBin1.Items[pkBin1.SelectedIndex];
					break;

				case "节点二":
					deep30 = data.Where(t => t.Deep == 30 && t.ParentID == deep20[pkBin2.SelectedIndex].ID).ToList();
					List<string> ckInfo3 = deep30.Select(t => t.Name).ToList();
					if (ckInfo3 != null && ckInfo3.Count > 0)
					{
						pkBin3.ItemsSource = ckInfo3;
						pkBin3.Title = "请选择";
					}
					else
					{
						Globe.BinID = deep20.FirstOrDefault(t => t.Name == pkBin2.Items[pkBin2.SelectedIndex]).ID;
					}
					// Take(1) keeps only the level-one segment, so re-picking here replaces the
					// tail: "A/B/C" with "X" picked becomes "A/X".
					Globe.BinTag = string.Join("/", Globe.BinTag.Split('/').Take(1)) + "/" + pkBin2.Items[pkBin2.SelectedIndex];
					break;

				case "节点三":
					deep40 = data.Where(t => t.Deep == 40 && t.ParentID == deep30[pkBin3.SelectedIndex].ID).ToList();
					List<string> ckInfo4 = deep40.Select(t => t.Name).ToList();
					if (ckInfo4 != null && ckInfo4.Count > 0)
					{
						pkBin4.ItemsSource = ckInfo4;
						pkBin4.Title = "请选择";
					}
					else
					{
						Globe.BinID = deep30.FirstOrDefault(t => t.Name == pkBin3.Items[pkBin3.SelectedIndex]).ID;
					}
					// Same truncation as level two, keeping two segments before appending.
					Globe.BinTag = string.Join("/", Globe.BinTag.Split('/').Take(2)) + "/" + pkBin3.Items[pkBin3.SelectedIndex];
					break;

				case "节点四":
					deep50 = data.Where(t => t.Deep == 50 && t.ParentID == deep40[pkBin4.SelectedIndex].ID).ToList();
					List<string> ckInfo5 = deep50.Select(t => t.Name).ToList();
					if (ckInfo5 != null && ckInfo5.Count > 0)
					{
						pkBin5.ItemsSource = ckInfo5;
						pkBin5.Title = "请选择";
					}
					else
					{
						Globe.BinID = deep40.FirstOrDefault(t => t.Name == pkBin4.Items[pkBin4.SelectedIndex]).ID;
					}
					Globe.BinTag = string.Join("/", Globe.BinTag.Split('/').Take(3)) + "/" + pkBin4.Items[pkBin4.SelectedIndex];
					break;

				case "节点五":
					// Level five has no deeper picker, so its record always becomes the selected
					// bin.
					Globe.BinID = deep50.FirstOrDefault(t => t.Name == pkBin5.Items[pkBin5.SelectedIndex]).ID;
					Globe.BinTag = string.Join("/", Globe.BinTag.Split('/').Take(4)) + "/" + pkBin5.Items[pkBin5.SelectedIndex];
					break;


			}

		}
	}
}
