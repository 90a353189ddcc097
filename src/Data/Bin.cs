using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Storage position inside one warehouse. Disabled and IsDelete are separate flags, and one
	/// does not imply the other.
	/// </summary>
	public class Bin {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Bin";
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
		/// ID
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 仓库ID
		/// </summary>
		public Guid WarehouseID { get; set; }

		/// <summary>
		/// 禁用
		/// </summary>
		public Boolean Disabled { get; set; }

		/// <summary>
		/// 删除
		/// </summary>
		public Boolean IsDelete { get; set; }

		/// <summary>
		/// 名称
		/// </summary>
		public String Name { get; set; }
	}
}
