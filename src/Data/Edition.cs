using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Edition definition. ModuleID is a Guid array and is null, not empty, when absent from the
	/// JSON. SalePrice is Int32, so prices hold whole numbers only.
	/// </summary>
	public class Edition {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// Lazily fills the default type name, so Type is never null when read.
				if(_Type == null) {
					_Type = "0ZALNOVEX.Edition";
				}
				return _Type;
			}
			set {
				_Type = value;
			}
		}
		/// <summary>
		/// 账号/租户ID
		/// </summary>
		public Guid AccountID { get; set; }

		/// <summary>
		/// ID
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 版本渠道
		/// </summary>
		public Int32 EditionChannel { get; set; }

		/// <summary>
		/// 版本级别
		/// </summary>
		public Int32 EditionLevel { get; set; }

		/// <summary>
		/// 删除
		/// </summary>
		public Boolean IsDelete { get; set; }

		/// <summary>
		/// 是否自定义
		/// </summary>
		public Boolean IsCustom { get; set; }

		/// <summary>
		/// 模块权限
		/// </summary>
		public Guid[] ModuleID { get; set; }

		/// <summary>
		/// 编辑名字
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// 描述
		/// </summary>
		public String Description { get; set; }

		/// <summary>
		/// 原价
		/// </summary>
		public Int32 SalePrice { get; set; }

		/// <summary>
		/// CreateTime
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime ModifyTime { get; set; }

		/// <summary>
		/// 账户限制
		/// </summary>
		public Int32 AccountLimit { get; set; }

		/// <summary>
		/// LastOperator
		/// </summary>
		public Guid LastOperatorID { get; set; }
	}
}
