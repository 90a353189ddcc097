/*
 * Builds a horizontal card for one purchase record: a 100×100 thumbnail, then a column with the
 * item name, its tags, batch number, stocked quantity with unit and record date, then a trailing
 * icon. The constructor builds everything once from the passed record and keeps no reference to
 * it, so later changes to the record are not shown.
 */
using System;
using Xamarin.Forms;
using CYRAFEN.Normal;
using System.IO;
using CYRAFEN.Service;
using static CYRAFEN.Normal.StyleKit;

namespace CYRAFEN
{
	public class ProcurementRecords_GoodsInfo : ContentView
	{
		public ProcurementRecords_GoodsInfo (PurchaseRecordsService_Record data)
		{
			var img = new Image {
				HeightRequest = 100,
				WidthRequest = 100,
			};

			// A blank or whitespace thumbnail falls back to the placeholder image.
			if (!string.IsNullOrWhiteSpace (data.Thumbnail)) {
				// When SourceFormat returns bytes, the image is streamed from them; a null result
				// means the string itself is used as the source.
				var Byte=ImageSourceFormat.SourceFormat(data.Thumbnail);
				if (Byte !=null) {
					// The factory creates a new MemoryStream on each call, so the source can be
					// read more than once.
					img.Source = ImageSource.FromStream (() => {
						return new MemoryStream (Byte);
					});
				} else {
					img.Source = data.Thumbnail;
				}
			} else {
				img.Source = StyleKit.Images.NoImage;
			} 
			///Tag标签商品属性============================================================================================
			var SKU = new Label {
				FontSize = 0.3 * Globe.Rem,
				TextColor=Color.Gray,
			};
			// Each tag gets a trailing space, so ["Red","L"] gives "Red L ".
			if (data.Tag != null) {
				foreach (var item in data.Tag) {
					SKU.Text += item+" ";
				}
			}


			///商品批次
			var Number = data.SequenceNO;
			// The details column takes two thirds of the screen width.
			Content = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children ={
					img,
					new StackLayout{
						WidthRequest=Globe.ScreenWidth/3*2,
						Children = {
							new Label{ Text=data.Name,FontSize=0.3*Globe.Rem,LineBreakMode=LineBreakMode.CharacterWrap},
							new StackLayout{
								Orientation=StackOrientation.Horizontal,
								Children={
									new Label{ Text="商品标签:",FontSize=0.3*Globe.Rem,TextColor=Color.Gray},
									SKU
								}
							},
							new StackLayout{
								Orientation=StackOrientation.Horizontal,
								Children={
									new Label{ Text="商品批次:",FontSize=0.3*Globe.Rem,TextColor=Color.Gray},
									new Label{ Text=Number.ToString(),FontSize=0.3*Globe.Rem,TextColor=Color.Gray},
								},
							},
							new StackLayout{
								Orientation=StackOrientation.Horizontal,
								Children = {
									new Label{ Text="入库数量:",FontSize=0.3 * Globe.Rem,TextColor=Color.Gray},
									new Label{ Text=Globe.QuantityAccuracyFormat((decimal)data.Quantity)+data.Unit,FontSize=0.3*Globe.Rem,TextColor=Color.Gray},
								}
							},
							new StackLayout {
								Orientation = StackOrientation.Horizontal,
								Children = {
									new Label{ Text = "记录时间:" ,FontSize=0.3 * Globe.Rem,TextColor=Color.Gray},
									new Label {Text= data.CreateTime.ToString("yyyy-MM-dd"),FontSize=0.3 * Globe.Rem,TextColor=StyleKit.TimeColor }
								}
							},
						}
					},
					new Image{Source=StyleKit.Icons.More },
                }
			};
		}
	}
}
