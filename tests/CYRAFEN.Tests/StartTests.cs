using CYRAFEN.Host;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class StartTests
    {
        [Fact]
        public void LogInOpensMainWithFourTabs()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var main = (Main)((NavigationPage)app.MainPage).RootPage;
            Assert.Equal(new[] { "首页", "记录", "库存", "用户" }, main.Children.Select(p => p.Title));
        }
    }
}
