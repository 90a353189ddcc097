// 支付的替身：手机平台项目对支付宝 SDK 和 App Store 内购的实现。这里拿不到这两个计费服务，
// 所以替身总是回答“未支付”：支付宝返回用户取消，内购返回购买失败。订单因此一直未付。
using System.Collections.Generic;
using CYRAFEN.Api.Controls;
using CYRAFEN.Normal;
using CYRAFEN.Views;

namespace CYRAFEN.Host
{
    /// <summary>
    /// Two payment services that never succeed: the Alipay one writes a fixed failure response into
    /// Globe.ALiPayResponse, and the in-app purchase one sets Globe.BuySuccess to false with a
    /// message, so callers read the failure from those shared Globe fields.
    /// </summary>
    public class AlipayStandIn : ALiPayService
    {
        public void ALiPay_ForAndroid(string signString)
        {
            Globe.ALiPayResponse = "resultStatus={4000};memo={订单支付失败};result={}";
        }
    }

    public class InAppPurchaseStandIn : InAppPurchase
    {
        public bool GetProductsInfo(List<string> productIds)
        {
            return false;
        }

        /// <summary>
        /// orderNo, fee, productID and loadingPage are all ignored.
        /// </summary>
        public void Pay(string orderNo, string fee, string productID, LoadingPage loadingPage)
        {
            Globe.BuySuccess = false;
            Globe.BuyFiledMessage = "无法连接到 iTunes Store";
        }

        public void RemoveNSNotificationCenter()
        {
        }
    }
}
