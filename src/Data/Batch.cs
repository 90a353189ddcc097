using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// SupplierID, Expired and WarningQty are nullable, so JSON without them leaves them null
	/// rather than Guid.Empty, DateTime.MinValue or zero. Type falls back to a fixed string when
	/// null.
	/// </summary>
	public class Batch {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Batch";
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
		/// 供应商ID
		/// </summary>
		public Guid? SupplierID { get; set; }

		/// <summary>
		/// 到期日期
		/// </summary>
		public DateTime? Expired { get; set; }

		/// <summary>
		/// 名称
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// 成本价格
		/// </summary>
		public Int32 CostPrice { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 储位
		/// </summary>
		public String Location { get; set; }

		/// <summary>
		/// 可预售
		/// </summary>
		public Int32 PreSale { get; set; }

		/// <summary>
		/// 商品ID
		/// </summary>
		public Guid GoodsID { get; set; }

		/// <summary>
		/// 序列号
		/// </summary>
		public Int32 SequenceNO { get; set; }

		/// <summary>
		/// 库存预警
		/// </summary>
		public Int32? WarningQty { get; set; }
	}
}
