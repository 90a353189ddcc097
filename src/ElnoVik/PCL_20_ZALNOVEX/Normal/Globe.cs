using System;

namespace CYRAFEN.Normal
{
    /// <summary>
    /// 全局变量与公用方法
    /// </summary>
    public static class Globe
    {
        /// <summary>
        /// VIP 版本ID（购买会员时下单的版本）
        /// </summary>
        public static string EditionID = "5f0c3c2e-7a1d-4b8e-9c61-2d4f8a7b9e30";
    }
}
