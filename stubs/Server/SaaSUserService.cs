// SaaS 服务器的替身：账号注册、登录、找回密码。
using System;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_ViewModel;

namespace CYRAFEN.Server
{
    public class SaaSUserService : Service
    {
        [Anonymous]
        public UserInfo Login(string account, string password)
        {
            var user = Store.FindUser(account, password);
            if (user == null)
                throw new Exception("账号或密码错误");
            if (user.Disabled)
                throw new Exception("账号已禁用");
            return new UserInfo { id = user.ID, name = user.Name, account = user.Account };
        }

        [Anonymous]
        public string RegisterPhoneVcode(string phone)
        {
            if (string.IsNullOrWhiteSpace(phone))
                throw new Exception("请填写手机号码");
            if (Store.Users.Any(u => u.Account == phone))
                throw new Exception("该手机号已注册");
            Store.Sms.SendCode(phone, "注册");
            return "验证码已发送";
        }

        [Anonymous]
        public string ForgotPasswordPhoneVcode(string phone)
        {
            if (!Store.Users.Any(u => u.Account == phone))
                throw new Exception("该手机号未注册");
            Store.Sms.SendCode(phone, "找回密码");
            return "验证码已发送";
        }

        [Anonymous]
        public void Register(string phone, string password, string vaildCode, int channel)
        {
            if (string.IsNullOrWhiteSpace(password))
                throw new Exception("请填写密码");
            if (Store.Users.Any(u => u.Account == phone))
                throw new Exception("该手机号已注册");
            Store.Sms.Verify(phone, "注册", vaildCode);
            var free = Store.Editions.First(e => e.EditionLevel == Store.FreeLevel);
            var account = new Account { ID = Guid.NewGuid(), PartitionID = Guid.NewGuid(), Phone = phone, ShortName = phone, EditionsID = free.ID, ExpireDay = DateTime.MaxValue, CreateTime = DateTime.Now, UpdateTime = DateTime.Now };
            Store.Accounts.Add(account);
            Store.Channels[account.ID] = channel;
            Store.AccountProfiles.Add(new AccountProfile { AccountID = account.ID, Currency = 10, CurrencyAccuracy = 2, QuantityAccuracy = 0 });
            Store.Users.Add(new AccountUser { ID = Guid.NewGuid(), AccountID = account.ID, Account = phone, Phone = phone, Name = phone, Password = Store.Hash(password), IsAdmin = true, CreateTime = DateTime.Now, ModifyTime = DateTime.Now });
        }

        [Anonymous]
        public bool UserPassWordEditByForgot(string account, string valimark, string newpassword)
        {
            var user = Store.Users.FirstOrDefault(u => u.Account == account);
            if (user == null)
                throw new Exception("该手机号未注册");
            if (string.IsNullOrWhiteSpace(newpassword))
                throw new Exception("请填写密码");
            Store.Sms.Verify(account, "找回密码", valimark);
            user.Password = Store.Hash(newpassword);
            user.ModifyTime = DateTime.Now;
            return true;
        }

        [Anonymous]
        public UserService_Info GetUserInfo(string account)
        {
            var user = Store.Users.FirstOrDefault(u => u.Account == account);
            if (user == null)
                return null;
            var profile = Store.AccountProfiles.First(p => p.AccountID == user.AccountID);
            var info = new UserService_Info();
            info.UserInfo = new UserService_UserInfo { AccountID = user.AccountID, ID = user.ID, Name = user.Name, IsAdmin = user.IsAdmin };
            info.AccountProfile = new UserService_AccountProfile { Currency = profile.Currency, CurrencyAccuracy = profile.CurrencyAccuracy, CurrencyStyle = profile.CurrencyStyle, QuantityAccuracy = profile.QuantityAccuracy, QuantityStyle = profile.QuantityStyle, CurrencyUnit = profile.CurrencyUnit.ToString() };
            return info;
        }
    }
}
