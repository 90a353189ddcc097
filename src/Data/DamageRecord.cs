using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Damage entry tied to a goods item, a batch and an outbound document. UserName is a separate
	/// field from UserID, and nothing here keeps the two in step.
	/// </summary>
	public class DamageRecord {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.DamageRecord";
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
		/// 商品ID
		/// </summary>
		public Guid GoodsID { get; set; }

		/// <summary>
		/// 批次ID
		/// </summary>
		public Guid BatchID { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public Int32 Quantity { get; set; }

		/// <summary>
		/// 用户备注
		/// </summary>
		public String Remarks { get; set; }

		/// <summary>
		/// 操作时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 用户ID
		/// </summary>
		public Guid UserID { get; set; }

		/// <summary>
		/// 用户姓名
		/// </summary>
		public String UserName { get; set; }

		/// <summary>
		/// 出库单据ID
		/// </summary>
		public Guid StockOutID { get; set; }
	}
}
