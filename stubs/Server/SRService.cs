// SaaS 服务器的替身：客服服务请求（意见反馈）。
using System;
using System.Collections.Generic;
using ZALNOVEX.Data;

namespace CYRAFEN.Server
{
    public class SRService : Service
    {
        public void Insert(ServiceRequest entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Content))
                throw new Exception("请填写您宝贵的意见");
            entity.ID = Guid.NewGuid();
            entity.AccountID = User.AccountID;
            entity.PartitionID = Account.PartitionID;
            entity.CreateTime = DateTime.Now;
            Store.ServiceRequests.Add(entity);
        }
    }
}
