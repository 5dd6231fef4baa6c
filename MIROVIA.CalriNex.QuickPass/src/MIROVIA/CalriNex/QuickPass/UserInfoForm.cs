/*
 * User information: the most recent login and the login history kept by DBManager, newest first,
 * and a button that opens LinkPhoneForm to link a phone number to the signed-in account.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 用户信息页面
    /// </summary>
    public partial class UserInfoForm : Form
    {
        public UserInfoForm()
        {
            InitializeComponent();
        }

        private void UserInfoForm_Load(object sender, EventArgs e)
        {
            DBManager dbManager = new DBManager();
            UserInfo recent = dbManager.GetRecentUserInfo();
            this.label_recent.Text = "最近登录：" + recent.UserName + "  " + recent.LoginTime;
            List<UserInfo> list = dbManager.GetUserInfoList("");
            foreach (UserInfo user in list)
            {
                this.listView_login.Items.Add(new ListViewItem(new string[] { user.UserName, user.LoginTime, user.LoginType }));
            }
        }

        /// <summary>
        /// 关联手机号
        /// </summary>
        private void btnLinkPhone_Click(object sender, EventArgs e)
        {
            LinkPhoneForm form = new LinkPhoneForm();
            form.ShowDialog();
        }
    }
}
