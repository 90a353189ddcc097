// SaaS 服务器的替身：用户资料。
using System;
using System.Linq;
using CYRAFEN.Data;
using Newtonsoft.Json;

namespace CYRAFEN.Server
{
    public class SaaSSystemService : Service
    {
        public AccountUser GetUserByID(Guid id)
        {
            var user = Store.Users.FirstOrDefault(u => u.ID == id && u.AccountID == User.AccountID);
            if (user == null)
                return null;
            var copy = JsonConvert.DeserializeObject<AccountUser>(JsonConvert.SerializeObject(user));
            copy.Password = null;
            return copy;
        }

        public void SaveUser(AccountUser entity)
        {
            var user = Store.Users.FirstOrDefault(u => u.ID == entity.ID && u.AccountID == User.AccountID);
            if (user == null)
                throw new Exception("用户不存在");
            user.Name = entity.Name;
            user.Icon = entity.Icon;
            user.Phone = entity.Phone;
            user.EMail = entity.EMail;
            user.QQ = entity.QQ;
            user.Wechat = entity.Wechat;
            user.Tel = entity.Tel;
            user.Remark = entity.Remark;
            user.ModifyTime = DateTime.Now;
        }
    }
}
