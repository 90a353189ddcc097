// SaaS 服务器的替身：版本、VIP 状态和购买版本的订单。
using System;
using System.Globalization;
using System.Linq;
using CYRAFEN.Data;
using static CYRAFEN.Service.EditionOrder.EditionService;

namespace CYRAFEN.Server
{
    public class EditionService : Service
    {
        public Edition GetEditionEntities(string editionID)
        {
            return Store.Editions.FirstOrDefault(e => e.ID.ToString() == editionID);
        }

        public Vip GetVipStateByApp()
        {
            var account = Account;
            var edition = Store.Editions.First(e => e.ID == account.EditionsID);
            int channel;
            Store.Channels.TryGetValue(account.ID, out channel);
            return new Vip { EditionLevel = edition.EditionLevel, ExpireDay = edition.EditionLevel == Store.VipLevel ? account.ExpireDay : (DateTime?)null, Channel = channel };
        }

        /// <summary>
        /// 下单购买版本：金额须与版本价格乘以月数相符；返回订单号，出错时返回 ERROR:原因
        /// </summary>
        public string InsertEditionOrder(string accountID, string EditionID, int timeline, string fee)
        {
            var edition = GetEditionEntities(EditionID);
            decimal amount;
            if (accountID != User.AccountID.ToString())
                return "ERROR:账号不符";
            if (edition == null || edition.EditionLevel != Store.VipLevel)
                return "ERROR:版本不存在";
            if (timeline <= 0 || !decimal.TryParse(fee, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount * 100 != edition.SalePrice * timeline)
                return "ERROR:套餐金额不符";
            var order = new EditionOrder
            {
                AccountID = User.AccountID,
                ID = Guid.NewGuid(),
                PayState = Store.Unpaid,
                OrderNO = Store.NextNO(Guid.Empty, "VIP"),
                EditionID = edition.ID,
                PayPrice = (int)(amount * 100),
                TimeLength = timeline,
                CreateTime = DateTime.Now,
                UserID = User.ID
            };
            Store.EditionOrders.Add(order);
            return order.OrderNO;
        }

        EditionOrder Order(string orderNo) => Store.EditionOrders.FirstOrDefault(o => o.OrderNO == orderNo && o.AccountID == User.AccountID);

        string SetState(string orderNo, int state, string status)
        {
            var order = Order(orderNo);
            if (order == null)
                return "ERROR:订单不存在";
            if (order.PayState == Store.Paid)
                return "ERROR:订单已支付";
            order.PayState = state;
            order.PayStatus = status;
            return orderNo;
        }

        public string CancelEditionOrder(string orderNo)
        {
            return SetState(orderNo, Store.Cancelled, "已取消");
        }

        public string FailEditionOrder(string orderNo, string ex)
        {
            return SetState(orderNo, Store.Failed, ex);
        }

        /// <summary>
        /// 支付结果通知：只有计费服务确实收到了这笔款时才记为已付
        /// </summary>
        public string OnNotifyEvent(string no, string feeStr, string orderType)
        {
            var order = Order(no);
            if (order == null)
                return "ERROR:订单不存在";
            if (!Store.Payments.Received.Contains(no))
                return "ERROR:未收到付款";
            Store.OnPaid(order, User.Name);
            return no;
        }

        public int GetEditionOrderState(string orderNo, string orderType)
        {
            var order = Order(orderNo);
            if (order == null)
                throw new Exception("订单不存在");
            return order.PayState;
        }
    }
}
