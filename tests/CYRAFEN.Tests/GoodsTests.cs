/*
 * Drives the goods edit page, the label picker and the tag pages through UI, then checks both the
 * visible texts and the service classes. AddGoods starts and ends on the goods list, so
 * GoodsManagement can call it twice in a row. The batch test reaches the edit page another way, by
 * expanding a stocked goods in the list. It checks that a new code, a new price and a replaced
 * first photo reach the stored goods.
 */
using System.IO;
using System.Linq;
using CYRAFEN.Service;
using CYRAFEN.Views.Goods;
using Plugin.Media;
using Xamarin.Forms;
using Xunit;

namespace CYRAFEN.Tests
{
    public class GoodsTests
    {
        /// <summary>
        /// 在商品编辑页填写并保存一个新商品：名称、一个新标签、单位、编码和一张照片
        /// </summary>
        internal static void AddGoods(App app, GoodsManage manage, string name, string tag, string unit)
        {
            // The toolbar of the goods list opens a blank GoodsEdit. As after every navigation
            // here, the test waits for that page before filling it in.
            UI.Toolbar(manage);
            var edit = UI.WaitPage<GoodsEdit>(app);
            edit.goodsname.Text = name;
            // The tag is typed and confirmed on the separate label page. Going back returns to the
            // same edit instance, whose tag row must then show the new tag.
            UI.Tap(edit.lbtag);
            var labels = UI.WaitPage<LabelSelect>(app);
            UI.Toolbar(labels);
            UI.Find<Entry>(labels).Text = tag;
            UI.Click(labels, "确 定");
            UI.Back(app);
            UI.WaitPage<GoodsEdit>(app);
            Assert.Contains(tag, UI.Texts(edit.btnLayout));

            // The unit choice appears on the edit page itself, so both the unit and 确 定 are tapped
            // on edit rather than on a new page.
            UI.Tap(edit.unit);
            UI.Tap(edit, unit);
            UI.Click(edit, "确 定");
            Assert.Equal(unit, edit.unit.Text);
            // The code is built from the name, for example 苹果 gives 苹果-01, so two calls with
            // different names get different codes.
            edit.code.Text = name + "-01";

            // The photo file gets a few fixed bytes. Its path is enqueued on
            // CrossMedia.Current.Photos and the album choice is answered before the Upload.png
            // image is tapped, so both are in place when the tap runs.
            var photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            CrossMedia.Current.Photos.Enqueue(photo);
            UI.Answer("相册上传");
            UI.Tap(UI.Find<Image>(edit, i => i.Source is FileImageSource f && f.File == "Upload.png"));
            Assert.NotNull(edit.btimg1);

            UI.Click(edit, "确 认");
            // The alert is checked first, and then the test waits for the goods list the save
            // returns to.
            Assert.Equal("提示：保存商品信息成功", UI.LastAlert());
            UI.WaitPage<GoodsManage>(app);
        }

        [Fact]
        public void GoodsManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var manage = UI.Open(app, new GoodsManage());
            UI.Toolbar(manage);
            // Confirming the empty form must be refused with the name prompt. Going back then
            // leaves the list ready for the two AddGoods calls.
            UI.Click(UI.WaitPage<GoodsEdit>(app), "确 认");
            Assert.Equal("提示：请填写商品名称", UI.LastAlert());
            UI.Back(app);

            AddGoods(app, manage, "苹果", "水果", "斤");
            AddGoods(app, manage, "螺丝", "五金", "个");
            var texts = UI.Texts(manage);
            Assert.Contains("苹果", texts);
            // The tag of 螺丝 is matched with a trailing space, which is how the list text carries
            // it.
            Assert.Contains("五金 ", texts);
            // The service must return what the page saved: the unit, a one-item tag list, one
            // photo as a JPEG data URI, and the group tags found by the goods name.
            var apple = GoodsInfoService.GetGoodsInfoList("苹果", null, "", "", 10, 0).Single();
            Assert.Equal("斤", apple.Unit);
            Assert.Equal(new[] { "水果" }, apple.Tag);
            Assert.StartsWith("data:image/jpeg;base64,", GoodsInfoService.GetAttachedFile(apple.ID).Single());
            Assert.Equal(new[] { "水果" }, PurchaseSIService.GetGoodsGroupTags("苹果"));

            // 已选五个标签时点第六个：不选中
            UI.Toolbar(manage);
            var goods = UI.WaitPage<GoodsEdit>(app);
            goods.goodsname.Text = "梨";
            UI.Tap(goods.lbtag);
            var labels = UI.WaitPage<LabelSelect>(app);
            for (var i = 1; i <= 6; i++)
            {
                UI.Toolbar(labels);
                UI.Find<Entry>(labels).Text = "丁" + i;
                UI.Click(labels, "确 定");
            }
            UI.Tap(labels, "丁6");
            // The state is read from the shared Normal.Globe.tag list rather than from the page.
            // Has holds the icon text of the tag's check state.
            Assert.Equal((string)Normal.StyleKit.Icons.UnChecked, Normal.Globe.tag.Single(t => t.TagName == "丁6").Has);
            // The first Back leaves the label picker and the second leaves the 梨 form without
            // saving it.
            UI.Back(app);
            UI.Back(app);

