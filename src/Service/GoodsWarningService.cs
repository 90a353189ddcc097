/*
 * Lists goods with their per-batch warning settings and changes the warning quantity and expiry of
 * one entry, both through ApiClient. GetWarningList returns Goods_Warnning entries. Each entry
 * holds a Batch list of BatchInfo_Warnning, whose Expired and WarningQty are nullable.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Data;
using CYRAFEN.Api;

namespace CYRAFEN.Service
{
    public class GoodsWarningService
    {
        public static List<Goods_Warnning> GetWarningList(String name, String code, String barcode, int option,int pageIndex,int pageSize)
        {
            // The call sees the array order name, code, barcode, option, pageIndex, pageSize.
            // Option is passed through as a plain int.
            object[] _ = new object[] { name, code, barcode, option, pageIndex, pageSize };
            return ApiClient.Instance.Invoke<List<Goods_Warnning>, object>("ZALNOVEX.GoodsWarningService.GetWarningList", _);
        }
        public static void ChangeWarningQtyAndExpired(Guid id, DateTime? date, int qty)
        {
            object[] _ = new object[] { id, date, qty };
            // The typed result is discarded and the method returns nothing. A null date still
            // takes the second slot.
            ApiClient.Instance.Invoke<List<Goods_Warnning>, object>("ZALNOVEX.GoodsWarningService.ChangeWarningQtyAndExpired", _);
        }
        public class Goods_Warnning
        {
            public Goods_Warnning()
            {
                Batch = new List<BatchInfo_Warnning>();
            }
            public Guid GoodsID { get; set; }
            public string GoodsName { get; set; }
            public string Code { get; set; }
            public string Barcode { get; set; }
            public string[] Tag { get; set; }
            public string Unit { get; set; }
            public string Thumbnail { get; set; }
            public List<BatchInfo_Warnning> Batch { get; set; }
        }
        public class BatchInfo_Warnning
        {
            public Guid BatchId { get; set; }
            public string BatchName { get; set; }
            public DateTime? Expired { get; set; }
            public int SequenceNO { get; set; }
            public int? WarningQty { get; set; }
        }
    }
}
