// SaaS 服务器的替身：客户（10）和供应商（20）的标签。
using System;
using System.Collections.Generic;
using System.Linq;
using CYRAFEN.Data;
using CYRAFEN.Service;

namespace CYRAFEN.Server
{
    public class TagService : Service
    {
        internal IEnumerable<Tag> Mine => Store.Tags.Where(t => t.AccountID == User.AccountID && !t.IsDelete);

        public Tag GetByID(Guid id)
        {
            return Mine.FirstOrDefault(t => t.ID == id) ?? new Tag();
        }

        public List<TagService_TagOption> GetAll(int type)
        {
            return Mine.Where(t => t.TagType == type).Select(t => new TagService_TagOption { ID = t.ID, TagName = t.TagName }).ToList();
        }

        /// <summary>
        /// 按名称搜索，type 为 0 时不分类型
        /// </summary>
        public List<TagService_TagModel> Search(string TagName, int type, int pageSize, int pageIndex)
        {
            return Page(Mine.Where(t => Contains(t.TagName, TagName) && (type == 0 || t.TagType == type)), pageIndex, pageSize)
                .Select(t => new TagService_TagModel { ID = t.ID, AccountID = t.AccountID, TagName = t.TagName, TagType = t.TagType })
                .ToList();
        }

        public void Save(Tag entity)
        {
            if (string.IsNullOrWhiteSpace(entity.TagName))
                throw new Exception("请填写标签名称");
            if (Mine.Any(t => t.TagName == entity.TagName && t.TagType == entity.TagType && t.ID != entity.ID))
                throw new Exception("已存在重名标签");
            var tag = Mine.FirstOrDefault(t => t.ID == entity.ID);
            if (tag == null)
            {
                tag = new Tag { ID = Guid.NewGuid(), AccountID = User.AccountID };
                Store.Tags.Add(tag);
            }
            tag.TagName = entity.TagName;
            tag.TagType = entity.TagType;
        }

        public void Delete(Guid id)
        {
            GetByID(id).IsDelete = true;
        }

        public string[] GetTagsName(Guid[] ids)
        {
            return ByIDs(ids).Select(t => t.TagName).ToArray();
        }

        /// <summary>
        /// 未删除的标签，按 ids 的顺序
        /// </summary>
        internal IEnumerable<Tag> ByIDs(Guid[] ids)
        {
            return (ids ?? new Guid[0]).Select(id => Mine.FirstOrDefault(t => t.ID == id)).Where(t => t != null);
        }
    }
}
