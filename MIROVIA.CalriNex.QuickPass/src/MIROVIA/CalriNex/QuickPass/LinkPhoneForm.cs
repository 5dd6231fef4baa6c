/*
 * Lets the signed-in user link a mobile number. The first button asks the server to text a code to
 * the entered number, and the second sends the number, that code and the current online id to
 * update the account. Both handlers check the number with CheckMobile and post a form string
 * through PostData.HttpPost. They stop silently on an empty reply, and otherwise read
 * ResponseFlag, where "0" means success and any other value shows FailureMsg.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 关联手机号页面
    /// </summary>
    public partial class LinkPhoneForm : Form
    {
        public LinkPhoneForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 请求短信验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGetCode_Click(object sender, EventArgs e)
        {
            string phone = this.textBox_phone.Text.Trim();
            if (string.IsNullOrEmpty(phone))
            {
                MessageBox.Show("手机号不能为空！");
                return;
            }
            if (CheckMobile(phone))
            {
                // The phone value goes into the form body as typed; CheckMobile has already
                // limited it to 11 digits.
                string PostDataStr = String.Format("type=verifyCode&phone={0}", phone);
                string responseJson = PostData.HttpPost(Utility.GetServerUrl()+"reqvcode", PostDataStr);
                // An empty reply ends the handler without any message to the user.
                if (string.IsNullOrEmpty(responseJson))
                {
                    return;
                }
                ReqPhoneCodeJson result = JsonHelper.ParseFromJson<ReqPhoneCodeJson>(responseJson);
                if (result.ResponseFlag == "0")
                {
                    MessageBox.Show("发送成功！");
                }
                else
                {
                    MessageBox.Show(result.FailureMsg);
                }
            }
        }
        /// <summary>
        /// 调用接口进行手机号关联
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLink_Click(object sender, EventArgs e)
        {
            // Read from LoginUserGlobal at click time, so the request uses whoever is signed in at
            // that moment.
            string online_id = LoginUserGlobal.OnlineId;
            string phone = this.textBox_phone.Text.Trim();
            string verify_code = textBox_code.Text.Trim();
            if (string.IsNullOrEmpty(phone))
            {
                MessageBox.Show("手机号不能为空！");
                return;
            }
            if (string.IsNullOrEmpty(verify_code))
            {
                MessageBox.Show("密码不能为空！");
                return;
            }
            if (!CheckMobile(phone))
            {
                return;
            }
            string PostDataStr = String.Format("online_id={0}&verify_code={1}&phone={2}", online_id, verify_code, phone);
            string responseJson = PostData.HttpPost(Utility.GetServerUrl()+"updateinfo", PostDataStr);
            if (string.IsNullOrEmpty(responseJson))
            {
                return;
            }
            UpdataInfoJson result = JsonHelper.ParseFromJson<UpdataInfoJson>(responseJson);
            if(result.ResponseFlag=="0")
            {
               MessageBox.Show("关联成功！");
               // The form closes only after a successful link; on failure it stays open so the
               // user can retry.
               this.Close();
            }
            else
            {
                MessageBox.Show(result.FailureMsg);
            }
        }
        /// <summary>
        /// 手机号格式正则验证
        /// </summary>
        /// <param name="PhoneNum"></param>
        /// <returns></returns>
        private bool CheckMobile(string PhoneNum)
        {
            // Accepts exactly 11 digits, starting with 1 and then 3, 5 or 8: "13812345678" passes,
            // while "12812345678" and "1381234567" fail.
            Regex mobilePattern = new Regex(@"^[1][358]\d{9}$");
            if (string.IsNullOrEmpty(PhoneNum))
            {
                // Blank input returns false with no message, because both callers have already
                // shown their own empty-field message before calling.
                return false;
            }
            else
            {
                if (mobilePattern.IsMatch(PhoneNum))
                {
                    return true;
                }
                else
                {
                    MessageBox.Show("手机号不正确，请重新输入！");
                    return false;
                }
            }
        }
    }
}
