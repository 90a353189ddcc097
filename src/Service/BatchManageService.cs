using System;
using System.Collections.Generic;
using CYRAFEN.Api;

namespace CYRAFEN.Service
{
    /// <summary>
    /// 批量管理
    /// </summary>
    public class BatchManageService
    {
        /// <summary>
        /// 批量列表 - 获取搜索数据
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static List<BatchManageService_Batch> GetBatchs(string Name, int pageIndex, int pageSize)
        {
            // Arguments are matched by position, so the order must stay name, page index, page
            // size, as the remote GetBatchs expects. The customer and supplier searches put page
            // size before page index, so this order must not be copied between services.
            var param = new object[] {Name, pageIndex, pageSize};
            // The method name string is the only link to the remote call. Renaming this C# method
            // does not rename the call, and a typo here is not caught at compile time.
            return ApiClient.Instance.Invoke<List<BatchManageService_Batch>, object>("ZALNOVEX.BatchManageService.GetBatchs",
                param);
        }

        /// <summary>
        /// 批量列表 - 获取供应商列表
        /// </summary>
        public static List<BatchManageService_SupplierOption> GetSupplier()
        {
            // The remote call takes no arguments, so the array stays empty.
            var param = new object[] {};
            return
                ApiClient.Instance.Invoke<List<BatchManageService_SupplierOption>, object>(
                    "ZALNOVEX.BatchManageService.GetSupplier", param);
        }

        /// <summary>
        /// 批量列表 - 修改批量价格
        /// </summary>
        /// <param name="id"></param>
        /// <param name="price"></param>
        public static void ChangeCostPrice(Guid id, int price)
        {
            // The id comes first, then the price. The price is an int, so no fractional amount can
            // be sent.
            var param = new object[] {id, price};
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BatchManageService.ChangeCostPrice", param);
        }

        /// <summary>
        /// 批量修改批量药品价格
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="price"></param>
        public static void ChangeMultipleCostPrice(Guid[] ids, int price)
        {
            // The whole id array is a single element of param. The remote call receives two
            // arguments, the array and the price, not one argument per id.
            var param = new object[] {ids, price};
            // No result is read back, so nothing confirms how many batches changed.
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BatchManageService.ChangeMultipleCostPrice", param);
        }

        /// <summary>
        /// 批量列表 - 修改供应商
        /// </summary>
        /// <param name="id"></param>
        /// <param name="supplierID"></param>
        public static void ChangeSupplier(Guid id, Guid supplierID)
        {
            // The batch id comes first, then the supplier id. Both are Guid, so swapping them
            // still compiles.
            var param = new object[] {id, supplierID};
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BatchManageService.ChangeSupplier", param);
        }

        /// <summary>
        /// 批量修改供应商
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="supplierID"></param>
        public static void ChangeMultipleSupplier(Guid[] ids, Guid supplierID)
        {
            // The id array stays one element here as well. An empty array is still sent as a valid
            // argument.
            var param = new object[] {ids, supplierID};
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.BatchManageService.ChangeMultipleSupplier", param);
        }
    }

    #region Model

    /// <summary>
    /// 批量列表 - 各种批量信息
    /// </summary>
    public class BatchManageService_Batch
    {
        /// <summary>
        /// 批量id
        /// </summary>
        public Guid ID { set; get; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string Code { set; get; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { set; get; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName { set; get; }

        /// <summary>
        /// 商品标签
        /// </summary>
        public string[] Tag { set; get; }

        /// <summary>
        /// 商品缩略图
        /// </summary>
        public string Thumbnail { set; get; }

        /// <summary>
        /// 成本价
        /// </summary>
        public int CostPrice { set; get; }

        /// <summary>
        /// 批量录入时间
        /// </summary>
        public DateTime CreateTime { set; get; }

        /// <summary>
        /// 批量名称
        /// </summary>
        public string BatchName { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        public Int32 SequenceNO { set; get; }

        /// <summary>
        /// 参考售价
        /// </summary>
        public Int32 PreSale { set; get; }

        /// <summary>
        /// 供应商ID
        /// </summary>
        public Guid? SupplierID { set; get; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public String SupplierName { set; get; }
    }

    /// <summary>
    /// 批量列表 - 供应商名称Picker用
    /// </summary>
    public class BatchManageService_SupplierOption
    {
        /// <summary>
        /// 供应商id
        /// </summary>
        public Guid ID { set; get; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string Name { set; get; }
    }
    #endregion
}
