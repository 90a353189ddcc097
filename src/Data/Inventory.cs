/*
 * Records a quantity of one goods and batch held in a warehouse bin for an account, serialized to
 * JSON with a "$T" type tag.
 */
using System;
using Newtonsoft.Json;

namespace CYRAFEN.Data {
    public class Inventory
    {
        private string _Type;
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                // Only a null field is replaced, so a tag read from JSON or assigned in code is
                // kept as given.
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.Inventory";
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

        /// <summary>
        /// 账号分区ID
        /// </summary>
        public Guid AccountID { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public Guid GoodsID { get; set; }

        /// <summary>
        /// 批次ID
        /// </summary>
        public Guid BatchID { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        public Guid WarehouseID { get; set; }

        /// <summary>
        /// 仓位ID
        /// </summary>
        public Guid BinID { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
    }
}
