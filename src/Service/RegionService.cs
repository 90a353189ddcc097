/*
 * Fetches CYRAFEN.Data.Region lists through ApiClient, either by a parent together with a path or
 * by a parent name alone. The strings are passed positionally to Invoke.
 */
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;
namespace CYRAFEN.Service
{
    public class RegionService
    {
		/// <summary>
		/// 根据父层级和路径查询地区数据
		/// </summary>
		/// <param name="parent">父层级</param>
		/// <param name="path">要查询的地区路径</param>
		public static System.Collections.Generic.List<CYRAFEN.Data.Region> GetRegionsByPath(string parent, string path)
        {
			// Parent goes before path, and Invoke sees only this order.
			object[] _ = new object[] { parent, path };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<CYRAFEN.Data.Region>, object>("ZALNOVEX.RegionService.GetRegionsByPath", _);
		}
		/// <summary>
		/// 根据父级名称获取数据
		/// </summary>
		public static System.Collections.Generic.List<CYRAFEN.Data.Region> GetRegionByParentName(string parent)
		{
			// A single-slot array that carries only the parent string.
			object[] _ = new object[] { parent };
			return ApiClient.Instance.Invoke<System.Collections.Generic.List<CYRAFEN.Data.Region>, object>("ZALNOVEX.RegionService.GetRegionByParentName", _);
		}
	}
}
