// SaaS 服务器的替身：支付宝 App 支付的订单串（交给支付宝替身）。
using System.Linq;

namespace CYRAFEN.Server
{
    public class AlipayService : Service
    {
        /// <summary>
        /// 未支付的订单才能支付；出错时返回 ERROR:原因
        /// </summary>
        public string GetAliAppPaySignString(string orderNo, string orderType, string fee, string title, string detial)
        {
            var order = Store.EditionOrders.FirstOrDefault(o => o.OrderNO == orderNo && o.AccountID == User.AccountID);
            if (order == null)
                return "ERROR:订单不存在";
            if (order.PayState != Store.Unpaid)
                return "ERROR:订单不能支付";
            return Store.Payments.SignString(orderNo, fee, title, detial);
        }
    }
}
