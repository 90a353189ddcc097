/*
 * Reads and changes tags through ApiClient. It can fetch one tag by ID, list all tags of a type as
 * options, run a paged name search, save, delete, and turn an array of IDs into names. Reads
 * return CYRAFEN.Data.Tag, TagService_TagOption or TagService_TagModel. The list and search calls
 * each take an int type that is passed through unchanged.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;
namespace CYRAFEN.Service
{
    public class TagService
    {
     
        public static CYRAFEN.Data.Tag GetByID(Guid id)
        {
			object[] _ = new object[] { id };
			return ApiClient.Instance.Invoke<CYRAFEN.Data.Tag, object>("ZALNOVEX.TagService.GetByID", _);
        }
        public static System.Collections.Generic.List<TagService_TagOption> GetAll(int type)
        {
			object[] _ = new object[] { type };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<TagService_TagOption>, object>("ZALNOVEX.TagService.GetAll", _);
        }
        public static System.Collections.Generic.List<TagService_TagModel> Search(string TagName, int type, int pageSize, int pageIndex)
        {
			// Arguments go as TagName, type, pageSize, pageIndex. Here pageSize precedes pageIndex
			// both in the parameter list and in the array.
			object[] _ = new object[] { TagName, type, pageSize, pageIndex };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<TagService_TagModel>, object>("ZALNOVEX.TagService.Search", _);
        }
        public static void Save(CYRAFEN.Data.Tag entity)
        {
			object[] _ = new object[] { entity };
			// Save and Delete use the Invoke overload with one type argument and discard its
			// result.
			ApiClient.Instance.Invoke<object>("ZALNOVEX.TagService.Save", _);
        }
        public static void Delete(Guid id)
        {
			object[] _ = new object[] { id };
			ApiClient.Instance.Invoke<object>("ZALNOVEX.TagService.Delete", _);
        }
		/// <summary>
		/// 根据ID数组，返回名称数组
		/// </summary>
		public static string[] GetTagsName(Guid[] ids)
        {
			// The whole Guid array becomes one element of the argument array; it is not spread
			// across slots.
			object[] _ = new object[] { ids };
			return ApiClient.Instance.Invoke<string[], object>("ZALNOVEX.TagService.GetTagsName", _);
        }
    }
    /// <summary>
    /// Has the same two fields as TagService_TagOption, under another name.
    /// </summary>
    public class SupplierService_Tag
    {
		/// <summary>
		/// ID
		/// </summary>
		public System.Guid ID {get;set;}
		/// <summary>
		/// 类别名称
		/// </summary>
		public string TagName {get;set;}
    }
	public class TagService_TagOption
    {
		/// <summary>
		/// ID
		/// </summary>
		public System.Guid ID {get;set;}
		/// <summary>
		/// 名称
		/// </summary>
		public string TagName {get;set;}
    }
	public class TagService_TagModel
	{
		/// <summary>
		/// ID
		/// </summary>
		public System.Guid ID { get; set; }
		/// <summary>
		/// 账号ID
		/// </summary>
		public System.Guid AccountID { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string TagName { get; set; }
		/// <summary>
		/// 类型
		/// </summary>
		public int TagType { get; set; }
		/// <summary>
		/// isdelete
		/// </summary>
		public bool IsDelete { get; set; }
	}
}
