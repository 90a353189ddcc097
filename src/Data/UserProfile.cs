using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Per-user printer names, one for each printer kind. Each is a free string and stays null when
	/// absent from the JSON.
	/// </summary>
	public class UserProfile {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.UserProfile";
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
		/// 用户ID
		/// </summary>
		public Guid UserID { get; set; }

		/// <summary>
		/// 普通打印机
		/// </summary>
		public String AFourPrinter { get; set; }

		/// <summary>
		/// 票据打印机
		/// </summary>
		public String DMPrinter { get; set; }

		/// <summary>
		/// 标签打印机
		/// </summary>
		public String LabelPrinter { get; set; }
	}
}
