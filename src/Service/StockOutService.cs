/*
 * Saves stock-out documents with their lines and searches them through ApiClient. Save turns the
 * header view model and the line list into two JSON strings before the call. Search and
 * GetStockOutDetail pass their arguments unchanged and get back typed lists of the nested view
 * classes. A list view holds header fields plus a Details list of detail views, and
 * GetStockOutDetail returns those detail views for one document ID.
 */
using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;
using CYRAFEN.Enums;
using Newtonsoft.Json;

namespace CYRAFEN.Service
{
    public class StockOutService
    {
        public static void Save(StockOutService_StockOutViewModel stockOut, List<InventoryService_InventoryForStockOut> stockOutDetails) 
        {
            // Both values are serialized with Newtonsoft's default settings, so the operation
            // receives JSON text and not objects, and a null argument becomes the string "null".
            var js1 = JsonConvert.SerializeObject(stockOut);
            var js2 = JsonConvert.SerializeObject(stockOutDetails);

            object[] _p = { js1, js2 };
            ApiClient.Instance.Invoke<object>("ZALNOVEX.StockOutService.Save_App", _p);
        }
        public class StockOutService_StockOutViewModel
        {
            public string NO { get; set; }
            public string InnerNO { get; set; }
            public string OutNO { get; set; }
            public Guid CustomerID { get; set; }
            public int Freight { get; set; }
            /// <summary>
            /// PayWay and StockOutType are plain ints in this model, while Data.StockOut uses the
            /// PayWay and StockOutType enums, so callers pass the enum's numeric value.
            /// </summary>
            public int PayWay { get; set; }
            public int StockOutType { get; set; }
        }

        public static List<StockOutService_StockOutListView> Search(string NO, int Type, string Good, string Customer, string User, DateTime StartDate, DateTime EndDate, int pageSize, int pageIndex)
        {
            // The arguments go in the fixed positional order the Search operation takes, with
            // pageSize and pageIndex last. Swapping two arguments of the same type, such as Good
            // and Customer, still compiles.
            object[] _p = { NO, Type, Good, Customer, User, StartDate, EndDate, pageSize, pageIndex };
            return ApiClient.Instance.Invoke<List<StockOutService_StockOutListView>, object>("ZALNOVEX.StockOutService.Search", _p);
        }


        public class StockOutService_StockOutListView
        {
            public StockOutService_StockOutListView() 
            {
                // A newly constructed list view starts with an empty Details list rather than
                // null.
                Details = new List<StockOutService_StockOutDetailView>();
            }
            public Guid ID { get; set; }
            public string NO { get; set; }
            public string InnerNO { get; set; }
            public string OutNO { get; set; }
            public string PayWay { get; set; }
            public StockOutType StockOutType { get; set; }
            public int Freight { get; set; }
            public DateTime CreateTime { get; set; }
            public string User { get; set; }
            public string Customer { get; set; }
            public string Phone { get; set; }
            public List<StockOutService_StockOutDetailView> Details { get; set; }
        }

        public static List<StockOutService_StockOutDetailView> GetStockOutDetail(Guid StockOutID) 
        {

            object[] _p = { StockOutID};
            return ApiClient.Instance.Invoke<List<StockOutService_StockOutDetailView>, object>("ZALNOVEX.StockOutService.GetStockOutDetail", _p);
        }

        public class StockOutService_StockOutDetailView
        {
            public Guid GoodsId { get; set; }
            public string GoodsName { get; set; }
            public string[] Tag { get; set; }
            public string Unit { get; set; }
            public string Thumbnail { get; set; }
            public int SalePrice { get; set; }
            public int Quantity { get; set; }
            public int ReturnQty { get; set; }
            public int DamageQty { get; set; }
            public int SequenceNO { get; set; }
            public string Bin { get; set; }
            public string Warehouse { get; set; }
            public string Code { get; set; }
            public string Barcode { get; set; }
            public string Remarks { get; set; }
        }
    }
}
