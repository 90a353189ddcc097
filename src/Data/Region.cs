using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
	/// <summary>
	/// Region tree entry placed by the Root and ParentPath strings rather than by an ID. IsLeaf is
	/// stored, not computed.
	/// </summary>
	public class Region {
		private string _Type;
		[JsonProperty(PropertyName="$T")]
		public string Type {
			get {
				if(_Type == null) {
					_Type = "0ZALNOVEX.Region";
				}
				return _Type;
			}
			set {
				_Type = value;
			}
		}
		/// <summary>
		/// 根目录
		/// </summary>
		public string Root { get; set; }

		/// <summary>
		/// 当前分类 Path
		/// </summary>
		public string ParentPath { get; set; }

		/// <summary>
		/// 分类名称
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 是否没有子类
		/// </summary>
		public bool IsLeaf { get; set; }
	}
}
