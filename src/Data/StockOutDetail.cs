/*
 * Describes one line of a stock-out document: goods, batch, bin, warehouse, sale price and
 * quantity, plus the counts returned by the customer and damaged, with a reference back to its
 * parent StockOut.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data
{
    /// <summary>
    /// Quantity, ReturnQty and DamageQty are independent ints, and this class does not check that
    /// returned plus damaged stays within the quantity shipped out.
    /// </summary>
    public class StockOutDetail
    {
        private string _Type;
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.StockOutDetail";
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
        public StockOut StockOut { get; set; }

        /// <summary>
        /// 批次ID
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// BatchName is text kept beside BatchID, and nothing here ties the two together.
        /// </summary>
        public String BatchName { get; set; }

        /// <summary>
        /// 仓位ID
        /// </summary>
        public Guid BinID { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public int SalePrice { get; set; }

        /// <summary>
        /// 出库数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 客退数量
        /// </summary>
        public int ReturnQty { get; set; }


        /// <summary>
        /// 商品ID
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 损坏数量
        /// </summary>
        public int DamageQty { get; set; }
    }
}
