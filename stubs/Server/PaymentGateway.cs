// 支付宝和 App Store 的替身：这里没有真正的计费服务，订单一直是未支付。
// 只有测试自己的调用（Pay）才能把一个订单记为已支付，就像计费服务通知服务器那样。
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYRAFEN.Server
{
    public class PaymentGateway
    {
        readonly Store _store;

        public PaymentGateway(Store store)
        {
            _store = store;
        }

        /// <summary>
        /// 收到付款的订单号
        /// </summary>
        public HashSet<string> Received { get; } = new HashSet<string>();

        /// <summary>
        /// 把订单记为已付（只供测试调用），并通知服务器
        /// </summary>
        public void Pay(string orderNo)
        {
            lock (_store)
            {
                // An unknown order number makes First throw InvalidOperationException before
                // anything is recorded.
                var order = _store.EditionOrders.First(o => o.OrderNO == orderNo);
                Received.Add(orderNo);
                _store.OnPaid(order, "测试付款");
            }
        }

        /// <summary>
        /// 支付宝 App 支付的订单串（不含真实签名）
        /// </summary>
        public string SignString(string orderNo, string fee, string title, string detail)
        {
            return "app_id=CYRAFEN&method=alipay.trade.app.pay&out_trade_no=" + orderNo + "&total_amount=" + fee + "&subject=" + title + "&body=" + detail + "&sign=unsigned";
        }
    }
}
