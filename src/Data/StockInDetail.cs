/*
 * Describes one line of a stock-in document: goods, batch, quantity and the warehouse and bin it
 * went into, with a reference back to its parent StockIn.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data
{
    public class StockInDetail
    {
        private string _Type;
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                if (_Type == null)
                {
                    // The default tag is stored on the first read of a null field.
                    _Type = "0ZALNOVEX.StockInDetail";
                }
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        //创建一个属性返回父表
        public StockIn StockIn { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 批次ID
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// BatchName, Warehouse and Bin are plain text kept beside BatchID, WarehouseID and BinID,
        /// and nothing in this class keeps the names matched to the IDs.
        /// </summary>
        public String BatchName { get; set; }

        /// <summary>
        /// 入库数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 仓位ID
        /// </summary>
        public Guid BinID { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        public String Warehouse { get; set; }

        /// <summary>
        /// 仓位
        /// </summary>
        public String Bin { get; set; }
    }
}
