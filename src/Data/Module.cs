using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Module tree node. ParentID is a non-nullable Guid, so a missing parent reads as Guid.Empty
	/// rather than null. IsLeaf is stored, not derived from children.
	/// </summary>
	public class Module {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Module";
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
		/// 父模块ID
		/// </summary>
		public Guid ParentID { get; set; }

		/// <summary>
		/// 禁用
		/// </summary>
		public Boolean Disabled { get; set; }

		/// <summary>
		/// 模块名称
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// CreateTime
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime ModifyTime { get; set; }

		/// <summary>
		/// LastOperator
		/// </summary>
		public Guid LastOperatorID { get; set; }

		/// <summary>
		/// 修改人
		/// </summary>
		public String LastOperator { get; set; }

		/// <summary>
		/// isLeaf
		/// </summary>
		public Boolean IsLeaf { get; set; }
	}
}
