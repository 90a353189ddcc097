/*
 * Manages warehouses through ApiClient. It can fetch one as CYRAFEN.Data.Warehouse, run a paged
 * name search returning WarehouseService_Warehouse rows, delete, set the disabled flag and save.
 * Reads use the Invoke overload with two type arguments to type the result. The three writes use
 * the plain Invoke and return nothing.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;
namespace CYRAFEN.Service
{
    public class WarehouseService
    {
     
        public static CYRAFEN.Data.Warehouse GetByID(Guid id)
        {
			object[] _ = new object[] { id };
			return ApiClient.Instance.Invoke<CYRAFEN.Data.Warehouse, object>("ZALNOVEX.WarehouseService.GetByID", _);
        }
        public static System.Collections.Generic.List<WarehouseService_Warehouse> Search(string name, int pageSize, int pageIndex)
        {
			// Argument order is name, pageSize, pageIndex, the same order as the parameters.
			object[] _ = new object[] { name, pageSize, pageIndex };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<WarehouseService_Warehouse>, object>("ZALNOVEX.WarehouseService.Search", _);
        }
        public static void Delete(Guid id)
        {
			object[] _ = new object[] { id };
			ApiClient.Instance.Invoke("ZALNOVEX.WarehouseService.Delete", _);
        }
        public static void Disabled(Guid id, bool disabled)
        {
			// The bool travels in the array after the ID. This one method serves both true and
			// false.
			object[] _ = new object[] { id, disabled };
			ApiClient.Instance.Invoke("ZALNOVEX.WarehouseService.Disabled", _);
        }
        public static void Save(CYRAFEN.Data.Warehouse entity)
        {
			object[] _ = new object[] { entity };
			ApiClient.Instance.Invoke("ZALNOVEX.WarehouseService.Save", _);
		}
	}
	/// <summary>
	/// Search row with Disabled and IsDelete flags and with Region held as a single string.
	/// </summary>
	public class WarehouseService_Warehouse
	{
		/// <summary>
		/// 账户Id
		/// </summary>
		public Guid AccountID { get; set; }

		/// <summary>
		/// Id
		/// </summary>
		public Guid ID { get; set; }

		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 是否停用
		/// </summary>
		public bool Disabled { get; set; }

		/// <summary>
		/// 地址
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// 省份地区
		/// </summary>
		public string Region { get; set; }
		/// <summary>
		/// 是否删除
		/// </summary>
		public bool IsDelete { get; set; }
	}
}
