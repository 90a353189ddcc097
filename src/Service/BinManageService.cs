using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service
{
    /// <summary>
    /// 货位管理
    /// </summary>
    public class BinService
    {
        /// <summary>
        /// 货位管理 - 搜索列表货位
        /// </summary>
        /// <param name="name">货位名</param>
        /// <param name="pageIndex">跳过多少条</param>
        /// <param name="pageSize">获取多少条</param>
        /// <returns>返回列表货位集合</returns>
        public static List<BinService_BinList> GetList(string name,Guid? warehouseID, int pageIndex, int pageSize)
        {
            // warehouseID is nullable and goes into the array as null when it has no value,
            // keeping its slot. The order is name, warehouse, page index, page size.
            var param = new object[] { name,warehouseID, pageIndex, pageSize };
            // Each row also carries its warehouse id and name, so the list can show bins from
            // several warehouses.
            return ApiClient.Instance.Invoke<List<BinService_BinList>, object>("ZALNOVEX.BinService.GetList", param);
        }

        /// <summary>
        /// 货位管理 - 查看详情
        /// </summary>
        /// <param name="id">货位编号</param>
        /// <returns>返回单个货位信息</returns>
        public static Bin GetByID(Guid id)
        {
            // This returns the full Bin entity, not the lighter BinService_BinList row used by the
            // list.
            var param = new object[] {id};
            return ApiClient.Instance.Invoke<Bin, object>("ZALNOVEX.BinService.GetByID", param);
        }

        /// <summary>
        /// 货位管理 - 添加和更新
        /// </summary>
        /// <param name="entity">要添加和更新的数据</param>
        public static void Save(Bin entity)
        {
            // One call covers both add and update. The whole entity is sent as a single argument.
            var param = new object[] { entity };
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BinService.Save", param);
        }

        /// <summary>
        /// 货位管理 - 启用和停用
        /// </summary>
        /// <param name="id">货位编号</param>
        /// <param name="disabled">真，停用；假，启用</param>
        public static void Disabled(Guid id,bool disabled)
        {
            // true stops the bin and false enables it again, so one call handles both directions.
            var param = new object[] {id,disabled};
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BinService.Disabled", param);
        }

        /// <summary>
        /// 货位管理 - 删除
        /// </summary>
        /// <param name="id">货位编号</param>
        public static void DeleteByID(Guid id)
        {
            var param = new object[] { id };
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BinService.DeleteByID", param);
        }

        /// <summary>
        /// 货位管理 - 获取指定仓库所有已启动的货存
        /// </summary>
        /// <param name="warehouseID"></param>
        /// <returns></returns>
        public static List<BinService_BinOption> GetBinOption(Guid warehouseID)
        {
            // Unlike GetList, the warehouse id here is not nullable, so a warehouse must always be
            // given.
            var param = new object[] { warehouseID };
            return ApiClient.Instance.Invoke<List<BinService_BinOption>,object>("ZALNOVEX.BinService.GetBinOption", param);
        }
    }

    #region Model 货位集合

    /// <summary>
    /// 货位管理 - Picker切换用
    /// </summary>
    public class BinService_BinOption
    {
        /// <summary>
        /// 货位编号
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 货位名称
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// 货位管理 - 查看列表
    /// </summary>
    public class BinService_BinList
    {
        /// <summary>
        /// 货位编号
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 启用和停用
        /// </summary>
        public bool Disabled { get; set; }
        
        /// <summary>
        /// 仓库编号
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string Warehouse { get; set; }

        /// <summary>
        /// 货位名称
        /// </summary>
        public string Name { get; set; }
    }

    #endregion
}
