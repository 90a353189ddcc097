using System;
using CYRAFEN.Api;
using CYRAFEN.Service;
using CYRAFEN.Service.Common;
using Xunit;

namespace CYRAFEN.Tests
{
    public class AccountTests
    {
        [Fact]
        public void RegisterWithSmsCodeThenLogIn()
        {
            var phone = TestServer.NewPhone();
            UserService.RegisterPhoneVcode(phone);
            UserService.Register(phone, "pw1", TestServer.SentCode(phone, "注册"), 5);

            var user = ApiClient.Instance.Login(phone, "pw1");

            Assert.Equal(phone, user.account);
            Assert.Equal(user.id, UserService.GetUserInfo(phone).UserInfo.ID);
            Assert.Equal(phone, SaaSSystemService.GetUserByID(user.id).Account);
        }

        [Fact]
        public void WrongCodeAndWrongPasswordAreRefused()
        {
            var phone = TestServer.NewPhone();
            UserService.RegisterPhoneVcode(phone);
            var wrong = TestServer.SentCode(phone, "注册") == "000000" ? "111111" : "000000";
            Assert.Equal("验证码错误", Assert.Throws<Exception>(() => UserService.Register(phone, "pw", wrong, 5)).Message);
            Assert.Throws<Exception>(() => ApiClient.Instance.Login(phone, "pw"));

            UserService.Register(phone, "pw", TestServer.SentCode(phone, "注册"), 5);
            Assert.Equal("账号或密码错误", Assert.Throws<Exception>(() => ApiClient.Instance.Login(phone, "other")).Message);
        }

        [Fact]
        public void ForgottenPasswordIsResetWithItsCode()
        {
            var phone = TestServer.RegisterAndLogin("old");
            UserService.ModifyPasswordPhoneVcode(phone);
            Assert.Throws<Exception>(() => UserService.ModifyPassword(phone, "bad", "new"));

            Assert.True(UserService.ModifyPassword(phone, TestServer.SentCode(phone, "找回密码"), "new"));

            Assert.Throws<Exception>(() => ApiClient.Instance.Login(phone, "old"));
            Assert.Equal(phone, ApiClient.Instance.Login(phone, "new").account);
        }

        [Fact]
        public void NewAccountIsFreeEdition()
        {
            TestServer.RegisterAndLogin();

            Assert.False(SaaSPermissionService.GetUserPermissionByModuleName("商品管理"));
            Assert.True(SaaSPermissionService.GetUserPermissionByModuleName("采购入库"));
            Assert.NotEqual(30, Service.EditionOrder.EditionService.GetVipStateByApp().EditionLevel);
        }
    }
}
