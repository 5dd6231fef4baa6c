/*
 * Runs the window's three sign-up paths (phone with a texted code, e-mail, and user name), one per
 * tab. Each submit handler reads the trimmed text boxes, stops at the first empty field or
 * password mismatch, and then runs a format check (CheckMobile, CheckMail or IsCorrectUserName).
 * Those checks show their own message, so callers just return. The password goes through
 * AES.AESEncrypt, the fields are posted to the service's reg endpoint through HttpPost, and the
 * JSON reply is parsed. A flag of "0" saves a RegisterUser through DBManager and closes the form.
 * Every request shares the static cookieCon, so cookies set by the code request travel with the
 * later phone registration.
 */
using System;
using System.Windows.Forms;



using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

//主要是用于注册

namespace MIROVIA.CalriNex.QuickPass
{
    public partial class RegisterForm : System.Windows.Forms.Form
    {
        //定义保持会话用的cookie
        public static CookieContainer cookieCon = new CookieContainer();
        /// <summary>
        /// All controls and event wiring come from the designer part, so no handler fires before
        /// this call.
        /// </summary>
        public RegisterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checking the personal button on each tab makes every path start with user type 1 unless
        /// the person picks the business option.
        /// </summary>
        private void RegisterForm_Load(object sender, EventArgs e)
        {
            radioBtnPhonePersonal.Checked = true;
            radioBtnMailPersonal.Checked = true;
            radioBtnNormalPer.Checked = true;
        }

