/*
 * Saves a stock transfer by turning the inventory row into a JSON string. That string is sent
 * through ApiClient with a warehouse ID, a bin ID and a quantity, in that order.
 */
using CYRAFEN.Data;
using CYRAFEN.Api;
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Service
{
    public class TransferService
    {
        public static void SaveAllocation_App(InventoryService_InventoryForStockOut stockOutDetail, Guid warehouseID, Guid binID, int Quantity)
        {
            string InventoryStr = JsonConvert.SerializeObject(stockOutDetail);
            
            object[] _ = new object[] { InventoryStr, warehouseID, binID, Quantity };
            ApiClient.Instance.Invoke("ZALNOVEX.TransferService.SaveAllocation_App", _);
        }

    }
}
