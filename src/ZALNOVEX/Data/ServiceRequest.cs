using System;
using Newtonsoft.Json;

namespace ZALNOVEX.Data
{ 
    /// <summary>
    /// 客服服务请求模型。
    /// <para>日期：2016年10月14日 星期五 上午10:10:00</para>
    /// </summary> 
    public class ServiceRequest
    {
        /// <summary>
        /// The backing field stays null until it is first read or set.
        /// </summary>
        private string _Type;
        /// <summary>
        /// 终端类型。
        /// </summary>
        [JsonProperty("$T")]
        public string Type
        {
            // When null, the getter stores and returns the default tag. The "$T" member therefore
            // always has a value when serialized, even after Type is set to null.
            get { return this._Type ?? (this._Type = @"0ZALNOVEX.ServiceRequest"); }
            set { this._Type = value; }
        }
        
        /// <summary>
        /// 无描述 @db.PK
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 无描述
        /// </summary>
        public Guid PartitionID { get; set; }

        /// <summary>
        /// 账户编码
        /// </summary>
        public Guid AccountID { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
 
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
    }
}
