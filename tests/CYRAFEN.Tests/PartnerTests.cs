/*
 * Drives the supplier and customer pages. Each test adds records through the form, the region page
 * and the tag page, then checks the list texts and the service results. It also views one record
 * to disable it, deletes another and checks paging. PickRegion and PickTag act on the page the
 * preceding tap opened, then go back, so the add form is on top again. Normal.Globe is read to
 * check the selected tags and the chosen customer.
 */
using System.Linq;
using CYRAFEN.Service;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class PartnerTests
    {
        /// <summary>
        /// 在地区页选省、市、区后返回
        /// </summary>
        static void PickRegion(App app, string province, string city, string district)
        {
            var picker = UI.WaitPage<CustomerRegion>(app);
            UI.Pick(picker.pkSHENG, province);
            UI.Pick(picker.pkSHI, city);
            UI.Pick(picker.pkQU, district);
            // After a full pick, switching the province to 北京市 must empty the district list. The
            // original choice is then picked again, so the form gets the full region.
            UI.Pick(picker.pkSHENG, "北京市");
            Assert.Empty(picker.pkQU.Items);
            UI.Pick(picker.pkSHENG, province);
            UI.Pick(picker.pkSHI, city);
            UI.Pick(picker.pkQU, district);
            UI.Back(app);
        }

        /// <summary>
        /// 在选择标签页新增一个标签（同时选中），或点选已有的标签，然后返回
        /// </summary>
        static void PickTag(App app, string tag, bool create)
        {
            var tags = UI.WaitPage<CustomerTag>(app);
            // Both branches end on the tag page, so one Back returns to the form.
            if (create)
            {
                UI.Toolbar(tags);
                UI.Find<Entry>(tags).Text = tag;
                UI.Click(tags, "确 定");
            }
            else
                UI.Tap(tags, tag);
            UI.Back(app);
        }

        [Fact]
        public void SupplierManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var manage = UI.Open(app, new SupplierManage());
            UI.Toolbar(manage);
            var add = UI.WaitPage<SupplierAdd>(app);
            UI.Click(add, "确 认");
            // An empty supplier form is refused with the same customer-name prompt that the
            // customer form uses.
            Assert.Equal("提示：请填写客户名称", UI.LastAlert());
            foreach (var name in new[] { "华南五金", "北方果业" })
            {
                add.customer.Text = name;
                add.phone.Text = "13912345678";
                UI.Tap(add.regionLab);
                PickRegion(app, "广东省", "深圳市", "南山区");
                UI.Tap(add.lbtag);
                // Only the first supplier creates 厂家; the second taps that existing tag, so both
                // end up with the same single tag.
                PickTag(app, "厂家", name == "华南五金");
                if (name == "华南五金")
                {
                    // 在选择标签页新增一个标签后用菜单删除：不再算作已选
                    UI.Tap(add.lbtag);
                    var tags = UI.WaitPage<CustomerTag>(app);
                    UI.Toolbar(tags);
                    UI.Find<Entry>(tags).Text = "临时";
                    UI.Click(tags, "确 定");
                    // The row is found through the TagName of its binding context, and its first
                    // context action is activated directly.
                    UI.All<ViewCell>(tags).Single(c => ((CustomerTag.Tags)c.BindingContext).TagName == "临时").ContextActions[0].Activate();
                    Assert.Equal(new[] { "厂家" }, Normal.Globe.supplierTagList);
                    UI.Back(app);
                }
                UI.Click(add, "确 认");
                Assert.Equal("提示：保存供应商信息成功", UI.LastAlert());
                UI.WaitPage<SupplierManage>(app);
                // Saving leaves the form, so a fresh SupplierAdd is opened from the toolbar for
                // the second name. The reassignment of add keeps the loop on the new page.
                if (name == "华南五金")
                {
                    UI.Toolbar(manage);
                    add = UI.WaitPage<SupplierAdd>(app);
                }
            }
            var texts = UI.Texts(manage);
            Assert.Contains("华南五金", texts);
            Assert.Contains("北方果业", texts);
            // The region is stored as one string with the province, city and district joined, for
            // example 广东省深圳市南山区.
            var supplier = SupplierService.Search("北方", 10, 0).Single();
            Assert.Equal("广东省深圳市南山区", supplier.Region);
            Assert.Equal(new[] { "厂家" }, supplier.Tag.Select(t => t.TagName));

            UI.Answer("查看");
            UI.Tap(manage, "北方果业");
            var edit = UI.WaitPage<SupplierAdd>(app);
            Assert.Equal("13912345678", edit.phone.Text);
            // Turning the switch on and saving must make the supplier Disabled.
            edit.switchs.IsToggled = true;
            UI.Click(edit, "确 认");
            UI.WaitPage<SupplierManage>(app);
            Assert.True(SupplierService.Search("北方", 10, 0).Single().Disabled);

            // A search by the code GYS0001 leaves 北方果业 out of the list; the delete that follows
            // targets 华南五金.
            manage.searchbar.Text = "GYS0001";
            manage.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain("北方果业", UI.Texts(manage));
            // Two answers are queued in order: the action 删除, then true for the confirmation that
            // follows it.
            UI.Answer("删除");
            UI.Answer(true);
            UI.Tap(manage, "华南五金");
            UI.WaitFor(() => !UI.Texts(manage).Contains("华南五金"), "删除后列表");
            // One supplier remains after the delete.
            Assert.Single(SupplierService.Search("", 10, 0));
        }

        /// <summary>
        /// 在客户新增页填写并保存一个客户
        /// </summary>
        static void AddCustomer(App app, string name, string tag, bool createTag)
        {
            // Follows the same flow as the supplier form, with its own phone and region. It stops
            // at the success alert, and the caller waits for the page that follows.
            var add = UI.WaitPage<CustomerAdd>(app);
            add.customer.Text = name;
            add.phone.Text = "13700000000";
            UI.Tap(add.regionLab);
            PickRegion(app, "浙江省", "杭州市", "西湖区");
            UI.Tap(add.lbtag);
            PickTag(app, tag, createTag);
            UI.Click(add, "确 认");
            Assert.Equal("提示：保存客户信息成功", UI.LastAlert());
        }

        [Fact]
        public void CustomerManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var manage = UI.Open(app, new CustomerManage());
            UI.Toolbar(manage);
            UI.Click(UI.WaitPage<CustomerAdd>(app), "确 认");
            Assert.Equal("提示：请填写客户名称", UI.LastAlert());
            // 张三 creates the tag 批发, and the second call taps the tag that the first one created.
            AddCustomer(app, "张三", "批发", true);
            UI.WaitPage<CustomerManage>(app);
            UI.Toolbar(manage);
            AddCustomer(app, "李四", "批发", false);
            UI.WaitPage<CustomerManage>(app);
            Assert.Contains("李四", UI.Texts(manage));
            var customer = CustomerService.Search("张三", 10, 0).Single();
            Assert.Equal("浙江省杭州市西湖区", customer.Region);
            Assert.Equal(new[] { "批发" }, customer.Tag.Select(t => t.TagName));

            UI.Answer("查看");
            UI.Tap(manage, "李四");
            var edit = UI.WaitPage<CustomerAdd>(app);
            edit.switchs.IsToggled = true;
            UI.Click(edit, "确 认");
            UI.WaitPage<CustomerManage>(app);
            // With 李四 disabled, GetAll lists only 张三. Search with an empty name still returns 李四
            // further on, so the two calls differ on disabled records.
            Assert.Equal(new[] { "张三" }, CustomerService.GetAll().Select(c => c.Name));

            UI.Answer("删除");
            UI.Answer(true);
            UI.Tap(manage, "张三");
            UI.WaitFor(() => !UI.Texts(manage).Contains("张三"), "删除后列表");
            Assert.Equal(new[] { "李四" }, CustomerService.Search("", 10, 0).Select(c => c.Name));

            // Eleven customers, 丙01 to 丙11 with distinct phones, feed the paging check on both the
            // manage page and CustomerSelect.
            for (var i = 1; i <= 11; i++)
                CustomerService.Save(new Data.Customer { Name = "丙" + i.ToString("D2"), Phone = "137000000" + i.ToString("D2") });
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
            var select = UI.Open(app, new CustomerSelect());
            UI.LoadMoreAfterANewSearch(select, select.searchbar, "丙");
        }

        [Fact]
        public void CustomerSelectPicksOrAddsACustomer()
        {
            string phone;
            var app = UI.LogIn(out phone);
            // 王五 is stored through the service before the page opens, so it is part of the first
            // load.
            CustomerService.Save(new Data.Customer { Name = "王五", Phone = "13600000000" });
            var select = UI.Open(app, new CustomerSelect());
            UI.Toolbar(select);
            // The toolbar of CustomerSelect opens CustomerAdd. After the save, the select page
            // must list the new customer.
            AddCustomer(app, "赵六", "散客", true);
            UI.WaitPage<CustomerSelect>(app);
            Assert.Contains("赵六", UI.Texts(select));

            UI.Tap(select, "王五");
            // Tapping a row closes the select page. The chosen customer is then read from
            // Globe.customerselect once the page has left the top.
            UI.WaitFor(() => !(UI.Top(app) is CustomerSelect), "选中客户后返回");
            Assert.Equal("王五", Normal.Globe.customerselect.Name);
        }
    }
}
