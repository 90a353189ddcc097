using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Payment record for an edition. PayState, PayWay and PayChannel are raw Int32 values here,
	/// while StockOut uses a PayWay enum. PayPrice is whole numbers only. PayTime is non-nullable,
	/// so an order without it reads DateTime.MinValue.
	/// </summary>
	public class EditionOrder {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.EditionOrder";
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
		/// 支付状态
		/// </summary>
		public Int32 PayState { get; set; }

		/// <summary>
		/// 单据号
		/// </summary>
		public String OrderNO { get; set; }

		/// <summary>
		/// 支付方式
		/// </summary>
		public Int32 PayWay { get; set; }

		/// <summary>
		/// 支付渠道
		/// </summary>
		public Int32 PayChannel { get; set; }

		/// <summary>
		/// 支付时间
		/// </summary>
		public DateTime PayTime { get; set; }

		/// <summary>
		/// 版本ID
		/// </summary>
		public Guid EditionID { get; set; }

		/// <summary>
		/// 支付描述
		/// </summary>
		public String PayContent { get; set; }

		/// <summary>
		/// 支付金额
		/// </summary>
		public Int32 PayPrice { get; set; }

		/// <summary>
		/// 购买时长
		/// </summary>
		public Int32 TimeLength { get; set; }

		/// <summary>
		/// 付款人ID号
		/// </summary>
		public String PayerID { get; set; }

		/// <summary>
		/// 订单号
		/// </summary>
		public String Out_TradeNo { get; set; }

		/// <summary>
		/// 支付记录
		/// </summary>
		public String PayStatus { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 用户ID
		/// </summary>
		public Guid UserID { get; set; }
	}
}
