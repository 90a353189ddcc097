// SaaS 服务器的替身：版本与 VIP 状态。
using System;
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
    }
}
