/*
 * Pairs an account and a goods ID with an Int32 SequenceNO, the same name and type as the field on
 * Batch, and serializes them with a "$T" type tag.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	public class BatchSequence {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// The default tag is stored on the first read that finds the field null.
				if(_Type == null) {
					_Type = "0ZALNOVEX.BatchSequence";
				}
				return _Type;
			}
			set {
				_Type = value;
			}
		}
		/// <summary>
		/// 账号ID
		/// </summary>
		public Guid AccountID { get; set; }

		/// <summary>
		/// 商品ID
		/// </summary>
		public Guid GoodsID { get; set; }

		/// <summary>
		/// 序列号
		/// </summary>
		public Int32 SequenceNO { get; set; }
	}
}
