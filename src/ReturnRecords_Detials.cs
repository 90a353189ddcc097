/*
 * Builds a read-only detail view for one stock-in record from two service objects. The constructor
 * assembles four sections, each with a headed bar: pictures, record info, batch info and goods
 * info. It stacks them in that order inside one ScrollView, which becomes Content. Most fields
 * come from data; the operator, goods name, barcode and image sources come from data2. Each
 * thumbnail gets a tap handler that pushes a popup showing a full-screen copy of that image.
 */
using System;
using ZALNOVEX.Views;
using System.Collections.Generic;
using CYRAFEN.Service;
using CYRAFEN.Normal;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
namespace CYRAFEN
{
	public class ReturnRecords_Detials : ContentView
	{
		/// <summary>
		/// Both arguments are dereferenced without null checks. data.Tag is iterated directly, so a
		/// null Tag throws. data2.Files may be null, which leaves the picture row empty.
		/// </summary>
		public ReturnRecords_Detials(ReturnRecordsService_ReturnRecords data,ReturnRecordsService_ReturnRecordDetail data2)
		{
			BackgroundColor = Color.White;
			// Thickness order is left, top, right, bottom, so only the left and bottom edges are
			// padded by 10.
			Padding = new Thickness(10, 0,0,10);
			// Each section header is a coloured BoxView strip followed by a bold label. This strip
			// is 6 wide; the other headers use 10.
			StackLayout codes_title = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new BoxView()
					{
						WidthRequest=6,
						BackgroundColor=StyleKit.BarBackgroundColor
					},
					new Label()
					{
						Text="入库信息",
						FontSize=0.4*Globe.Rem,
						FontAttributes=FontAttributes.Bold,
						VerticalOptions=LayoutOptions.Center
					}
				},
				BackgroundColor = StyleKit.BackgroundColor,
				Margin = new Thickness(0, 10, 0, 0)
			};
			// Each row pairs a ProcurementRecords_Label caption with a value label. Every value
			// here comes from data except the operator, which comes from data2.User.
			StackLayout show = new StackLayout()
			{
				Margin = new Thickness(12, 5, 0, 0),
				Children =
				{
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("记录编号："),
							new Label()
							{
								Text=data.NO,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("内部编号："),
							new Label()
							{
								Text=data.InnerNO,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("外部编号："),
							new Label()
							{
								Text=data.OutNO,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("物流单号："),
							new Label()
							{
								Text=data.LogisticsNO,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("入库仓库："),
							new Label()
							{
								Text=data.Warehouse,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("入库仓位："),
							new Label()
							{
								Text=data.Bin,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("创建时间："),
							new Label()
							{
								Text=data.CreateTime.ToString("yyyy-MM-dd"),
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new ProcurementRecords_Label("操作人："),
							new Label()
							{
								Text=data2.User,
								FontSize=0.4*Globe.Rem,
							}
						}
					}


				}
			};

			// This is a local layout named List that groups the record header with its rows. It
			// does not refer to the generic collection type.
			StackLayout List = new StackLayout()
			{
				Children =
				{
					codes_title,
					show
				}
			};

			StackLayout batch = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(0, 10, 0, 0),
				Children =
				{
					new BoxView()
					{
						WidthRequest=10,
						BackgroundColor=StyleKit.BarBackgroundColor
					},
					new Label()
					{
						Text="批次信息",
						FontSize=0.4*Globe.Rem,
						FontAttributes=FontAttributes.Bold,
						VerticalOptions=LayoutOptions.Center
					}
				},
				BackgroundColor = StyleKit.BackgroundColor
			};

			// Batch rows use plain gray Labels as captions rather than ProcurementRecords_Label,
			// with a 14-unit left margin matching the goods section.
			StackLayout DoubtheList = new StackLayout()
			{
				Margin = new Thickness(14, 5, 0, 0),
				Children =
				{
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								Text="批次编号：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=data.SequenceNO.ToString(),
								FontSize=0.4*Globe.Rem
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								// When PreSale is null the value is an empty string. Otherwise the
								// decimal is formatted by Globe.MoneyAccuracyFormat and
								// Globe.MoneyName is appended with no separator.
								Text="预售价格：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=data.PreSale==null?"":Globe.MoneyAccuracyFormat((decimal)data.PreSale.Value)+Globe.MoneyName,
								FontSize=0.4*Globe.Rem
							}
						}
					}
				}
			};
			StackLayout batch_title = new StackLayout()
			{
				Children =
				{
					batch,DoubtheList
				}
			};

			StackLayout name = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(0, 10, 0, 0),
				Children =
				{
					new BoxView()
					{
						WidthRequest=10,
						BackgroundColor=StyleKit.BarBackgroundColor
					},
					new Label()
					{
						Text="商品信息",
						FontSize=0.4*Globe.Rem,
						FontAttributes=FontAttributes.Bold,
						VerticalOptions=LayoutOptions.Center
					}
				},
				BackgroundColor = StyleKit.BackgroundColor
			};



