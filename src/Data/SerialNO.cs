using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Holds the number NO alongside its NOType and Date. Type falls back to a fixed string when
	/// null.
	/// </summary>
	public class SerialNO {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.SerialNO";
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
		public Guid ID { get; set; }

		/// <summary>
		/// 编号
		/// </summary>
		public Int32 NO { get; set; }

		/// <summary>
		/// 编号类型
		/// </summary>
		public String NOType { get; set; }

		/// <summary>
		/// 日期
		/// </summary>
		public DateTime Date { get; set; }
	}
}
