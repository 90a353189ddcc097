/*
 * Holds an account's number-display settings as integers and integer arrays, serialized to JSON
 * along with a "$T" type tag.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	public class AccountProfile {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// A null backing field, whether never set or set to null, makes the getter store
				// and return the default tag, so reading Type never gives null.
				if(_Type == null) {
					_Type = "0ZALNOVEX.AccountProfile";
				}
				return _Type;
			}
			set {
				_Type = value;
			}
		}
		/// <summary>
		/// ID
		/// </summary>
		public Guid AccountID { get; set; }

		/// <summary>
		/// 0 1 2 3 4
		/// </summary>
		public int Currency { get; set; }

		/// <summary>
		/// 0 1 2 3
		/// </summary>
		public int CurrencyAccuracy { get; set; }

		/// <summary>
		/// 0 1 2
		/// </summary>
		public Int32[] CurrencyStyle { get; set; }

		/// <summary>
		/// 0 1 2 3 4
		/// </summary>
		public int QuantityAccuracy { get; set; }

		/// <summary>
		/// 0 1
		/// </summary>
		public Int32[] QuantityStyle { get; set; }

		/// <summary>
		/// 0 1 2 3 4
		/// </summary>
		public int CurrencyUnit { get; set; }
	}
}
