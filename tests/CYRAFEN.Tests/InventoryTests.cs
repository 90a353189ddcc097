/*
 * Covers the inventory list, the warehouse transfer page and the warning pages. All start from the
 * same stock: 苹果 in 一号仓, 30 in A区 and 20 in B区. InventoryIn looks up a row ID by bin, so the tests
 * can build the text a QR scan returns. Each test checks a page first and then the stored rows
 * through the services.
 */
using System;
using System.Linq;
using CYRAFEN.Service;
using CYRAFEN.Trans.Trans_Layout;
using CYRAFEN.Views.Inventory;
using Xamarin.Forms;
using Xunit;
using ZALNOVEX.Trans.Trans_Layout;
using ZALNOVEX.Views.Inventory;
using ZXing.Net.Mobile.Forms;

namespace CYRAFEN.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// 苹果入库两次：一号仓 A区 30 斤，一号仓 B区 20 斤
        /// </summary>
        static App LogInWithApplesInTwoBins()
        {
            var app = StockInTests.LogInWithWarehouses();
            StockInTests.StockIn(app, "苹果", "水果", "斤", "一号仓", "A区", "30", "8");
            StockInTests.StockIn(app, "苹果", "水果", "斤", "一号仓", "B区", "20", "8");
            return app;
        }

        /// <summary>
        /// Returns the ID of the 苹果 row in the given bin. Single throws if that bin has no such row
        /// or more than one.
        /// </summary>
        static Guid InventoryIn(string bin) => InventoryService.GetInventory("苹果", null, null, 0, 10).Single(i => i.Bin == bin).ID;

        [Fact]
        public void InventorySearchByTextAndQRCodeWithDetails()
        {
            var app = LogInWithApplesInTwoBins();
            StockInTests.StockIn(app, "螺丝", "五金", "个", "一号仓", "A区", "100", "1");
            GoodsInfoService.SaveGoods(new Data.Goods { Name = "梨" }, new string[0]);
            var manage = UI.Open(app, new InventoryManage());
            Assert.Contains("苹果", UI.Texts(manage));

            UI.Toolbar(manage);
            // The scanner is fed the row ID and the goods name joined by a comma. The list must
            // then narrow to 苹果 and leave out 螺丝.
            UI.WaitPage<ZXingScannerPage>(app).Scan(InventoryIn("B区") + ",苹果");
            UI.WaitPage<InventoryManage>(app);
            manage.searchbar.OnSearchButtonPressed();
            Assert.Contains("苹果", UI.Texts(manage));
            Assert.DoesNotContain("螺丝", UI.Texts(manage));
            UI.Tap(manage, "苹果");
            var details = UI.WaitPage<InventoryDetails>(app);
            // The details page lists the rows per bin, so both bins and both quantities, 30 and
            // 20, must appear.
            var texts = UI.Text(details);
            Assert.Contains("A区", texts);
            Assert.Contains("B区", texts);
            Assert.Contains("30", texts);
            Assert.Contains("20", texts);

            UI.Back(app);
            // The alert count is taken before the search, so equal counts prove that searching by
            // name raised no alert.
            var alerts = UI.AlertCount();
            manage.searchbar.Text = "螺丝";
            manage.searchbar.OnSearchButtonPressed();
            Assert.Equal(alerts, UI.AlertCount());
            Assert.Contains("螺丝", UI.Texts(manage));
            // Eleven goods named with 丙 feed the load-more check. Afterwards cellwap must appear
            // in gid.Children exactly once.
            StockInTests.StockInElevenGoods("丙");
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
            Assert.Single(manage.gid.Children, c => c == manage.cellwap);
        }

        [Fact]
        public void WarehouseTransferMovesPartOfAnInventory()
        {
            var app = LogInWithApplesInTwoBins();
            var transfer = UI.Open(app, new WarehouseTransfer());
            // 扫码添加 is queued before the toolbar tap, so the add choice is answered with scanning.
            UI.Answer("扫码添加");
            UI.Toolbar(transfer);
            UI.WaitPage<ZXingScannerPage>(app).Scan(InventoryIn("A区") + ",苹果");
            UI.WaitPage<WarehouseTransfer>(app);
            Assert.Contains("苹果", UI.Texts(transfer));
            // The first picker sets the target warehouse and the second the target bin.
            var pickers = UI.All<Layout_StyleNonePicker>(transfer).ToList();
            UI.Pick(pickers[0], "二号仓");
            UI.Pick(pickers[1], "B区");
            var quantity = UI.All<Layout_StyleNoneEntry>(transfer).First();
            // 31 is more than the 30 in A区 and must be refused; 12 fits.
            quantity.Text = "31";
            UI.Click(transfer, "确 认");
            Assert.Equal("提示：调拨量溢出", UI.LastAlert());
            quantity.Text = "12";
            UI.Click(transfer, "确 认");
            Assert.Equal("提示：调拨成功", UI.LastAlert());

            // The sorted rows after the move: A区 drops from 30 to 18 (30 − 12), B区 of 一号仓 keeps
            // 20, and 二号仓 B区 holds the 12 moved in.
            var rows = InventoryService.GetInventory("苹果", null, null, 0, 10);
            Assert.Equal(new[] { "一号仓A区:18", "一号仓B区:20", "二号仓B区:12" }, rows.Select(r => r.Warehouse + r.Bin + ":" + r.Quantity).OrderBy(r => r));
        }

        [Fact]
        public void WarningSettingsMakeWarningRecords()
        {
            var app = LogInWithApplesInTwoBins();
            GoodsInfoService.SaveGoods(new Data.Goods { Name = "梨" }, new string[0]);
            TestServer.StorePngPhoto("苹果");
            var setting = UI.Open(app, new GoodsWarnningSetting());
            UI.Tap(setting, "苹果");
            var details = UI.WaitPage<GoodsWarnningSettingDetails>(app);
            // The quantity entry is the first one with a numeric keyboard. Each value, first -1
            // and then 60, is followed by Unfocus, and only the final 60 must be saved.
            var quantity = UI.All<Layout_StyleNoneEntry>(details).First(e => e.Keyboard == Keyboard.Numeric);
            quantity.Text = "-1";
            quantity.Unfocus();
            quantity.Text = "60";
            quantity.Unfocus();
            var expired = UI.All<DatePicker>(details).First();
            // The expiry is set to yesterday, and one batch must later carry that date as Expired.
            expired.Date = DateTime.Today.AddDays(-1);
            expired.Unfocus();
            UI.Click(details, "确 认");
            Assert.Equal("提示：设置成功", UI.LastAlert());
            var batches = GoodsWarningService.GetWarningList("苹果", null, null, 0, 0, 10).Single().Batch;
            Assert.Contains(batches, b => b.WarningQty == 60 && b.Expired == DateTime.Today.AddDays(-1));

            var warning = UI.Open(app, new GoodsWarning());
            // The tab titles carry counts. One goods is under the quantity warning, since 60 is
            // above 30, 20 and their sum of 50. One goods is expired. 梨, saved without stock, is
            // under the no-stock tab.
            Assert.Equal(new[] { "数量预警(1)", "过期商品(1)", "无库存商品" }, warning.Children.Select(p => p.Title));
            Assert.Contains("苹果", UI.Texts(warning.Children[0]));
            warning.CurrentPage = warning.Children[1];
            Assert.Contains("苹果", UI.Texts(warning.Children[1]));
            warning.CurrentPage = warning.Children[2];
            Assert.Contains("梨", UI.Texts(warning.Children[2]));

            StockInTests.StockInElevenGoods("丙");
            UI.LoadMoreAfterANewSearch(setting, setting.searchbar, "丙");
        }
    }
}
