/*
 * Supports purchase stock-in through ApiClient. It lists warehouses, lists bins for a warehouse,
 * looks up goods tags, finds goods by name and tags, and posts the stock-in. GetGoodsByNameAndTags
 * returns a PurchaseSIService_GoodsInfo that holds the goods, its attached files and its batches.
 * StockIn sends the goods object as it is, but first turns PurchaseSIService_StockInModel into a
 * JSON string with Newtonsoft.Json, so the model reaches Invoke as text.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;
using Newtonsoft.Json;

namespace CYRAFEN.Service
{
    public class PurchaseSIService
    {
        public static List<PurchaseSIService_Warehouse> GetWarehouse()
        {
            // The argument array is created inline and empty, so no filter is sent.
            return ApiClient.Instance.Invoke<List<PurchaseSIService_Warehouse>, object>("ZALNOVEX.PurchaseSIService.GetWarehouse", new object[] { });
        }
        public static string[] GetGoodsGroupTags(string name)
        {
            object[] _ = new object[] { name };
            return ApiClient.Instance.Invoke<string[], object>("ZALNOVEX.PurchaseSIService.GetGoodsGroupTags", _);
        }
        public static PurchaseSIService_GoodsInfo GetGoodsByNameAndTags(string name, string[] tagArr)
        {
            object[] _ = new object[] { name, tagArr };
            // Name and tagArr go in that order. A null tagArr still takes up its slot.
            return ApiClient.Instance.Invoke<PurchaseSIService_GoodsInfo, object>("ZALNOVEX.PurchaseSIService.GetGoodsByNameAndTags", _);
        }
        public static void StockIn(Goods goods, PurchaseSIService_StockInModel stockInModel, string[] files, Guid[] deletes)
        {
            // Only the stock-in model is serialized here; goods, files and deletes go into the
            // array as objects. Renaming a model property therefore changes the JSON keys that are
            // sent.
            string str = JsonConvert.SerializeObject(stockInModel);
            object[] _ = new object[] { goods, str, files, deletes };
            // Uses the Invoke overload with a single type argument and ignores its result.
            ApiClient.Instance.Invoke<object>("ZALNOVEX.PurchaseSIService.StockIn", _);
        }
        public static List<PurchaseSIService_Bin> GetBinList(Guid warehouseID)
        {
            object[] _ = new object[] { warehouseID };
            // The call name targets BinService.GetTreeListPick, not a PurchaseSIService method.
            // Each returned PurchaseSIService_Bin carries ParentID, Deep and TopID, which place it
            // in a tree.
            return ApiClient.Instance.Invoke<List<PurchaseSIService_Bin>, object>("ZALNOVEX.BinService.GetTreeListPick", _);
        }
    }


    public class PurchaseSIService_Warehouse
    {
        /// <summary>
        /// id
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 仓库名
        /// </summary>
        public string Name { get; set; }
    }


    public class PurchaseSIService_GoodsInfo
    {
        /// <summary>
        /// All three members start non-null: an empty Goods and two empty lists.
        /// </summary>
        public PurchaseSIService_GoodsInfo()
        {
            Goods = new Data.Goods();
            Files = new List<Data.AttachedFile>();
            Batchs = new List<Data.Batch>();
        }

        /// <summary>
        /// 商品
        /// </summary>
        public Goods Goods { get; set; }
        /// <summary>
        /// 上传文件列表
        /// </summary>
        public List<AttachedFile> Files { get; set; }
        /// <summary>
        /// 批次列表
        /// </summary>
        public List<Batch> Batchs { get; set; }
    }

    /// <summary>
    /// StockIn serializes this model to JSON. Quantity and PreSale are separate int counts.
    /// </summary>
    public class PurchaseSIService_StockInModel
    {
        /// <summary>
        /// 批次ID
        /// </summary>
        public Guid BatchID { get; set; }
        /// <summary>
        /// 货位ID
        /// </summary>
        public Guid BinID { get; set; }
        /// <summary>
        /// 入库仓库ID
        /// </summary>
        public Guid WarehouseID { get; set; }
        /// <summary>
        /// 内部编号
        /// </summary>
        public string InnerNO { get; set; }
        /// <summary>
        /// 外部编号
        /// </summary>
        public string OutNO { get; set; }
        /// <summary>
        /// 物流编号
        /// </summary>
        public string LogisticsNO { get; set; }
        /// <summary>
        /// 实收数量
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 订单预入库数量
        /// </summary>
        public int PreSale { get; set; }
    }

    public class PurchaseSIService_Bin
    {
        /// <summary>
        /// 账户id
        /// </summary>
        public Guid AccountID { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属仓库ID
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public Guid? ParentID
        {
            get;set;
        }

        /// <summary>
        /// 级别
        /// </summary>
        public int Deep { get; set; }

        /// <summary>
        /// 顶级货位ID
        /// </summary>
        public Guid TopID { get; set; }

        /// <summary>
        /// 是否停用
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// isdelete
        /// </summary>
        public bool IsDelete { get; set; }
    }
}
