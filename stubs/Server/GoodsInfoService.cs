// SaaS 服务器的替身：商品、商品图片与批次预售价。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class GoodsInfoService : Service
    {
        internal IEnumerable<Goods> Mine => Store.Goods.Where(g => g.AccountID == User.AccountID && g.IsDelete != true);

        public List<GoodsInfoService_GoodsInfo> GetGoodsInfoList(string name, string[] tags, string code, string barcode, int pageSize, int pageIndex)
        {
            var goods = Mine.Where(g => Contains(g.Name, name) && Contains(g.Code, code) && Contains(g.Barcode, barcode)
                && (tags == null || tags.All(t => g.Tag != null && g.Tag.Contains(t))));
            return Page(goods, pageIndex, pageSize).Select(g => new GoodsInfoService_GoodsInfo
            {
                ID = g.ID,
                Name = g.Name,
                Code = g.Code,
                Barcode = g.Barcode,
                Tag = g.Tag,
                Unit = g.Unit,
                Thumbnail = g.Thumbnail,
                Remarks = g.Remarks,
                Batch = Store.Batches.Where(b => b.GoodsID == g.ID)
                    .Select(b => new BatchInfo { BatchId = b.ID, BatchName = b.Name, PreSale = b.PreSale, SequenceNO = b.SequenceNO.ToString() })
                    .ToList()
            }).ToList();
        }

        public Goods GetByID(Guid id)
        {
            return Mine.FirstOrDefault(g => g.ID == id) ?? new Goods();
        }

        public void SaveGoods(Goods goods, string[] filesStr)
        {
            goods.ID = Guid.Empty;
            EditSaveGoods(goods, filesStr);
        }

        /// <summary>
        /// 保存商品（没有则新增），图片整体替换
        /// </summary>
        public Goods EditSaveGoods(Goods goods, string[] filesStr)
        {
            if (string.IsNullOrWhiteSpace(goods.Name))
                throw new Exception("请填写商品名称");
            var entity = Mine.FirstOrDefault(g => g.ID == goods.ID);
            if (entity == null)
            {
                entity = new Goods { ID = Guid.NewGuid(), AccountID = User.AccountID, CreateTime = DateTime.Now, IsDelete = false };
                Store.Goods.Add(entity);
            }
            entity.Name = goods.Name;
            entity.Tag = goods.Tag ?? new string[0];
            entity.Code = goods.Code;
            entity.Barcode = goods.Barcode;
            entity.Unit = goods.Unit;
            entity.Remarks = goods.Remarks;
            if (filesStr != null)
            {
                Store.Files.RemoveAll(f => f.SourceID == entity.ID);
                foreach (var file in filesStr)
                    Store.Files.Add(new AttachedFile { AccountID = User.AccountID, ID = Guid.NewGuid(), SourceID = entity.ID, SourceType = 10, Content = file });
                entity.Thumbnail = filesStr.FirstOrDefault();
            }
            var group = Store.GoodsGroups.FirstOrDefault(g => g.AccountID == User.AccountID && g.GroupName == entity.Name);
            if (group == null)
                Store.GoodsGroups.Add(group = new GoodsGroup { AccountID = User.AccountID, GroupName = entity.Name });
            group.Tag = entity.Tag;
            return entity;
        }

        public void DeleteGoods(Guid id)
        {
            GetByID(id).IsDelete = true;
        }

        public string[] GetAttachedFile(Guid id)
        {
            return Store.Files.Where(f => f.SourceID == id && f.AccountID == User.AccountID).Select(f => f.Content).ToArray();
        }

        public void ChangeBatchPrePrice(Guid batID, int price)
        {
            var batch = Store.Batches.FirstOrDefault(b => b.ID == batID && b.AccountID == User.AccountID);
            if (batch == null)
                throw new Exception("批次不存在");
            batch.PreSale = price;
        }
    }
}
