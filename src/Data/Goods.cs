using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data
{
    /// <summary>
    /// Goods record. Unlike the other records, CreateTime and IsDelete are nullable, so a missing
    /// value stays null and reads as neither true nor false. Tag is a string array here, not Guids.
    /// </summary>
    public class Goods
    {
        string _Type;

        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                // Default type name is supplied on first read and again after the setter assigns
                // null.
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.Goods";
                }
                return _Type;
            }
            set
            {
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
        /// 标签
        /// </summary>
        public String[] Tag { get; set; }

        /// <summary>
        /// 货品名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 货品编号
        /// </summary>
        public String Code { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public String Barcode { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public String Unit { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public Boolean? IsDelete { get; set; }

        /// <summary>
        /// 缩略图URL
        /// </summary>
        public String Thumbnail { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remarks { get; set; }
    }
}
