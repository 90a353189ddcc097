using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Tag definition. TagType is a raw Int32, so any integer deserializes without a check.
	/// </summary>
	public class Tag {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Tag";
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
		/// 删除
		/// </summary>
		public Boolean IsDelete { get; set; }

		/// <summary>
		/// 标签类型
		/// </summary>
		public Int32 TagType { get; set; }

		/// <summary>
		/// 标签名称
		/// </summary>
		public String TagName { get; set; }
	}
}
