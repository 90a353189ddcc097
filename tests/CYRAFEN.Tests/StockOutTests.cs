/*
 * Sells stocked goods through the scanner and stock-out pages, then checks inventory, orders and
 * today's statistics. LogInWithStock builds on StockInTests to reach a fixed starting stock.
 * StockOut opens the scanner from the home tab, feeds it an inventory ID and goods name, and lets
 * FillAndSave enter the quantity, customer and payment. StockOutElevenGoods instead writes eleven
 * orders straight through StockOutService for the paging checks. Money follows the services' ×100
 * units, e.g. a presale price of 8.5 reads back as 850.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Api.Controls;
using CYRAFEN.Service;
using CYRAFEN.Views.Goods;
using Xamarin.Forms;
using Xunit;
using ZALNOVEX.Views.Order;
using ZALNOVEX.Views.Stastics;
using ZXing.Net.Mobile.Forms;

namespace CYRAFEN.Tests
{
    public class StockOutTests
    {
        /// <summary>
        /// 有库存的账号：苹果 30 斤（预售 8.50 元，成本 3 元，有条码），螺丝 100 个（预售 1 元），两个客户
        /// </summary>
        internal static App LogInWithStock()
        {
            var app = StockInTests.LogInWithWarehouses();
            // Only the apple carries a barcode. Its cost is set to 300 (3 yuan) just below, while
            // the screw keeps whatever cost its stock-in gave it.
            StockInTests.StockIn(app, "苹果", "水果", "斤", "一号仓", "A区", "30", "8.5", "6901234567890");
            StockInTests.StockIn(app, "螺丝", "五金", "个", "二号仓", "B区", "100", "1");
            BatchManageService.ChangeCostPrice(BatchManageService.GetBatchs("苹果", 0, 10).Single().ID, 300);
            CustomerService.Save(new Data.Customer { Name = "张三", Phone = "13500000001" });
            CustomerService.Save(new Data.Customer { Name = "李四", Phone = "13500000002" });
            return app;
        }

        /// <summary>
        /// 入库 11 种商品，再各出库 2 个给张三（11 张出库单）
        /// </summary>
        internal static void StockOutElevenGoods(string prefix)
        {
            StockInTests.StockInElevenGoods(prefix);
            var customer = CustomerService.Search("张三", 10, 0).Single().ID;
            // Reads up to 20 inventory rows for the prefix, enough for all eleven goods. Each row
            // is saved as a separate stock-out of 2 units, so eleven orders appear.
            foreach (var inventory in InventoryService.GetInventory(prefix, null, null, 0, 20))
            {
                inventory.SaleQuantity = 2;
                StockOutService.Save(new StockOutService.StockOutService_StockOutViewModel { CustomerID = customer, StockOutType = 10 }, new List<InventoryService_InventoryForStockOut> { inventory });
            }
        }

        /// <summary>
        /// 首页点“商品出库”，打开扫码页
        /// </summary>
        static ZXingScannerPage OpenScanner(App app)
        {
            var navigation = ((NavigationPage)app.MainPage).Navigation;
            // The pop is not awaited and the stack is read right away. The root is expected to be
            // Main, with the home page as its first child.
            navigation.PopToRootAsync();
            var home = ((Main)navigation.NavigationStack[0]).Children[0];
            UI.Tap(home, "商品出库");
            return UI.WaitPage<ZXingScannerPage>(app);
        }

        /// <summary>
        /// 在出库页填数量、选客户和付款方式后保存
        /// </summary>
        internal static void FillAndSave(App app, StockOutNew page, string quantity, string customer)
        {
            // The first BorderEntry on the page is taken as the quantity field.
            UI.Find<BorderEntry>(page).Text = quantity;
            UI.Tap(page.lbtag);
            var select = UI.WaitPage<CustomerSelect>(app);
            UI.Tap(select, customer);
            UI.WaitPage<StockOutNew>(app);
            // Payment is cash in both helper paths.
            UI.Pick(page.paytype, "现金");
            UI.Click(page, "确 认");
        }

        internal static void StockOut(App app, string goods, string quantity, string customer)
        {
            var inventory = InventoryService.GetInventory(goods, null, null, 0, 10).First();
            // The scanner is fed text of the form "inventory ID,goods name", after which
            // StockOutNew is expected to open for that row.
            OpenScanner(app).Scan(inventory.ID + "," + goods);
            FillAndSave(app, UI.WaitPage<StockOutNew>(app), quantity, customer);
            Assert.Equal("提示：出库成功", UI.LastAlert());
            // As with stock-in, the page closes after a delay, so the helper polls until
            // StockOutNew leaves the top.
            UI.WaitFor(() => !(UI.Top(app) is StockOutNew), "出库后返回");
        }

        [Fact]
        public void StockOutByQRCodeAndBySearchLowersInventory()
        {
            var app = LogInWithStock();
            StockOut(app, "苹果", "10", "张三");
            // The presale price 8.5 from the stock-in is recorded on the order line as 850.
            Assert.Equal(850, ReturnSIService.GetReturnList("", "苹果", null, null, 0, 10).Single().Details.Single().SalePrice);

            var scanner = OpenScanner(app);
            // The scanner's toolbar button opens a search list instead of scanning.
            UI.Toolbar(scanner);
            var select = UI.WaitPage<InventorySelect>(app);
            select.searchbar.Text = "螺丝";
            select.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain("苹果", UI.Texts(select));
            UI.Tap(select, "螺丝");
            // After the screw is selected, searching again and toggling select-all on and off
            // repeatedly must never leave two screw entries in Normal.Globe.inventoryData.
            select.searchbar.OnSearchButtonPressed();
            UI.Tap(select.CheckedAll);
            Assert.Single(Normal.Globe.inventoryData, i => i.Goods == "螺丝");
            UI.Tap(select.CheckedAll);
            UI.Tap(select.CheckedAll);
            Assert.Single(Normal.Globe.inventoryData, i => i.Goods == "螺丝");
            UI.Tap(select.CheckedAll);
            UI.Tap(select, "螺丝");
            UI.Click(select, "确 认");
            var page = UI.WaitPage<StockOutNew>(app);
            // The scanner must already be gone from the navigation stack when StockOutNew appears.
            Assert.DoesNotContain(scanner, page.Navigation.NavigationStack);
            FillAndSave(app, page, "150", "李四");
            // 150 screws exceed the 100 in stock, so saving fails with an insufficient-stock
            // error. The page stays open for the retry with 40.
            Assert.StartsWith("出错啦：商品出库失败", UI.LastAlert());
            Assert.Contains("库存不足", UI.LastAlert());
            UI.Find<BorderEntry>(page).Text = "40";
            UI.Click(page, "确 认");
            Assert.Equal("提示：出库成功", UI.LastAlert());

            // Apple: 30 − 10 = 20. Screws: 100 − 40 = 60.
            Assert.Equal(20, InventoryService.Search("苹果", 0, 10).Single().Quantity);
            Assert.Equal(60, InventoryService.Search("螺丝", 0, 10).Single().Quantity);

            StockInTests.StockInElevenGoods("丙");
            UI.Toolbar(OpenScanner(app));
            select = UI.WaitPage<InventorySelect>(app);
            UI.LoadMoreAfterANewSearch(select, select.searchbar, "丙");
        }

        [Fact]
        public void OrderManagementShowsOrdersAndTheirLines()
        {
            var app = LogInWithStock();
            StockOut(app, "苹果", "10", "张三");
            StockOut(app, "螺丝", "40", "李四");
            var manage = UI.Open(app, new OrderManage());
            var texts = UI.Texts(manage);
            // Customer names are listed with a leading space.
            Assert.Contains(" 张三", texts);
            Assert.Contains(" 李四", texts);
            manage.searchbar.Text = "螺丝";
            manage.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain(" 张三", UI.Texts(manage));
            UI.Tap(manage, "螺丝");
            var details = UI.WaitPage<OrderDetials>(app);
            Assert.Contains("螺丝", UI.Texts(details));
            // Spaces are stripped so that the quantity and unit can be matched as 40个.
            Assert.Contains("40个", UI.Text(details).Replace(" ", ""));

            StockOutElevenGoods("丙");
            manage = UI.Open(app, new OrderManage());
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
            // After paging, cellwap must appear exactly once among gid's children.
            Assert.Single(manage.gid.Children, c => c == manage.cellwap);
        }

        [Fact]
        public void SalesStatisticsOfToday()
        {
            var app = LogInWithStock();
            StockOut(app, "苹果", "10", "张三");
            StockOut(app, "螺丝", "40", "李四");
            var statistics = UI.Open(app, new SalesStatistics());
            UI.Click(statistics, "本日利润");
            // Expected from the two sales: 10 × 8.50 + 40 × 1 = 125 on costprice, and 125 less the
            // apple's cost of 10 × 3 = 95 on salestastic. Both labels are parsed after trimming
            // the trailing 元.
            Assert.Equal(125m, decimal.Parse(statistics.costprice.Text.TrimEnd('元')));
            Assert.Equal("2", statistics.ordercount.Text);
            Assert.Equal(95m, decimal.Parse(statistics.salestastic.Text.TrimEnd('元')));
            // Quantities may be shown with .0, which is removed before comparing.
            Assert.Contains(UI.All<Label>(statistics), l => l.Text.Replace(".0", "") == "苹果 x10斤");
            UI.Click(statistics, "确 定");
            Assert.Equal("2", statistics.ordercount.Text);
            statistics.searchbar.Text = "张三";
            statistics.searchbar.OnSearchButtonPressed();
            // Filtering by 张三 leaves only the apple order.
            Assert.Equal("1", statistics.ordercount.Text);
            foreach (var date in UI.All<DatePicker>(statistics))
                date.Date = DateTime.Today.AddYears(-1);
            UI.Click(statistics, "确 定");
            Assert.Equal("0", statistics.ordercount.Text);
        }
    }
}
