using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Serializable account record. Type is written to JSON under the key "$T", and every other
	/// property keeps its own name.
	/// </summary>
	public class Account {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// A null Type falls back to the fixed default here, so the getter never returns
				// null. This covers a value never set and one cleared through the setter.
				if(_Type == null) {
					_Type = "0ZALNOVEX.Account";
				}
				return _Type;
			}
			set {
				_Type = value;
			}
		}
		/// <summary>
		/// 商户分区ID
		/// </summary>
		public Guid PartitionID { get; set; }

		/// <summary>
		/// ID
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 是否禁用
		/// </summary>
		public Boolean Disabled { get; set; }

		/// <summary>
		/// 简称
		/// </summary>
		public String ShortName { get; set; }

		/// <summary>
		/// 商户手机号
		/// </summary>
		public String Phone { get; set; }

		/// <summary>
		/// 全称
		/// </summary>
		public String FullName { get; set; }

		/// <summary>
		/// 版本到期时间
		/// </summary>
		public DateTime ExpireDay { get; set; }

		/// <summary>
		/// Email
		/// </summary>
		public String Email { get; set; }

		/// <summary>
		/// 版本ID
		/// </summary>
		public Guid EditionsID { get; set; }

		/// <summary>
		/// 座机电话
		/// </summary>
		public String Tel { get; set; }

		/// <summary>
		/// 传真
		/// </summary>
		public String Fex { get; set; }

		/// <summary>
		/// 网址
		/// </summary>
		public String Website { get; set; }

		/// <summary>
		/// 地区
		/// </summary>
		public String RegionName { get; set; }

		/// <summary>
		/// 地址
		/// </summary>
		public String Address { get; set; }

		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime UpdateTime { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 备注
		/// </summary>
		public String Remarks { get; set; }

		/// <summary>
		/// 发展人ID
		/// </summary>
		public Guid AgentID { get; set; }
	}
}
