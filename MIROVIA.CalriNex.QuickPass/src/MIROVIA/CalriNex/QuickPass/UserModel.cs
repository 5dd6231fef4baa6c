/*
 * Account data kept by the client: a login-history row (UserInfo table), a sign-up saved after the
 * service accepted it (RegisterUser table), and the online id of whoever is signed in now.
 */
namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 历史登录用户
    /// </summary>
    public class UserInfo
    {
        private string userName = "";
        private string userImage = "";
        private string loginTime = "";
        private string loginType = "";

        public string UserName { get { return userName; } set { userName = value; } }
        public string UserImage { get { return userImage; } set { userImage = value; } }
        public string LoginTime { get { return loginTime; } set { loginTime = value; } }
        public string LoginType { get { return loginType; } set { loginType = value; } }
    }

    /// <summary>
    /// 注册用户
    /// </summary>
    public class RegisterUser
    {
        /// <summary>
        /// 注册方式
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 用户类型：1个人，2企业
        /// </summary>
        public int usertype { get; set; }
        public string phone { get; set; }
        public string verify_code { get; set; }
        /// <summary>
        /// AES加密后的密码
        /// </summary>
        public string password { get; set; }
        public string email { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// 当前登录用户
    /// </summary>
    public static class LoginUserGlobal
    {
        private static string mOnlineId = "";

        public static string OnlineId
        {
            get
            {
                return mOnlineId;
            }
            set
            {
                mOnlineId = value;
            }
        }
    }
}
