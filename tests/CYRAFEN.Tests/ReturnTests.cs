/*
 * Both tests share one scenario: 10 of 苹果 are stocked out to 张三, then 4 are returned to 二号仓 A区 and
 * 3 are booked as damage. The first test checks the inventory and the return lines. The second
 * checks the return and damage record pages. Both end with paging checks on extra goods named 丙,
 * and StockOutTests supplies the stock and the stock-out step.
 */
using System.Linq;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class ReturnTests
    {
        /// <summary>
        /// 出库 10 斤苹果后，在退货入库页把 4 斤退回二号仓、3 斤记为货损
        /// </summary>
        static App ReturnPartAndDamagePart()
        {
            var app = StockOutTests.LogInWithStock();
            StockOutTests.StockOut(app, "苹果", "10", "张三");
            // The stack is cleared back to the root Main, whose first tab holds the 退货入库 entry.
            var navigation = ((NavigationPage)app.MainPage).Navigation;
            navigation.PopToRootAsync();
            UI.Tap(((Main)navigation.NavigationStack[0]).Children[0], "退货入库");
            var list = UI.WaitPage<StockInT>(app);
            Assert.Contains("85.00", UI.Texts(list));
            // The list is searched by a barcode and must still show 苹果.
            list.searchbar.Text = "6901234567890";
            list.searchbar.OnSearchButtonPressed();
            Assert.Contains("苹果", UI.Texts(list));

            UI.Click(list, "退 货");
            var back = UI.WaitPage<StockInT_TH>(app);
            UI.Pick(back.warehouse, "二号仓");
            UI.Pick(back.bins, "A区");
            // 11 is above the 10 units stocked out and must be refused; 4 is accepted.
            back.quantity.Text = "11";
            UI.Click(back, "确 认");
            Assert.Contains("退回数量超过可退数量", UI.LastAlert());
            back.quantity.Text = "4";
            UI.Click(back, "确 认");
            Assert.Equal("提示：退货入库成功", UI.LastAlert());
            UI.WaitPage<StockInT>(app);

            // The damage form has two entries: the quantity first, then the remark that the damage
            // record must carry later.
            UI.Click(list, "货 损");
            var damage = UI.WaitPage<StockInT_HS>(app);
            var entries = UI.All<Layout_StyleNoneEntry>(damage).ToList();
            entries[0].Text = "3";
            entries[1].Text = "运输破损";
            UI.Click(damage, "确 认");
            Assert.Equal("提示：货损入库成功", UI.LastAlert());
            UI.WaitPage<StockInT>(app);
            return app;
        }

        [Fact]
        public void ReturnToStockRaisesInventoryAndDamageDoesNot()
        {
            var app = ReturnPartAndDamagePart();
            var apple = InventoryService.Search("苹果", 0, 10).Single();
            // The total must read 24 after the return of 4, and one 二号仓 row must hold exactly
            // those 4.
            Assert.Equal(24, apple.Quantity);
            Assert.Contains(InventoryService.GetInventoryDetail(apple.GoodsID).Inventory, i => i.Warehouse == "二号仓" && i.Quantity == 4);
            // The return line keeps the two amounts apart: ReturnQty is 4 and DamageQty is 3.
            var line = ReturnSIService.GetReturnList("", "苹果", null, null, 0, 10).Single().Details.Single();
            Assert.Equal(4, line.ReturnQty);
            Assert.Equal(3, line.DamageQty);

            TestServer.StorePngPhoto("苹果");
            // 3 of the 10 units (10 − 4 − 3) are neither returned nor damaged, and 苹果 must still
            // appear on the return form.
            var list = UI.Open(app, new StockInT());
            UI.Click(list, "退 货");
            Assert.Contains("苹果", UI.Texts(UI.WaitPage<StockInT_TH>(app)));
            UI.Back(app);
            StockOutTests.StockOutElevenGoods("丙");
            UI.LoadMoreAfterANewSearch(list, list.searchbar, "丙");
            Assert.Single(list.gid.Children, c => c == list.cellwap);
        }

        [Fact]
        public void ReturnAndDamageRecordsListAndDetails()
        {
            var app = ReturnPartAndDamagePart();
            var returns = UI.Open(app, new ReturnRecords());
            Assert.Contains("苹果", UI.Texts(returns));
            UI.Tap(returns, "苹果");
            var details = UI.WaitPage<ReturnDetials>(app);
            var text = UI.Text(details);
            // The details page must show the record number the service returns, together with the
            // warehouse 二号仓.
            Assert.Contains(ReturnRecordsService.GetReturnRecords("", null, null, null, 0, 10).Single().NO, text);
            Assert.Contains("二号仓", text);

            var damages = UI.Open(app, new GoodsDamage());
            Assert.Contains("苹果", UI.Texts(damages));
            UI.Tap(damages, "苹果");
            var damage = UI.WaitPage<GoodsDamageDetials>(app);
            var record = GoodsDamageRecordsService.GetGoodsDamageRecords("", "苹果", 0, null, null, 0, 10).Single();
            Assert.Equal("运输破损", record.Remarks);
            Assert.Contains(record.NO, UI.Text(damage));
            // The quantity is shown with its unit, as in 3斤, and the record's user name must
            // appear as well.
            Assert.Contains("3斤", UI.Texts(damage));
            Assert.Contains(record.UserName, UI.Texts(damage));

            StockOutTests.StockOutElevenGoods("丙");
            // For each stock-out line of the 丙 goods, one unit is returned to the first warehouse
            // and one is booked as damage. This gives both record pages rows to page through.
            var warehouse = PurchaseSIService.GetWarehouse().First().ID;
            foreach (var detail in ReturnSIService.GetReturnList("", "丙", null, null, 0, 20).SelectMany(r => r.Details))
            {
                ReturnSIService.ReturnStockIn(new ReturnSIService_StockInModel { StockOutDetailID = detail.StockOutDetailID, WarehouseID = warehouse, Quantity = 1 });
                ReturnSIService.DamageGoods(new ReturnSIService_DamageModel { StockOutDetailID = detail.StockOutDetailID, Quantity = 1 });
            }
            returns = UI.Open(app, new ReturnRecords());
            UI.LoadMoreAfterANewSearch(returns, returns.searchbar, "丙");
            damages = UI.Open(app, new GoodsDamage());
            UI.LoadMoreAfterANewSearch(damages, damages.searchbar, "丙");
        }
    }
}
