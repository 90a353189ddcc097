/*
 * Fetches and saves AccountUser records and submits complaints or suggestions, each by handing an
 * operation name and an argument array to ApiClient.
 */
using System;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service
{
   public class SaaSSystemService
    {
        public static AccountUser GetUserByID(Guid id)
        {
            object[] _p = { id };
            return ApiClient.Instance.Invoke<AccountUser, object>("ZALNOVEX.SaaSSystemService.GetUserByID", _p);
        }


        public static void SaveUser(AccountUser entity)
        {
            object[] _p = { entity };
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.SaaSSystemService.SaveUser", _p);
        }

        /// <summary>
        /// 投诉/建议
        /// </summary>
        /// <param name="entity"></param>
        public static void Insert(ZALNOVEX.Data.ServiceRequest entity)
        {
            object[] _p = { entity };
            // Unlike the two user methods, this calls the SRService operation and takes a
            // ZALNOVEX.Data.ServiceRequest rather than a CYRAFEN.Data type.
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.SRService.Insert", _p);
        }
    }
}
