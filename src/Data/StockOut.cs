using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CYRAFEN.Enums;

namespace CYRAFEN.Data
{
    //出库单表
    public class StockOut
    {
        /// <summary>
        /// StockOutDetails and each detail's StockOut point at each other. If both sides are set,
        /// Json.NET's default loop handling throws while serializing. PayWay and StockOutType are
        /// enums and serialize as numbers by default. Freight is a whole-number int.
        /// </summary>
        private string _Type;
        [JsonProperty(PropertyName = "$T")]
        public string Type
        {
            get
            {
                if (_Type == null)
                {
                    _Type = "0ZALNOVEX.StockOut";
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
        /// 客户
        /// </summary>
        public Guid CustomerID { get; set; }

        /// <summary>
        /// 运费
        /// </summary>
        public int Freight { get; set; }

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
        /// 付款方式
        /// </summary>
        public PayWay PayWay { get; set; }

        /// <summary>
        /// 出库类型
        /// </summary>
        public StockOutType StockOutType { get; set; }

        //创建一个属性，返回子表
        public List<StockOutDetail> StockOutDetails { get; set; }
    }
}
