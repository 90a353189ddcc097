/*
 * Names a group of goods for an account and gives its tags as strings, the same string-array type
 * as Goods.Tag, with a "$T" type tag for JSON.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	public class GoodsGroup {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				// The default tag is filled in on the first null read.
				if(_Type == null) {
					_Type = "0ZALNOVEX.GoodsGroup";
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
		/// 分组名称
		/// </summary>
		public String GroupName { get; set; }

		/// <summary>
		/// 标签
		/// </summary>
		public String[] Tag { get; set; }
	}
}
