using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data
{
    /// <summary>
    /// User record exchanged as JSON through Newtonsoft; the "$T" property carries a fixed type
    /// name.
    /// </summary>
    public class AccountUser
    {
        /// <summary>
        /// Null here means "not set"; the getter then substitutes the default name.
        /// </summary>
        string _Type;
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            // Lazy default: the first read of an unset Type stores the fixed name and returns it,
            // so serialization always writes a non-null "$T".
            get
            {
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.AccountUser";
                }
                return _Type;
            }
            // Any value is accepted as is. Assigning null does not stick, because the next read
            // replaces it with the default again.
            set
            {
                _Type = value;
            }
        }
        /// <summary>
        /// 商户ID
        /// </summary>
        public Guid AccountID { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 账号
        /// </summary>
        public String Account { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public byte[] Password { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        public Guid OrgUnitGroupID { get; set; }

        /// <summary>
        /// 连接Tag
        /// </summary>
        public String SessionTag { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 是否Admin
        /// </summary>
        public Boolean IsAdmin { get; set; }

        /// <summary>
        /// 是否禁用
        /// </summary>
        public Boolean Disabled { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public Boolean IsDelete { get; set; }

        /// <summary>
        /// 模块权限
        /// </summary>
        public Guid[] ModuleID { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public String NO { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public String Phone { get; set; }

        /// <summary>
        /// E-Mail
        /// </summary>
        public String EMail { get; set; }

        /// <summary>
        /// QQ
        /// </summary>
        public String QQ { get; set; }

        /// <summary>
        /// 微信
        /// </summary>
        public String Wechat { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public String Icon { get; set; }

        /// <summary>
        /// 座机
        /// </summary>
        public String Tel { get; set; }

        /// <summary>
        /// 密保问题
        /// </summary>
        public String Question { get; set; }

        /// <summary>
        /// 密保答案
        /// </summary>
        public String Answer { get; set; }

        /// <summary>
        /// LastLoginIP
        /// </summary>
        public String LastLoginIP { get; set; }
    }
}