        //手机注册
        private void buttonPhoneRegister_Click(object sender, EventArgs e)
        {
            // User type is 1 for a person and 2 for a business; only the two radio buttons decide
            // it.
            int userType = 1;

            if (!radioBtnPhonePersonal.Checked)
            {
                userType = 2; //企业
            }

            // Fields are trimmed first, so input of only spaces counts as empty in the checks
            // below.
            string phoneNum = textBoxphoneNum.Text.Trim();
            string phonePassWord = textBoxPhoneCode.Text.Trim();
            string phonePassWordConfirm = textBoxPhoneCodeConfirm.Text.Trim();
            string verifyCode = textBoxMegCode.Text.Trim();//获取短信验证码

            if (String.IsNullOrEmpty(phoneNum))
            {
                MessageBox.Show("手机号不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(phonePassWord))
            {
                MessageBox.Show("密码不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(phonePassWordConfirm))
            {
                MessageBox.Show("确认密码不能为空！");
                return;
            }

            if (phonePassWord != phonePassWordConfirm)
            {
                MessageBox.Show("确认密码不一致！");
                return;
            }

            string encryptedPassWord = AES.AESEncrypt(phonePassWord);
            if (String.IsNullOrEmpty(verifyCode))
            {
                MessageBox.Show("短信验证码不能为空！");
                return;
            }

            // CheckMobile has already shown its message on failure, so this only stops the
            // handler.
            if (!CheckMobile(phoneNum))
            {
                return;
            }

            //点击提交注册       
            string postDataStr = string.Format("type=phone&usertype={0}&phone={1}&verify_code={2}&password={3}", userType, phoneNum, verifyCode, encryptedPassWord);
            // All three paths post to the same reg endpoint; the type field (phone, email or
            // namePass) tells the service which fields to read.
            string requestUrl = Utility.GetServerUrl() + @"reg";

            // HttpPost returns null after showing the error itself, so an empty result means stop
            // without a second message.
            string responseJson = HttpPost(requestUrl, postDataStr);

            if (String.IsNullOrEmpty(responseJson))
            {
                return;
            }
            // The reply is parsed into RegisterJson; ResponseFlag "0" is the only value treated as
            // success, and every other value shows FailureMsg.
            RegisterJson respJson = JsonHelper.ParseFromJson<RegisterJson>(responseJson);
            if (respJson.ResponseFlag == "0")
            {
                //把数据保存用于下次登录使用
                DBManager dbManager = new DBManager();


                // The encrypted password is saved, never the plain one; e-mail and name are left
                // empty for this path.
                RegisterUser registeredUser = new RegisterUser();
                registeredUser.type = "phone";
                registeredUser.usertype = userType;
                registeredUser.phone = phoneNum;
                registeredUser.verify_code = verifyCode;
                registeredUser.password = encryptedPassWord;
                registeredUser.email = "";
                registeredUser.name = "";

                // The local record is written only after the service has accepted the sign-up.
                dbManager.AddRegisterUser(registeredUser);

                MessageBox.Show("注册成功！");

                //返回登录界面

                this.Close();

            }
            else
            {
                // The service's own failure text is shown as it arrives.
                MessageBox.Show(respJson.FailureMsg);
            }
        }

        /// <summary>
        /// 功能：检查手机号的合法性
        /// </summary>
        /// <param name="PhoneNum"></param>
        /// <returns></returns>
        private bool CheckMobile(string PhoneNum)
        {

            // Accepts exactly 11 digits: a 1, then 3, 5 or 8, then nine more digits. For example,
            // 13812345678 passes, while 12812345678 fails on the second digit and 1381234567 fails
            // on length.
            Regex MobileReg = new Regex(@"^[1][358]\d{9}$");   //手机正则表达式
            if (String.IsNullOrEmpty(PhoneNum))
                return false;
            // Only a non-empty number that fails the pattern shows a message; an empty one returns
            // false quietly, since callers have already reported that case.
            if (MobileReg.IsMatch(PhoneNum))
                return true;
            else
            {
                MessageBox.Show("手机号不正确，请重新输入！");
                return false;
            }
        }



        //点击发送验证码
        private void BtnMessage_Click(object sender, EventArgs e)
        {
            // Reads the same phone box as the submit handler, so the code is requested for the
            // number that is later registered.
            string phoneNum = textBoxphoneNum.Text.Trim();

            if (String.IsNullOrEmpty(phoneNum))
            {
                MessageBox.Show("手机号不能为空！");


                return;
            }

            // No request is sent for a badly formed number; CheckMobile has already told the
            // person why.
            if (CheckMobile(phoneNum))
            {

                //直接推送到服务器发送验证码
                string postDataStr = string.Format("type=verifyCode&phone={0}", phoneNum);

                string requestUrl = Utility.GetServerUrl() + @"reqvcode";

                // Sending through HttpPost stores any cookie from this reply in cookieCon, and
                // that cookie goes back with the later reg request.
                string responseJson = HttpPost(requestUrl, postDataStr);

                if (String.IsNullOrEmpty(responseJson))
                {
                    return;
                }
                // A flag of "0" only means the service accepted the request; the code itself
                // arrives by text message and is typed into textBoxMegCode.
                ReqPhoneCodeJson respJson = JsonHelper.ParseFromJson<ReqPhoneCodeJson>(responseJson);
                if (respJson.ResponseFlag == "0")
                {
                    MessageBox.Show("发送成功！");
                }
                else
                {
                    MessageBox.Show(respJson.FailureMsg);
                }
            }

        }

        /// <summary>
        /// Sends postDataStr as a form-encoded POST and returns the reply body, or null after
        /// showing the exception message when anything in the exchange throws.
        /// </summary>
        private string HttpPost(string Url, string postDataStr)
        {
            try
            {

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Content length is counted in GB2312 bytes, which matches the GB2312 writer
                // below, so the declared length equals the bytes sent.
                request.ContentLength = Encoding.GetEncoding("gb2312").GetByteCount(postDataStr);
                // The static container is shared by every instance and call, so cookies persist
                // across requests for the life of the process.
                request.CookieContainer = cookieCon;
                Stream myRequestStream = request.GetRequestStream();
                StreamWriter myStreamWriter = new StreamWriter(myRequestStream, Encoding.GetEncoding("gb2312"));
                myStreamWriter.Write(postDataStr);
                myStreamWriter.Close();

                // GetResponse throws on HTTP error statuses, so those also end in the catch block
                // and return null.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                response.Cookies = cookieCon.GetCookies(response.ResponseUri);

                Stream myResponseStream = response.GetResponseStream();
                // The reply is read as UTF-8, unlike the GB2312 request body.
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string responseText = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();

                return responseText;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Turns the input method off for the password box on each key press.
        /// </summary>
        private void textBoxPhoneCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            //手机密码,不能有中文
            textBoxPhoneCode.ImeMode = ImeMode.Off;
            Regex wordPattern = new Regex(@"^\w+$");
            // The pattern is tested on the text already in the box before the new key is added. An
            // empty box lets any key through; otherwise, a box holding a non-word character
            // swallows the pending key and shows a message.
            if (textBoxPhoneCode.Text != "")
            {


                if (wordPattern.IsMatch(textBoxPhoneCode.Text))
                {
                    e.Handled = false;

                }
                else
                {
                    MessageBox.Show("只能为字母、数字和下划线！");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 检查邮箱是否正确
        /// </summary>
        /// <returns></returns>
        private bool CheckMail()
        {
            bool isValid = true;
            string mailAddress = textBoxMailAddress.Text.Trim();

            // Requires a local part of letters, digits, underscore or hyphen, optional
            // dot-separated word parts, an @, then one or more word labels each ending in a dot,
            // and a final label of 2 to 5 word characters. A final label of 6 characters fails.
            Regex mailPattern = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");


            if (!mailPattern.IsMatch(mailAddress))
            {
                isValid = false;
                MessageBox.Show("邮箱不正确，请重新输入！");
            }
            return isValid;
        }

        /// <summary>
        /// 邮箱注册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMailRegister_Click(object sender, EventArgs e)
        {
            // Same step order as the phone path, but there is no texted code: the message after
            // success sends the person to their mailbox to activate.
            string mailAddress = textBoxMailAddress.Text.Trim();
            string mailPass = textBoxMailCode.Text.Trim();
            string mailPassConfirm = textBoxMailCodeConfirm.Text.Trim();

            // When personal is not checked, the business button is set checked explicitly, so the
            // form shows the same type that is sent.
            int userType = 1;
            if (radioBtnMailPersonal.Checked)
            {
                radioBtnMailCompany.Checked = false;
            }
            else
            {
                radioBtnMailCompany.Checked = true;
                userType = 2; //企业
            }


            if (String.IsNullOrEmpty(mailAddress))
            {
                MessageBox.Show("邮箱不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(mailPass))
            {
                MessageBox.Show("密码不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(mailPassConfirm))
            {
                MessageBox.Show("确认密码不能为空！");
                return;
            }

            if (mailPass != mailPassConfirm)
            {
                MessageBox.Show("确认密码不一致！");
                return;
            }
            string encryptedPassWord = AES.AESEncrypt(mailPass);


            // CheckMail reads the text box itself rather than mailAddress, and it runs only after
            // the empty check has passed.
            if (!CheckMail())
            {


                return;
            }



            //继续发送到服务器收集验证


            //点击提交注册       
            string postDataStr = string.Format("type=email&usertype={0}&email={1}&password={2}", userType, mailAddress, encryptedPassWord);
            string requestUrl = Utility.GetServerUrl() + @"reg";

            string responseJson = HttpPost(requestUrl, postDataStr);

            if (String.IsNullOrEmpty(responseJson))
            {
                return;
            }

            RegisterJson respJson = JsonHelper.ParseFromJson<RegisterJson>(responseJson);
            if (respJson.ResponseFlag == "0")
            {

                //把数据保存用于下次登录使用
                DBManager dbManager = new DBManager();


                // For this path the record carries the e-mail address and leaves the phone and
                // code fields empty.
                RegisterUser registeredUser = new RegisterUser();
                registeredUser.type = "phone";
                registeredUser.usertype = userType;
                registeredUser.phone = "";
                registeredUser.verify_code = "";
                registeredUser.password = encryptedPassWord;
                registeredUser.email = mailAddress;
                registeredUser.name = "";

                dbManager.AddRegisterUser(registeredUser);

                MessageBox.Show("注册成功,请到邮箱激活！");

                //返回登录界面

                this.Close();

            }
            else
            {
                MessageBox.Show(respJson.FailureMsg);
            }
        }

        private void textBoxMailCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            //邮箱密码,不能有中文
            textBoxMailCode.ImeMode = ImeMode.Off;
            Regex wordPattern = new Regex(@"^\w+$");
            if (textBoxMailCode.Text != "")
            {

                if (wordPattern.IsMatch(textBoxMailCode.Text))
                {
                    e.Handled = false;

                }
                else
                {
                    MessageBox.Show("只能为字母、数字和下划线！");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The user-name path follows the same steps, with IsCorrectUserName as its format check
        /// before encryption.
        /// </summary>
        private void buttonNormalRegister_Click(object sender, EventArgs e)
        {
            string normalUsrName = textBoxNorUser.Text.Trim();
            string normalPassWord = textBoxNormalCode.Text.Trim();
            string normalPassWordConfirm = textBoxNormalCodeConfirm.Text.Trim();

            int userType = 1;

            if (radioBtnNormalPer.Checked)
            {
                radioBtnNormalCompany.Checked = false;
            }
            else
            {
                radioBtnNormalCompany.Checked = true;
                userType = 2; //企业
            }


            if (String.IsNullOrEmpty(normalUsrName))
            {
                MessageBox.Show("用户名不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(normalPassWord))
            {
                MessageBox.Show("密码不能为空！");
                return;
            }
            if (String.IsNullOrEmpty(normalPassWordConfirm))
            {
                MessageBox.Show("确认密码不能为空！");
                return;
            }

            if (normalPassWord != normalPassWordConfirm)
            {
                MessageBox.Show("确认密码不一致！");
                return;
            }
            //进行用户名的检查
            if(!IsCorrectUserName(normalUsrName))
            {
                // IsCorrectUserName has already explained the rule in a message box.
                return;
            }     

            string encryptedPassWord = AES.AESEncrypt(normalPassWord);


            //继续发送到服务器收集验证


            //点击提交注册       
            string postDataStr = string.Format("type=namePass&usertype={0}&name={1}&password={2}", userType, normalUsrName, encryptedPassWord);
            string requestUrl = Utility.GetServerUrl() + @"reg";

            string responseJson = HttpPost(requestUrl, postDataStr);

            if (String.IsNullOrEmpty(responseJson))
            {
                return;
            }

            RegisterJson respJson = JsonHelper.ParseFromJson<RegisterJson>(responseJson);
            if (respJson.ResponseFlag == "0")
            {

                //把数据保存用于下次登录使用
                DBManager dbManager = new DBManager();


                // For this path the record carries the user name and leaves the phone, code and
                // e-mail fields empty.
                RegisterUser registeredUser = new RegisterUser();
                registeredUser.type = "phone";
                registeredUser.usertype = userType;
                registeredUser.phone = "";
                registeredUser.verify_code = "";
                registeredUser.password = encryptedPassWord;
                registeredUser.email = "";
                registeredUser.name = normalUsrName;

                dbManager.AddRegisterUser(registeredUser);

                MessageBox.Show("注册成功！");

                //返回登录界面

                this.Close();

            }
            else
            {
                MessageBox.Show(respJson.FailureMsg);
            }
        }

        /// <summary>
        /// Two rules must both hold: a weighted length and a character pattern.
        /// </summary>
        private bool IsCorrectUserName(string str)
        {
            // Each CJK character in the range is replaced by two characters, so it counts as two
            // toward the length. For example, two CJK characters plus abc gives 2×2+3 = 7.
            int weightedLength = Regex.Replace(str, @"[\u4e00-\u9fa5]", "11").Length;
            // The first character must be a letter, underscore or CJK character, followed by 2 to
            // 19 letters, digits, underscores or CJK characters, so the plain length is 3 to 20.
            bool matchesPattern = Regex.IsMatch(str, @"^[A-Za-z_\u4e00-\u9fa5][A-Za-z0-9_\u4e00-\u9fa5]{2,19}$");
            // The weighted length must be 6 to 20. For example, abc12 gives 5 and fails, while
            // abc123 gives 6 and passes if the pattern holds.
            if (weightedLength > 5 && weightedLength <21 &&matchesPattern)
            {
                return true;
            }
            else
            {
                MessageBox.Show("用户名只能中文，英文，数字下划线，首个字符不能数字，6-20个字节");
                return false;
            }
        }

        /// <summary>
        /// Same per-key rule as the other password boxes, applied to the user-name tab's password.
        /// </summary>
        private void textBoxNormalCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            //普通密码,不能有中文
            textBoxNormalCode.ImeMode = ImeMode.Off;
            Regex wordPattern = new Regex(@"^\w+$");
            if (textBoxNormalCode.Text != "")
            {
                if (wordPattern.IsMatch(textBoxNormalCode.Text))
                {
                    e.Handled = false;

                }
                else
                {
                    MessageBox.Show("只能为字母、数字和下划线！");
                    e.Handled = true;
                }
            }
        }



    }
}
