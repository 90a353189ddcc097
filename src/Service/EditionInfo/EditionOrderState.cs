namespace CYRAFEN.Service.EditionInfo
{
    /// <summary>
    /// 版本订单的支付状态
    /// </summary>
    public enum EditionOrderState
    {
        /// <summary>
        /// GetEditionOrderState returns an int, so compare it against (int)Payed, which is 10.
        /// </summary>
        Payed = 10
    }
}
