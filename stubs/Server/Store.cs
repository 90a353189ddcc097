// SaaS 服务器的替身：所有服务共用的内存存储。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CYRAFEN.Data;

namespace CYRAFEN.Server
{
    public class Store
    {
        public const string LoginExpired = "登录已过期，请重新登录";

        /// <summary>
        /// 版本等级：免费版、VIP版
        /// </summary>
        public const int FreeLevel = 10, VipLevel = 30;

        public List<Account> Accounts { get; } = new List<Account>();
        public List<AccountUser> Users { get; } = new List<AccountUser>();
        public List<AccountProfile> AccountProfiles { get; } = new List<AccountProfile>();
        public List<Edition> Editions { get; } = new List<Edition>();
        public List<EditionOrder> EditionOrders { get; } = new List<EditionOrder>();
        public List<string> ExceptionLogs { get; } = new List<string>();
        public List<Warehouse> Warehouses { get; } = new List<Warehouse>();
        public List<Bin> Bins { get; } = new List<Bin>();
        public List<Goods> Goods { get; } = new List<Goods>();
        public List<AttachedFile> Files { get; } = new List<AttachedFile>();
        public List<GoodsGroup> GoodsGroups { get; } = new List<GoodsGroup>();
        public List<Batch> Batches { get; } = new List<Batch>();
        public List<Inventory> Inventories { get; } = new List<Inventory>();
        public List<Tag> Tags { get; } = new List<Tag>();
        public List<Supplier> Suppliers { get; } = new List<Supplier>();
        public List<Customer> Customers { get; } = new List<Customer>();
        public List<StockIn> StockIns { get; } = new List<StockIn>();
        public List<Data.StockOut> StockOuts { get; } = new List<Data.StockOut>();
        public List<DamageRecord> DamageRecords { get; } = new List<DamageRecord>();
        public List<ZALNOVEX.Data.ServiceRequest> ServiceRequests { get; } = new List<ZALNOVEX.Data.ServiceRequest>();
        public List<SerialNO> SerialNOs { get; } = new List<SerialNO>();
        public SmsGateway Sms { get; } = new SmsGateway();
        public PaymentGateway Payments { get; }

        /// <summary>
        /// 版本订单的支付状态：待支付、已支付、已取消、支付失败
        /// </summary>
        public const int Unpaid = 0, Paid = 10, Cancelled = 20, Failed = 30;

        /// <summary>
        /// 账号的注册渠道
        /// </summary>
        public Dictionary<Guid, int> Channels { get; } = new Dictionary<Guid, int>();

        public Store()
        {
            Payments = new PaymentGateway(this);
            Editions.Add(new Edition { ID = Guid.NewGuid(), Name = "免费版", EditionLevel = FreeLevel, CreateTime = DateTime.Now });
            Editions.Add(new Edition { ID = Guid.Parse(Normal.Globe.EditionID), Name = "VIP版", EditionLevel = VipLevel, SalePrice = 1800, CreateTime = DateTime.Now });
        }

        /// <summary>
        /// 单号：前缀 + 日期 + 当天的流水号
        /// </summary>
        public string NextNO(Guid accountID, string prefix)
        {
            var type = accountID + prefix;
            var serial = SerialNOs.FirstOrDefault(s => s.NOType == type && s.Date == DateTime.Today);
            if (serial == null)
                SerialNOs.Add(serial = new SerialNO { ID = Guid.NewGuid(), NOType = type, Date = DateTime.Today });
            serial.NO++;
            return prefix + DateTime.Today.ToString("yyyyMMdd") + serial.NO.ToString("D4");
        }

        /// <summary>
        /// 库存增减：没有这一行库存时新建；数量不可为负
        /// </summary>
        public Inventory ChangeInventory(Guid accountID, Guid goodsID, Guid batchID, Guid warehouseID, Guid binID, int quantity)
        {
            var inventory = Inventories.FirstOrDefault(i => i.AccountID == accountID && i.BatchID == batchID && i.WarehouseID == warehouseID && i.BinID == binID);
            if (inventory == null)
                Inventories.Add(inventory = new Inventory { ID = Guid.NewGuid(), AccountID = accountID, GoodsID = goodsID, BatchID = batchID, WarehouseID = warehouseID, BinID = binID });
            if (inventory.Quantity + quantity < 0)
                throw new Exception("库存不足");
            inventory.Quantity += quantity;
            return inventory;
        }

        public string WarehouseName(Guid id) => Warehouses.FirstOrDefault(w => w.ID == id)?.Name;
        public string BinName(Guid id) => Bins.FirstOrDefault(b => b.ID == id)?.Name;

        /// <summary>
        /// 计费服务通知订单已付：账号升为订单的版本，到期日延长订单的月数
        /// </summary>
        public void OnPaid(EditionOrder order, string payer)
        {
            if (order.PayState == Paid)
                return;
            order.PayState = Paid;
            order.PayTime = DateTime.Now;
            order.PayerID = payer;
            var account = Accounts.First(a => a.ID == order.AccountID);
            var start = EditionOf(account).ID == order.EditionID && account.ExpireDay > DateTime.Now ? account.ExpireDay : DateTime.Now;
            account.EditionsID = order.EditionID;
            account.ExpireDay = start.AddMonths(order.TimeLength);
        }

        public static byte[] Hash(string password)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(password ?? ""));
        }

        public AccountUser FindUser(string account, string password)
        {
            var user = Users.FirstOrDefault(u => u.Account == account && !u.IsDelete);
            return user != null && user.Password.SequenceEqual(Hash(password)) ? user : null;
        }

        /// <summary>
        /// 认证头：wx base64(账号:密码)
        /// </summary>
        public AccountUser Authenticate(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("wx "))
                return null;
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(3)));
            var i = text.IndexOf(':');
            return i < 0 ? null : FindUser(text.Substring(0, i), text.Substring(i + 1));
        }

        /// <summary>
        /// 账号当前有效的版本：VIP 版到期后回到免费版
        /// </summary>
        public Edition EditionOf(Account account)
        {
            var edition = Editions.First(e => e.ID == account.EditionsID);
            return edition.EditionLevel == VipLevel && account.ExpireDay < DateTime.Now
                ? Editions.First(e => e.EditionLevel == FreeLevel) : edition;
        }
    }
}
