namespace CYRAFEN.Enums
{
    /// <summary>
    /// 付款方式（名称即出库页面的选项）
    /// </summary>
    public enum PayWay
    {
        /// <summary>
        /// Values step by ten, and numeric conversions yield these numbers. Keep existing ones
        /// unchanged when adding options.
        /// </summary>
        现金 = 10,
        刷卡 = 20,
        支付宝 = 30,
        微信 = 40,
        其他 = 90
    }

    /// <summary>
    /// 出库类型
    /// </summary>
    public enum StockOutType
    {
        SaleOut = 10
    }

    /// <summary>
    /// 入库类型
    /// </summary>
    public enum StockInType
    {
        /// <summary>
        /// 采购入库
        /// </summary>
        Purchase = 10,

        /// <summary>
        /// 退货入库
        /// </summary>
        Return = 20
    }
}