			// This label starts with null Text and collects every tag of data.Tag. It is placed in
			// the goods section below.
			Label labels = new Label()
			{
				FontSize = 0.4 * Globe.Rem
			};

			foreach (string no in data.Tag)
			{
				// Concatenating onto null Text yields just the string, so tags "A" and "B" give "A
				// B " with a trailing space. An empty Tag leaves Text null.
				labels.Text += no + " ";
			}


			StackLayout img_stack = new StackLayout()
			{
				Orientation=StackOrientation.Horizontal,
			};
			// With no files, the picture header still shows, above an empty horizontal row.
			if (data2.Files!=null)
			{
				
				foreach (string src in data2.Files)
				{
					// A null result means src is used directly as the source, through the implicit
					// string-to-ImageSource conversion. Otherwise the returned bytes are streamed.
					byte[] arr = ImageSourceFormat.SourceFormat(src);
					// The full-size image is never added to this layout. It only appears inside
					// the popup opened by the thumbnail's tap.
					Image imgview = new Image()
					{
						WidthRequest = Globe.ScreenWidth,
						HeightRequest=Globe.ScreenHeight
					};
					Image imgsmall = new Image()
					{
						HeightRequest = 100,
						WidthRequest = 100
					};
					if (arr==null)
					{
						imgview.Source = src;
						imgsmall.Source = src;
					}
					else
					{
						// Each FromStream factory returns a fresh MemoryStream over the same
						// array. This lets both images, and any reload, read from position zero
						// independently. arr is declared inside the loop, so each closure captures
						// its own file's bytes.
						imgview.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(arr); });
						imgsmall.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(arr); });
					}

					// Thumbnails are fixed at 100 by 100 and appended left to right in the order
					// of data2.Files.
					img_stack.Children.Add(imgsmall);
					TapGestureRecognizer tap = new TapGestureRecognizer();
					// The handler captures this iteration's imgview, so each thumbnail opens its
					// own picture. Navigation is this view's property, extended by
					// Rg.Plugins.Popup's PushPopupAsync.
					tap.Tapped += async (sender, e) =>
					{
						await Navigation.PushPopupAsync(new ImageView(imgview));
					};
					imgsmall.GestureRecognizers.Add(tap);
				}
			}

			StackLayout name_stack = new StackLayout()
			{
				Margin=new Thickness(14,5,0,0),
				Children =
				{

					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								Text="商品名称：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=data2.GoodsName,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								Text="商品标签：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							labels
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								Text="商品编码：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=data.Code,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								Text="商品条码：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=data2.Barcode,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
					new StackLayout()
					{
						Orientation=StackOrientation.Horizontal,
						Children=
						{
							new Label()
							{
								// The quantity is formatted by Globe.QuantityAccuracyFormat after
								// a cast to decimal, and data.Unit is appended with no space.
								Text="商品数量：",
								FontSize=0.4*Globe.Rem,
								TextColor=Color.Gray
							},
							new Label()
							{
								Text=Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,
								FontSize=0.4*Globe.Rem,
							}
						}
					},
				}
			};

			// Groups the goods header with its rows. The goods code comes from data.Code while the
			// name and barcode come from data2.
			StackLayout info = new StackLayout()
			{
				Children =
				{
					name,
					name_stack
				}
			};

			StackLayout pictures = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(0, 10, 0, 0),
				Children =
				{
					new BoxView()
					{
						WidthRequest=10,
						BackgroundColor=StyleKit.BarBackgroundColor
					},
					new Label()
					{
						Text="商品图片",
						FontSize=0.4*Globe.Rem,
						FontAttributes=FontAttributes.Bold,
						VerticalOptions=LayoutOptions.Center
					}
				},
				BackgroundColor = StyleKit.BackgroundColor
			};

			// Wraps the thumbnail row with the same 14-unit left indent as the other section
			// bodies.
			StackLayout pictures_title = new StackLayout()
			{
				Margin=new Thickness(14,5,0,0),
				Children =
				{
					img_stack
				}
			};

			StackLayout img = new StackLayout()
			{
				Children =
				{
					pictures,pictures_title
				}
			};

			// The scroll height is pinned to the screen height. The child order puts the pictures
			// section above the record, batch and goods sections.
			ScrollView scroll = new ScrollView()
			{
				HeightRequest=Globe.ScreenHeight,
				Content = new StackLayout()
				{
					Children =
					{
						img,List,batch_title,info
					}
				}
			};


			// Replaces the ContentView's content with the fully assembled scroll tree. Nothing is
			// rebuilt afterwards, so later changes to data or data2 are not reflected.
			Content =scroll;
		}
	}
}
