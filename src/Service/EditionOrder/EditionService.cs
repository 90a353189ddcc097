/*
 * Wraps ApiClient calls for buying and tracking editions: creating, cancelling and failing edition
 * orders, reporting payment notices, getting a payment sign string, and reading order state,
 * edition records and VIP state. Each method packs its arguments into an object array, in the
 * order the named operation takes them, and returns what ApiClient gives back, cast where needed.
 */
using System;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service.EditionOrder
{
    public class EditionService
    {
        public static string InsertEditionOrder(string accountID, string EditionID, int timeline, string fee)
        {
            object[] _p = { accountID, EditionID, timeline, fee };
            // Here and in the other string-returning methods, the cast throws InvalidCastException
            // if the returned object is not a string, and a null result comes back as null.
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.EditionService.InsertEditionOrder", _p);
        }
        public static string CancelEditionOrder(string orderNo)
        {
            object[] _p = { orderNo };
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.EditionService.CancelEditionOrder", _p);
        }

        public static string FailEditionOrder(string orderNo, string ex)
        {
            object[] _p = { orderNo, ex };
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.EditionService.FailEditionOrder", _p);
        }

        public static void OnNotifyEvent(string no, string feeStr)
        {
            // The third argument is fixed to "EditionOrder", the same order type that
            // GetAliAppPaySignString sends and that GetEditionOrderState uses by default.
            object[] _p = { no, feeStr, "EditionOrder" };
            ApiClient.Instance.Invoke<object>("ZALNOVEX.EditionService.OnNotifyEvent", _p);
        }
        public static string GetAliAppPaySignString(string orderNo, double fee, string title, string detial)
        {
            // fee.ToString() follows the current culture, so 12.5 becomes "12.5" under an
            // invariant or English culture but "12,5" under a culture that uses a comma as the
            // decimal separator.
            object[] _p = { orderNo, "EditionOrder", fee.ToString(), title, detial };
            return (string)ApiClient.Instance.Invoke<object>("ZALNOVEX.AlipayService.GetAliAppPaySignString", _p);
        }
        public static int GetEditionOrderState(string orderNo, string orderType = "EditionOrder")
        {
            object[] _p = { orderNo, orderType };
            return ApiClient.Instance.InvokeReturnValue<int, object>("ZALNOVEX.EditionService.GetEditionOrderState", _p);
        }

        public static Data.Edition GetEditionEntities(string editionID)
        {
            object[] _p = { editionID };
            return ApiClient.Instance.Invoke<Edition, object>("ZALNOVEX.EditionService.GetEditionEntities", _p);
        }


        public class Vip
        {
            public int? EditionLevel { get; set; }
            public DateTime? ExpireDay { get; set; }
            public int Channel { get; set; }
        }

        /// <summary>
        /// 获取vip版本等级 App版本专用
        /// </summary>
        /// <returns></returns>
        public static Vip GetVipStateByApp()
        {
            object[] _p = { };
            var res = ApiClient.Instance.Invoke<Vip, object>("ZALNOVEX.EditionService.GetVipStateByApp", _p);
            //EditionLevel: 等级
            //ExpireDay: 到期时间
            return res;
        }
    }


}