            // The search for 螺 removes 苹果 from the list, so the delete icon tapped next belongs to
            // the remaining row. The true answer is queued before that tap.
            manage.searchbar.Text = "螺";
            manage.searchbar.OnSearchButtonPressed();
            Assert.DoesNotContain("苹果", UI.Texts(manage));
            UI.Answer(true);
            UI.Tap(UI.Find<Image>(manage, i => i.Source is FileImageSource f && f.File == "Delete.png"));
            // The list is polled with WaitFor rather than read once; after that the service must
            // find no 螺丝.
            UI.WaitFor(() => !UI.Texts(manage).Contains("螺丝"), "删除后列表");
            Assert.Empty(GoodsInfoService.GetGoodsInfoList("螺丝", null, "", "", 10, 0));
        }

        [Fact]
        public void GoodsEditOfABatchChangesListAndPresetPrice()
        {
            // StockIn gives 苹果 a batch. EditSaveGoods stores a first photo, so the edit page shows
            // an existing image that can be replaced.
            var app = StockInTests.LogInWithWarehouses();
            StockInTests.StockIn(app, "苹果", "水果", "斤", "一号仓", "A区", "30", "5");
            var id = GoodsInfoService.GetGoodsInfoList("苹果", null, "", "", 10, 0).Single().ID;
            GoodsInfoService.EditSaveGoods(GoodsInfoService.GetByID(id), new[] { "data:image/jpeg;base64,/9gA" });
            var manage = UI.Open(app, new GoodsManage());
            UI.Tap(manage, "苹果");
            // Tapping the goods row expands its batches, and the 批次号 row opens GoodsEdit for that
            // goods.
            UI.WaitFor(() => UI.Texts(manage).Contains("批次号："), "展开批次");
            UI.Tap(manage, "批次号：");
            var edit = UI.WaitPage<GoodsEdit>(app);
            Assert.Equal("苹果", edit.goodsname.Text);
            edit.code.Text = "PG-002";
            // The price 7.5 must come back as the batch PreSale of 750, that is, 7.5 times 100.
            edit.price.Text = "7.5";
            var photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 1 });
            // The existing photo is the first tappable image that is not loaded from a file name,
            // which leaves out icons such as Upload.png.
            var first = UI.All<Image>(edit).First(i => i.GestureRecognizers.Count > 0 && !(i.Source is FileImageSource));
            // The first attempt enqueues the path with .missing appended, which is a file never
            // written, and must end in the upload failure alert. The second attempt uses the real
            // file.
            CrossMedia.Current.Photos.Enqueue(photo + ".missing");
            UI.Answer("相册上传");
            UI.Tap(first);
            Assert.StartsWith("出错啦：上传照片失败", UI.LastAlert());
            CrossMedia.Current.Photos.Enqueue(photo);
            UI.Answer("相册上传");
            UI.Tap(first);
            // The label picker is opened and left with no tag added before saving.
            UI.Tap(edit.lbtag);
            UI.WaitPage<LabelSelect>(app);
            UI.Back(app);
            UI.WaitPage<GoodsEdit>(app);
            UI.Click(edit, "确 认");
            Assert.Equal("提示：保存商品信息成功", UI.LastAlert());
            UI.WaitPage<GoodsManage>(app);
            Assert.Contains("PG-002", UI.Texts(manage));
            Assert.Equal(750, GoodsInfoService.GetGoodsInfoList("苹果", null, "", "", 10, 0).Single().Batch.Single().PreSale);
            // A single data URI is expected, and it differs from the one stored before. So the
            // tapped image replaced the earlier photo rather than adding a second one.
            Assert.Equal(new[] { "data:image/jpeg;base64,/9gB" }, GoodsInfoService.GetAttachedFile(id));
        }

        [Fact]
        public void TagManagement()
        {
            string phone;
            var app = UI.LogIn(out phone);
            var manage = UI.Open(app, new TagManage());
            // NavRight opens an empty TagDetails, and saving it must be refused until a name is
            // given.
            UI.NavRight(manage);
            var details = UI.WaitPage<TagDetails>(app);
            UI.Click(details, "保 存");
            Assert.Equal("提示：请填写标签名称", UI.LastAlert());
            details.etTagName.Text = "批发";
            // Each tag gets a type through pkType. The list must then show the type name 供应商 as
            // well as the tag names.
            UI.Pick(details.pkType, "客户");
            UI.Click(details, "保 存");
            UI.WaitPage<TagManage>(app);
            UI.NavRight(manage);
            details = UI.WaitPage<TagDetails>(app);
            details.etTagName.Text = "厂家";
            UI.Pick(details.pkType, "供应商");
            UI.Click(details, "保 存");
            UI.WaitPage<TagManage>(app);
            Assert.Contains("批发", UI.Texts(manage));
            Assert.Contains("供应商", UI.Texts(manage));

            // An answer is queued before each tap on a list row: 查看 opens the row for editing, and
            // 删除 removes it.
            UI.Answer("查看");
            UI.Tap(manage, "批发");
            details = UI.WaitPage<TagDetails>(app);
            details.etTagName.Text = "零售";
            UI.Click(details, "保 存");
            UI.WaitPage<TagManage>(app);
            // Renaming 批发 to 零售 edits the same tag: exactly one name is expected, so no copy was
            // added.
            Assert.Equal(new[] { "零售" }, TagService.GetAll(10).Select(t => t.TagName));

            UI.Answer("删除");
            UI.Tap(manage, "厂家");
            UI.WaitFor(() => !UI.Texts(manage).Contains("厂家"), "删除后列表");
            Assert.Empty(TagService.GetAll(20));

            // The D2 format gives 丙01 to 丙11. These eleven tags sharing 丙 feed the search and
            // load-more check.
            for (var i = 1; i <= 11; i++)
                TagService.Save(new Data.Tag { TagName = "丙" + i.ToString("D2"), TagType = 20 });
            UI.LoadMoreAfterANewSearch(manage, manage.searchbar, "丙");
        }
    }
}
