/*
 * Queries stock through ApiClient in several shapes: a paged, filtered list for stock-out, a paged
 * name search, single-record lookups by inventory ID, and a per-goods detail. Each method builds a
 * positional argument array and calls Invoke with a dotted name, typing the result as one of the
 * DTOs below. InventoryService_InventoryForStockOut is the richest row, carrying warehouse, bin,
 * batch and price data. TransferService also serializes it when saving an allocation.
 * InventoryService_InventoryDetail wraps a CYRAFEN.Data.Goods together with its files and
 * per-location InventoryService_InventoryDetailInfo rows.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;

namespace CYRAFEN.Service
{
    public class InventoryService
    {
        public static List<InventoryService_InventoryForStockOut> GetInventory(string Name,string[] tags,Guid[] ids, int pageIndex, int pageSize)
        {
            // The array order is Name, tags, ids, pageSize, pageIndex, which puts pageSize ahead
            // of pageIndex, unlike the parameter list. Invoke receives only this array, so the
            // slot order, not the parameter names, is what reaches the call.
            object[] _ = new object[] { Name, tags, ids, pageSize, pageIndex };
            return ApiClient.Instance.Invoke<List<InventoryService_InventoryForStockOut>, object>("ZALNOVEX.InventoryService.GetInventory", _);
        }
        public static List<InventoryService_Inventory> Search(string Name, int pageIndex, int pageSize)
        {
            // Search reuses the same five-slot layout, filling the tags and ids slots with null.
            // It returns the slimmer InventoryService_Inventory rows.
            object[] _ = new object[] { Name, null, null, pageSize, pageIndex };
            return ApiClient.Instance.Invoke<List<InventoryService_Inventory>, object>("ZALNOVEX.InventoryService.Search", _);
        }

        /// <summary>
        /// Looks up one inventory record by its Guid and returns the slim shape. GetQRCodeInventory
        /// below takes the same kind of Guid but returns the full stock-out shape.
        /// </summary>
        public static InventoryService_Inventory QRCodeInventorySearch(Guid inventoryID)
        {
            object[] _ = new object[] { inventoryID };
            return ApiClient.Instance.Invoke<InventoryService_Inventory, object>("ZALNOVEX.InventoryService.QRCodeInventorySearch", _);
        }

        /// <summary>
        /// 获取单个库存信息
        /// </summary>
        public static InventoryService_InventoryForStockOut GetQRCodeInventory(Guid inventoryID)
        {
            object[] _ = new object[] { inventoryID };
            return ApiClient.Instance.Invoke<InventoryService_InventoryForStockOut, object>("ZALNOVEX.InventoryService.GetQRCodeInventory", _);
        }
        /// <summary>
        /// 获取商品的库存详情（新）
        /// </summary>
        public static InventoryService_InventoryDetail GetInventoryDetail(Guid goodsId)
        {
            // Returns the goods, its attached file strings and its inventory rows. The detail's
            // constructor starts Inventory as an empty list.
            object[] _ = new object[] { goodsId };
            return ApiClient.Instance.Invoke<InventoryService_InventoryDetail, object>("ZALNOVEX.InventoryService.GetInventoryDetail", _);
        }


    }
    /// <summary>
    /// Slim search row with goods identity, tags and a single Quantity. It has no warehouse, bin or
    /// batch fields.
    /// </summary>
    public class InventoryService_Inventory
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 条形码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public string[] Tag { get; set; }

        /// <summary>
        /// 商品缩略图片
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public Guid GoodsID { get; set; }
    }
    /// <summary>
    /// Stock-out row. Quantity, SaleQuantity and PreSale are separate int counts. SalePrice is an
    /// int, and HasCostPrice flags whether a cost price is available.
    /// </summary>
    public class InventoryService_InventoryForStockOut
    {
        /// <summary>
        /// 账户Id
        /// </summary>
        public Guid AccountID { get; set; }

        /// <summary>
        /// id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        public string Goods { get; set; }
         

        public string Code { get; set; }

        public string Thumbnail { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        public string Barcode { get; set; }

        /// <summary>
        /// 批次Id
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// 批次名称
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// 商品序列号
        /// </summary>
        public int SequenceNO { get; set; }

        /// <summary>
        /// 仓库Id
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string Warehouse { get; set; }

        /// <summary>
        /// 货位Id
        /// </summary>
        public Guid BinID { get; set; }

        /// <summary>
        /// 货位名称
        /// </summary>
        public string Bin { get; set; }

        /// <summary>
        /// 仓库数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public int SalePrice { get; set; }

        /// <summary>
        /// 商品数量（已出库但未发货）
        /// </summary>
        public int SaleQuantity { get; set; }

        /// <summary>
        /// 商品数量（未入库）
        /// </summary>
        public int PreSale { get; set; }

        /// <summary>
        /// 有无可用的成本价
        /// </summary>
        public bool HasCostPrice { get; set; }
        
    }

    public class InventoryService_InventoryDetail
    {
        /// <summary>
        /// Only Inventory is pre-created here. Goods and Files stay null until they are set.
        /// </summary>
        public InventoryService_InventoryDetail()
        {
            Inventory = new List<InventoryService_InventoryDetailInfo>();
        }
        /// <summary>
        /// 商品信息
        /// </summary>
        public CYRAFEN.Data.Goods Goods { get; set; }


        /// <summary>
        /// 附件图片
        /// </summary>
        public string[] Files { get; set; }

        /// <summary>
        /// 库存列表
        /// </summary>
        public List<InventoryService_InventoryDetailInfo> Inventory { get; set; }
    }

    /// <summary>
    /// Per-location row inside the detail. SequenceNO is a string here but an int in
    /// InventoryService_InventoryForStockOut, and CostPrice is an int.
    /// </summary>
    public class InventoryService_InventoryDetailInfo
    {
        /// <summary>
        /// 账户Id
        /// </summary>
        public Guid AccountID { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 成本价
        /// </summary>
        public int CostPrice { get; set; }
       
        /// <summary>
        /// 商品序列号
        /// </summary>
        public string SequenceNO { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string Warehouse { get; set; }

        /// <summary>
        /// 货位名称
        /// </summary>
        public string Bin { get; set; }

        /// <summary>
        /// 仓库数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
    }
}
