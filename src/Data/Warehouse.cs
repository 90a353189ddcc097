using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	public class Warehouse {
		private string _Type;
		/// <summary>
		/// As in the other data types, "$T" reads back the fixed name unless a non-null value was
		/// set, so it is never serialized as null.
		/// </summary>
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Warehouse";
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
		/// 名称
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// 省份地区
		/// </summary>
		public String Region { get; set; }

		/// <summary>
		/// 地址
		/// </summary>
		public String Address { get; set; }

		/// <summary>
		/// 禁用
		/// </summary>
		public Boolean Disabled { get; set; }

		/// <summary>
		/// 删除
		/// </summary>
		public Boolean IsDelete { get; set; }
	}
}
