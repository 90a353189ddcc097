using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Stored name per account and WordType, with no ID field. Type defaults to a fixed string when
	/// unset.
	/// </summary>
	public class HistoryWords {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.HistoryWords";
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
		/// 单据类型
		/// </summary>
		public Int32 WordType { get; set; }

		/// <summary>
		/// 名称
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }
	}
}
