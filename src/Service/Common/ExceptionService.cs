/*
 * Reports an error by passing the account ID, error text, position and an integer t, which
 * defaults to 2, to ApiClient's Insert operation.
 */
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service.Common
{
    public class ExceptionService
    {
        public static void Insert(string accountID,string ex, string position,int t=2)
        {
            object[] _p = { accountID,ex,position,t };
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.ExceptionService.Insert", _p);
        }
    }
}
