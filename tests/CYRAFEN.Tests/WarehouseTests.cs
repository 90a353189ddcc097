/*
 * Manages warehouses and bins through their list and detail pages, then checks the stored data
 * through the services. AddWarehouse and AddBin open the detail page from the list's toolbar, fill
 * it in, confirm, and wait for the list to return. Actions on a list row go through an action
 * sheet. Each tap is therefore preceded by Answer with the chosen option, and a deletion by a
 * second true answer for its confirmation. Disabled warehouses and bins drop out of the choices
 * given by PurchaseSIService and BinService but stay in the management lists.
 */
using System.Linq;
using CYRAFEN.Service;
using CYRAFEN.Views.Bin;
using CYRAFEN.Views.Warehouse;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class WarehouseTests
    {
        /// <summary>
        /// 在仓库管理页新增一个仓库：名称、地区（省市区）、地址
        /// </summary>
        static void AddWarehouse(App app, WarehouseManage manage, string name, params string[] region)
        {
            UI.Toolbar(manage);
            var details = UI.WaitPage<WarehouseDetails>(app);
            details.warehousename.Text = name;
            // The address is derived from the name, e.g. 一号仓路1号.
            details.address.Text = name + "路1号";
            UI.Tap(details.regionLab);
            var picker = UI.WaitPage<CustomerRegion>(app);
            // region must hold a province, city and district; with fewer than three entries the
            // indexing throws.
            UI.Pick(picker.pkSHENG, region[0]);
            UI.Pick(picker.pkSHI, region[1]);
            UI.Pick(picker.pkQU, region[2]);
            // Leaving the picker writes the three parts into regionLab, joined without separators.
            UI.Back(app);
            Assert.Equal(region[0] + region[1] + region[2], details.regionLab.Text);
            UI.Click(details, "确 认");
            Assert.Equal("提示：保存仓库信息成功", UI.LastAlert());
            UI.WaitPage<WarehouseManage>(app);
        }

        [Fact]
        public void WarehouseManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var manage = UI.Open(app, new WarehouseManage());
            UI.Toolbar(manage);
            UI.Click(UI.WaitPage<WarehouseDetails>(app), "确 认");
            // An empty name is rejected before anything is saved.
            Assert.Equal("提示：请填写仓库名称", UI.LastAlert());
            UI.Back(app);

            AddWarehouse(app, manage, "一号仓", "广东省", "广州市", "天河区");
            AddWarehouse(app, manage, "二号仓", "北京市", "市辖区", "海淀区");
            Assert.Contains("一号仓", UI.Texts(manage));
            Assert.Contains("二号仓", UI.Texts(manage));
            Assert.Equal("广东省广州市天河区", WarehouseService.Search("一号", 10, 0).Single().Region);

            // 查看并改名、停用
            UI.Answer("查看");
            UI.Tap(manage, "一号仓");
            var details = UI.WaitPage<WarehouseDetails>(app);
            Assert.Equal("广东省广州市天河区", details.regionLab.Text);
            details.warehousename.Text = "一号总仓";
            // Turning the switch on disables the warehouse. The list then shows 禁用, and
            // GetWarehouse returns only 二号仓.
            details.switchs.IsToggled = true;
            UI.Click(details, "确 认");
            UI.WaitPage<WarehouseManage>(app);
            Assert.Contains("一号总仓", UI.Texts(manage));
            Assert.Contains("禁用", UI.Texts(manage));
            Assert.Equal(new[] { "二号仓" }, PurchaseSIService.GetWarehouse().Select(w => w.Name));

            // 搜索、删除
            manage.searchbar.Text = "二号";
            manage.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain("一号总仓", UI.Texts(manage));
            // The first answer picks 删除 in the action sheet, and the second confirms the deletion.
            UI.Answer("删除");
            UI.Answer(true);
            UI.Tap(manage, "二号仓");
            // The removal is awaited by polling, because the list is refreshed after the tap
            // returns.
            UI.WaitFor(() => !UI.Texts(manage).Contains("二号仓"), "删除后列表");
            Assert.Empty(WarehouseService.Search("二号", 10, 0));

            for (var i = 1; i <= 11; i++)
                WarehouseService.Save(new Data.Warehouse { Name = "丙" + i.ToString("D2") });
            // Eleven 丙 warehouses, one more than a page.
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
        }

        static void AddBin(App app, BinManage manage, string name, string warehouse)
        {
            UI.Toolbar(manage);
            var add = UI.WaitPage<BinAdd>(app);
            add.binname.Text = name;
            UI.Pick(add.warehouse, warehouse);
            UI.Click(add, "确 认");
            Assert.Equal("提示：保存库位信息成功", UI.LastAlert());
            UI.WaitPage<BinManage>(app);
        }

        [Fact]
        public void BinManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            WarehouseService.Save(new Data.Warehouse { Name = "一号仓" });
            WarehouseService.Save(new Data.Warehouse { Name = "二号仓" });
            var one = PurchaseSIService.GetWarehouse().Single(w => w.Name == "一号仓").ID;
            var manage = UI.Open(app, new BinManage());
            UI.Toolbar(manage);
            UI.Click(UI.WaitPage<BinAdd>(app), "确 认");
            Assert.Equal("提示：请填写库位名称", UI.LastAlert());
            UI.Back(app);

            AddBin(app, manage, "A区", "一号仓");
            AddBin(app, manage, "B区", "一号仓");
            AddBin(app, manage, "C区", "二号仓");
            var texts = UI.Texts(manage);
            Assert.Equal(3, new[] { "A区", "B区", "C区" }.Count(texts.Contains));
            Assert.Contains("二号仓", texts);
            // GetBinList returns only the bins of 一号仓, in the order they were added.
            Assert.Equal(new[] { "A区", "B区" }, PurchaseSIService.GetBinList(one).Select(b => b.Name));

            // 改名、停用、删除
            UI.Answer("查看");
            UI.Tap(manage, "A区");
            var edit = UI.WaitPage<BinAdd>(app);
            edit.binname.Text = "A1区";
            UI.Click(edit, "确 认");
            UI.WaitPage<BinManage>(app);
            // 停用 disables B区 straight from the action sheet, without opening the bin.
            UI.Answer("停用");
            UI.Tap(manage, "B区");
            UI.WaitFor(() => UI.Texts(manage).Contains("禁用"), "停用后列表");
            // GetBinOption leaves out the disabled B区, so only the renamed A1区 remains.
            Assert.Equal(new[] { "A1区" }, BinService.GetBinOption(one).Select(b => b.Name));
            UI.Answer("删除");
            UI.Answer(true);
            UI.Tap(manage, "C区");
            UI.WaitFor(() => !UI.Texts(manage).Contains("C区"), "删除后列表");
            // The plain list still counts the disabled B区: after C区 is deleted, A1区 and B区 remain.
            Assert.Equal(2, BinService.GetList("", null, 0, 10).Count);
        }
    }
}
