/*
 * Drives stock-in through the app's pages the way a user would, then checks the results through
 * the service classes. LogInWithWarehouses and StockInElevenGoods set up data directly through
 * services. StockIn instead fills the StockInC page field by field, so tests here and in other
 * classes chain them: log in, create warehouses and bins, then stock in. Prices typed in yuan come
 * back from the services multiplied by 100, e.g. 5.5 becomes 550. Each test starts from a freshly
 * registered account, so its counts and searches see only the data it creates.
 */
using System;
using System.IO;
using System.Linq;
using CYRAFEN.Service;
using CYRAFEN.Views.Bin;
using CYRAFEN.Views.SupplierAndCost;
using CYRAFEN.Views.Warehouse;
using Plugin.Media;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class StockInTests
    {
        /// <summary>
        /// 新账号，两个仓库，一号仓里两个库位
        /// </summary>
        internal static App LogInWithWarehouses()
        {
            string phone;
            var app = UI.LogIn(out phone);
            WarehouseService.Save(new Data.Warehouse { Name = "一号仓" });
            WarehouseService.Save(new Data.Warehouse { Name = "二号仓" });
            // Every warehouse the service returns, so both of them, gets its own A区 and B区. Other
            // tests stock into B区 of 二号仓 and rely on this.
            foreach (var warehouse in PurchaseSIService.GetWarehouse())
            {
                BinService.Save(new Data.Bin { Name = "A区", WarehouseID = warehouse.ID });
                BinService.Save(new Data.Bin { Name = "B区", WarehouseID = warehouse.ID });
            }
            return app;
        }

        /// <summary>
        /// 用服务在一号仓入库 11 种商品（prefix01…prefix11，各 10 个）
        /// </summary>
        internal static void StockInElevenGoods(string prefix)
        {
            // Single fails the setup if the account has no warehouse named 一号仓, or more than one.
            var warehouse = PurchaseSIService.GetWarehouse().Single(w => w.Name == "一号仓");
            // D2 pads the index to two digits, so prefix 丙 gives 丙01 … 丙11. Eleven goods are one
            // more than a ten-row page, which the paging checks need. PreSale 100 is 1 yuan in the
            // service's ×100 units.
            for (var i = 1; i <= 11; i++)
                PurchaseSIService.StockIn(new Data.Goods { Name = prefix + i.ToString("D2"), Unit = "个" },
                    new PurchaseSIService_StockInModel { WarehouseID = warehouse.ID, Quantity = 10, PreSale = 100 }, new string[0], new Guid[0]);
        }

        /// <summary>
        /// 像用户那样在采购入库页入库：商品名称（新商品时加一个标签和单位）、仓库、库位、数量、预售价，可带条码
        /// </summary>
        internal static void StockIn(App app, string goods, string tag, string unit, string warehouse, string bin, string quantity, string price, string barcode = null)
        {
            var page = UI.Open(app, new StockInC());
            page.goodsname.Text = goods;
            // Losing focus lets the page react to the entered name before the tags and unit are
            // inspected below.
            page.goodsname.Unfocus();
            if (barcode != null)
                page.brcode.Text = barcode;
            // The label page is visited only when btnLayout does not already show the tag, so
            // stocking in the same goods again keeps a single tag.
            if (tag != null && !UI.Texts(page.btnLayout).Contains(tag))
            {
                UI.Tap(page.lbtag);
                var labels = UI.WaitPage<LabelSelect>(app);
                // An existing label is tapped. Otherwise the toolbar button opens an entry to
                // create the label, and 确 定 saves it.
                if (UI.Texts(labels).Contains(tag))
                    UI.Tap(labels, tag);
                else
                {
                    UI.Toolbar(labels);
                    UI.Find<Entry>(labels).Text = tag;
                    UI.Click(labels, "确 定");
                }
                // Back returns to the stock-in page, and waiting for StockInC makes sure the
                // navigation has finished before the unit is read.
                UI.Back(app);
                UI.WaitPage<StockInC>(app);
            }
            // The unit selector is opened only when the page shows a different unit, e.g. for a
            // new goods.
            if (page.labunit.Text != unit)
            {
                UI.Tap(page.labunit);
                UI.Tap(page, unit);
                UI.Click(page, "确 定");
            }
            UI.Pick(page.warehouse, warehouse);
            UI.Pick(page.bins, bin);
            page.quantity.Text = quantity;
            page.price.Text = price;
            UI.Click(page, "确 认");
            // The exact alert text is asserted, so any failure alert stops the helper here rather
            // than at the later wait.
            Assert.Equal("提示：入库成功", UI.LastAlert());
            // The page closes itself after a delay, so the helper polls until StockInC is no
            // longer on top.
            UI.WaitFor(() => !(UI.Top(app) is StockInC), "入库后返回");
        }

        [Fact]
        public void PurchaseStockInRaisesInventory()
        {
            var app = LogInWithWarehouses();
            var page = UI.Open(app, new StockInC());
            // Validation order: an empty name is reported first, then a zero quantity, before the
            // warehouse, bin or price are looked at.
            UI.Click(page, "确 认");
            Assert.Equal("提示：请填写商品名称", UI.LastAlert());
            page.goodsname.Text = "苹果";
            page.quantity.Text = "0";
            UI.Click(page, "确 认");
            Assert.Equal("提示：入库数量不可为0", UI.LastAlert());
            UI.Pick(page.warehouse, "一号仓");
            // The page has two 添加 labels. The last one opens the bin page and the first opens the
            // warehouse page, so their order in the element tree matters.
            UI.Tap(UI.All<Label>(page).Last(l => l.Text == "添加"));
            var bin = UI.WaitPage<BinAdd>(app);
            bin.binname.Text = "C区";
            // No confirm is pressed: the test expects leaving BinAdd to have saved C区 and selected
            // it in the bin picker.
            UI.Back(app);
            UI.WaitPage<StockInC>(app);
            Assert.Equal("C区", page.bins.Items[page.bins.SelectedIndex]);
            UI.Tap(UI.All<Label>(page).First(l => l.Text == "添加"));
            var warehouse = UI.WaitPage<WarehouseDetails>(app);
            warehouse.warehousename.Text = "三号仓";
            UI.Tap(warehouse.regionLab);
            UI.Pick(UI.WaitPage<CustomerRegion>(app).pkSHENG, "广东省");
            // Two Backs leave the region picker and the warehouse page. The service check then
            // expects 三号仓 to be stored with its region.
            UI.Back(app);
            UI.Back(app);
            Assert.Equal("广东省", WarehouseService.Search("三号", 10, 0).Single().Region);
            page.quantity.Text = "5";
            // A lone dot is not a number and yields the price-format alert.
            page.price.Text = ".";
            UI.Click(page, "确 认");
            Assert.Equal("提示：价格格式不正确", UI.LastAlert());
            // The queued path does not exist, so choosing 相册上传 in the action sheet makes the photo
            // upload fail with an error alert.
            CrossMedia.Current.Photos.Enqueue(Path.GetTempFileName() + ".missing");
            UI.Answer("相册上传");
            UI.Tap(UI.Find<Image>(page, i => i.Source is FileImageSource f && f.File == "Upload.png"));
            Assert.StartsWith("出错啦：上传照片失败", UI.LastAlert());
            // Leaves this page unsaved; the real stock-ins follow through the helper.
            UI.Back(app);

            // Two batches of the same goods go into different bins. That gives 30 + 20 = 50 in
            // total, one row per bin and one tag, with prices 5.5 and 6 stored as 550 and 600.
            StockIn(app, "苹果", "水果", "斤", "一号仓", "A区", "30", "5.5");
            StockIn(app, "苹果", "水果", "斤", "一号仓", "B区", "20", "6");
            var apple = InventoryService.Search("苹果", 0, 10).Single();
            Assert.Equal(50, apple.Quantity);
            var rows = InventoryService.GetInventoryDetail(apple.GoodsID).Inventory;
            // Rows are sorted before comparing, so the order the service returns them in does not
            // matter.
            Assert.Equal(new[] { "A区:30", "B区:20" }, rows.Select(r => r.Bin + ":" + r.Quantity).OrderBy(r => r));
            var goods = GoodsInfoService.GetGoodsInfoList("苹果", null, "", "", 10, 0).Single();
            Assert.Equal(new[] { "水果" }, goods.Tag);
            Assert.Equal(new[] { 550, 600 }, goods.Batch.Select(b => b.PreSale));
        }

        [Fact]
        public void PurchaseRecordsListAndDetails()
        {
            var app = LogInWithWarehouses();
            StockIn(app, "苹果", "水果", "斤", "一号仓", "A区", "30", "5");
            StockIn(app, "螺丝", "五金", "个", "二号仓", "B区", "100", "1");
            var records = UI.Open(app, new ProcurementRecords());
            var texts = UI.Texts(records);
            Assert.Contains("苹果", texts);
            Assert.Contains("螺丝", texts);
            // Both stock-ins fall on today, and two distinct record numbers show that each one
            // produced its own record.
            var numbers = PurchaseRecordsService.GetPurchaseRecords("", null, "", DateTime.Today, DateTime.Today, 0, 10).Select(r => r.NO).ToList();
            Assert.Equal(2, numbers.Distinct().Count());

            // Searching by the screw record's number must hide the apple record.
            records.searchbar.Text = PurchaseRecordsService.GetPurchaseRecords("螺丝", null, "", null, null, 0, 10).Single().NO;
            records.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain("苹果", UI.Texts(records));
            UI.Tap(records, "螺丝");
            var details = UI.WaitPage<ProcurementRecordsDetails>(app);
            var detailTexts = UI.Text(details);
            // numbers[0] is expected in the screw's details, so the test relies on today's list
            // putting the later record first.
            Assert.Contains(numbers[0], detailTexts);
            Assert.Contains("二号仓", detailTexts);
            Assert.Contains("100", detailTexts);
        }

        [Fact]
        public void SupplierAndCostOfABatch()
        {
            var app = LogInWithWarehouses();
            SupplierService.Save(new Data.Supplier { Name = "华南五金" });
            StockIn(app, "螺丝", "五金", "个", "一号仓", "A区", "100", "1");
            var manage = UI.Open(app, new SupplierAndCostManage());
            UI.Tap(manage, "螺丝");
            var update = UI.WaitPage<UpdateSupplierAndCost>(app);
            // 0.35 yuan is expected back as CostPrice 35.
            update.price.Text = "0.35";
            UI.Tap(update.supplierselect);
            var select = UI.WaitPage<SelectSupplier>(app);
            UI.Tap(select, "华南五金");
            UI.WaitPage<UpdateSupplierAndCost>(app);
            // Back on the update page, the chosen supplier name replaces the selector text.
            Assert.Equal("华南五金", update.supplierselect.Text);
            UI.Click(update, "确 认");
            Assert.Equal("提示：保存信息成功", UI.LastAlert());
            UI.WaitPage<SupplierAndCostManage>(app);

            var batch = BatchManageService.GetBatchs("螺丝", 0, 10).Single();
            Assert.Equal(35, batch.CostPrice);
            Assert.Equal("华南五金", batch.SupplierName);
            Assert.Contains("0.35", UI.Text(manage));

            StockInElevenGoods("丙");
            // Eleven 丙 goods check paging on the cost list with the default page size of 10.
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
            for (var i = 1; i <= 13; i++)
                SupplierService.Save(new Data.Supplier { Name = "丙" + i.ToString("D2") });
            var suppliers = UI.Open(app, new SelectSupplier());
            // Thirteen suppliers fill a 12-row page plus one row on the second page.
            UI.LoadMoreAfterANewSearch(suppliers, suppliers.searchbar, "丙", 12);
        }
    }
}
