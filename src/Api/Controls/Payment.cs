using System.Collections.Generic;
using CYRAFEN.Views;

namespace CYRAFEN.Api.Controls
{
    /// <summary>
    /// App Store 内购，由 iOS 平台项目实现并注册（DependencyService）
    /// </summary>
    public interface InAppPurchase
    {
        /// <summary>
        /// 取得内购商品信息（放入 Globe.productsInfo），取不到时返回 false
        /// </summary>
        bool GetProductsInfo(List<string> productIds);

        /// <summary>
        /// 购买：成功时 Globe.BuySuccess 为真，失败时 Globe.BuyFiledMessage 为失败原因
        /// </summary>
        void Pay(string orderNo, string fee, string productID, LoadingPage loadingPage);

        void RemoveNSNotificationCenter();
    }

    /// <summary>
    /// 支付宝支付，由 Android 平台项目实现并注册（DependencyService）；结果放入 Globe.ALiPayResponse
    /// </summary>
    public interface ALiPayService
    {
        /// <summary>
        /// Returns nothing. Callers read the outcome from Globe.ALiPayResponse after the call.
        /// </summary>
        void ALiPay_ForAndroid(string signString);
    }
}
