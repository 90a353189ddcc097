using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Supplier record shaped like Customer, but with CompanyAddress in place of Address. Tag is a
	/// Guid array, unlike the string tags on Goods. Disabled and IsDelete are independent flags.
	/// </summary>
	public class Supplier {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// Lazily fills the default type name, so a null from the setter is replaced on the
				// next read.
				if(_Type == null) {
					_Type = "0ZALNOVEX.Supplier";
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
		/// 禁用
		/// </summary>
		public Boolean Disabled { get; set; }

		/// <summary>
		/// 删除
		/// </summary>
		public Boolean IsDelete { get; set; }

		/// <summary>
		/// 编号
		/// </summary>
		public String NO { get; set; }

		/// <summary>
		/// 姓名
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// 公司名称
		/// </summary>
		public String CompanyName { get; set; }

		/// <summary>
		/// 手机
		/// </summary>
		public String Phone { get; set; }

		/// <summary>
		/// 座机
		/// </summary>
		public String Tel { get; set; }

		/// <summary>
		/// E-mail
		/// </summary>
		public String Email { get; set; }

		/// <summary>
		/// 区域
		/// </summary>
		public String Region { get; set; }

		/// <summary>
		/// 公司地址
		/// </summary>
		public String CompanyAddress { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 标签
		/// </summary>
		public Guid[] Tag { get; set; }

		/// <summary>
		/// 税号
		/// </summary>
		public String TaxID { get; set; }

		/// <summary>
		/// 邮编
		/// </summary>
		public String Postcode { get; set; }
	}
}
