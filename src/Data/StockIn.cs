using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CYRAFEN.Data;
using CYRAFEN.Enums;

namespace CYRAFEN.Data
{
    //入库单表
    public class StockIn
    {
        /// <summary>
        /// Same pattern as the other data types: null means unset and is replaced on read.
        /// </summary>
        private string _Type;
        /// <summary>
        /// Serialized as "$T". An incoming non-null value is kept; a missing or null one reads back
        /// as the fixed name, so output never has a null "$T".
        /// </summary>
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.StockIn";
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
        /// 账号ID
        /// </summary>
         public Guid AccountID { get; set; }

         /// <summary>
         /// 单据号
         /// </summary>
         public String NO { get; set; }

        /// <summary>
        /// 业务单据号
        /// </summary>
        public String InnerNO { get; set; }

        /// <summary>
        /// 外部单据号
        /// </summary>
        public String OutNO { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public String LogisticsNO { get; set; }

        /// <summary>
        /// CreateTime
        /// </summary>
         public DateTime CreateTime { get; set; }

         /// <summary>
         /// 操作员ID
         /// </summary>
         public Guid UserID { get; set; }

         /// <summary>
         /// 操作员姓名
         /// </summary>
         public String User { get; set; }

        /// <summary>
        /// 入库类型
        /// </summary>
        public StockInType StockInType { get; set; }

        /// <summary>
        /// 出库单ID
        /// </summary>
        public Guid StockOutID { get; set; }

        //创建一个属性，返回字表
        public List<StockInDetail> StockInDetails { get; set; }
    }
}
