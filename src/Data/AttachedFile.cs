using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Content linked to another record through SourceID and SourceType. Type defaults to a fixed
	/// string when unset.
	/// </summary>
	public class AttachedFile {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.AttachedFile";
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
		/// 来源ID
		/// </summary>
		public Guid SourceID { get; set; }

		/// <summary>
		/// ID
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 来源类型
		/// </summary>
		public Int32 SourceType { get; set; }

		/// <summary>
		/// 内容
		/// </summary>
		public String Content { get; set; }
	}
}
