/*
 * Data holder for a user's id, name and account, with settable properties.
 */
using System;
namespace CYRAFEN.Trans.Trans_ViewModel
{
    public class UserInfo
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public string account { get; set; }
        public UserInfo()
        {
        }
    }
}
