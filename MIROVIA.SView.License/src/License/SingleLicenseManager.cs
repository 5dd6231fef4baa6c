/*
 * Keeps a single shared license manager that wraps a SingleLicense object and decides which
 * VersionType the application runs as. Creating it builds the SingleLicense and swaps in the
 * language resource dictionary. CheckLicense reads the registration code, verifies it, reads its
 * edition and remaining days, and may open the LicenseInfo or ActivationCodeAcquisition dialog. It
 * stores the outcome in SViewVersion. The other public methods forward straight to SingleLicense.
 */
using System;
using System.Windows;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.License
{
    /// <summary>
    /// 许可证管理类
    /// </summary>
    public class SingleLicenseManager
    {
        /// <summary>
        /// 单一许可证对象
        /// </summary>
        private SingleLicense singleLicense = null;
        private static SingleLicenseManager _instance = null;
        /// <summary>
        /// Phaneroptics is both the starting value and the value CheckLicense stores when
        /// activation is declined.
        /// </summary>
        private VersionType _SViewVersion = VersionType.Phaneroptics;

        public VersionType SViewVersion
        {
            get { return _SViewVersion; }
            set { _SViewVersion = value; }
        }
        /// <summary>
        /// 单间模式
        /// </summary>
        /// <returns></returns>
        public static SingleLicenseManager GetInstance()
        {
            // The instance is created lazily on the first call, which also runs ChangeLanguage
            // through the constructor.
            if (_instance == null)
            {
                _instance = new SingleLicenseManager();
            }

            return _instance;
        }
        /// <summary>
        /// 获取注册码
        /// </summary>
        /// <param name="pszRegCode"></param>
        /// <param name="pszProduct"></param>
        /// <param name="pszVersion"></param>
        /// <returns>0：成功 -1044：密钥文件不存在 -1000：运管工具未运行且不存在lic文件</returns>
        public int GetRegCode(ref string pszRegCode, string pszProduct, string pszVersion)
        {
            return singleLicense.GetRegCode(ref pszRegCode, pszProduct, pszVersion);
        }

        /// <summary>
        /// 验证key
        /// </summary>
        /// <param name="pszRegCode"></param>
        /// <param name="AppFlag"></param>
        /// <param name="pszVersion"></param>
        /// <returns>0：验证成功 -1：验证码错误 -2：解密错误 -3：解密后验证码与硬件信息错误</returns>
        public int VerifyRegCode(string pszRegCode, int AppFlag, string pszVersion)
        {
            return singleLicense.VerifyRegCode(pszRegCode, AppFlag, pszVersion);
        }


        /// <summary>
        /// 获取key中的工程类型信息
        /// 返回值为0：基础版
        /// 返回别的值详见SView.Base.VersionType枚举
        /// </summary>
        /// <param name="pszRegCode"></param>
        /// <returns>0：基础版 非0：验证码工程类型</returns>
        public int GetEdition(string pszRegCode)
        {
            return singleLicense.GetEdition(pszRegCode);
        }

        /// <summary>
        /// 获取剩余天数
        /// 当返回值大于0表示为临时注册码
        /// 当返回值为-1时为永久有效
        /// </summary>
        /// <param name="pszRegCode"></param>
        /// <returns>-2 临时授权(授权码过期)，大于0 临时授权(剩余天数)，-1 永久授权，其余错误</returns>
        public int GetSpareDate(string pszRegCode)
        {
            return singleLicense.GetSpareDate(pszRegCode);
        }

        /// <summary>
        /// 弹出提示框
        /// </summary>
        /// <param name="strHint"></param>
        /// <param name="strMsg"></param>
        public void MessageBox(string strHint, string strMsg)
        {
            singleLicense.MessageBox(strHint, strMsg);
        }

        /// <summary>
        /// 生成注册码
        /// </summary>
        /// <param name="strRegCode"></param>
        /// <param name="strProduct"></param>
        /// <param name="strVersion"></param>
        public void SetRegCode(string strRegCode, string strProduct, string strVersion)
        {
            singleLicense.SetRegCode(strRegCode, strProduct, strVersion);
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage()
        {
            // A strLanguage of 0 selects zh_CN; any other value selects en_US.
            int lan = SViewDesignerParameters.strLanguage;
            string language = "zh_CN";
            if (lan == 0)
            {
                language = "zh_CN";
            }
            else
            {
                language = "en_US";
            }

            ResourceDictionary dictionary = null;
            try
            {
                // Any exception while loading the XAML leaves dictionary null, so the current
                // application resources stay untouched.
                dictionary = Application.LoadComponent(new Uri("/License;Component/lang/" + language + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception ex) { }

            if (dictionary != null)
            {
                // Clearing removes every merged dictionary of the application, not just an earlier
                // language one, before the new one is added.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    Application.Current.Resources.MergedDictionaries.Clear();
                }
                Application.Current.Resources.MergedDictionaries.Add(dictionary);
            }

        }
        public SingleLicenseManager()
        {
            // SingleLicense is created before ChangeLanguage runs, so it exists before any other
            // member is used.
            this.singleLicense = new SingleLicense();
            ChangeLanguage();
        }

        /// <summary>
        /// 验证是否授权
        /// </summary>
        /// <returns></returns>
        public bool CheckLicense()
        {
            //验证授权码
            string pszRegCode = "";
            // The registration code is requested for a fixed product name and version "6.0".
            int nResult = singleLicense.GetRegCode(ref pszRegCode, "SView Designer", "6.0");

            //调用异常
            if (nResult == -1000)
            {
                // -1000 shows the "LackLicMan" message key and reports failure without opening any
                // dialog.
                this.MessageBox("Tips", "LackLicMan");
                return false;
            }
            //验证成功
            else if (nResult == 0 && pszRegCode.Length > 0)
            {
                //验证授权码
                nResult = singleLicense.VerifyRegCode(pszRegCode, 2, "6.0");
                //授权码错误
                if (nResult == -1)
                {
                    // Each of the three verification errors shows its own message key and returns
                    // false; any other result continues to the edition check.
                    MessageBox("Tips", "IncorrectActivationCode");
                    return false;
                }
                else if (nResult == -2)
                {
                    MessageBox("Tips", "IncorrectRegistrationCodeDecryption");
                    return false;
                }
                else if (nResult == -3)
                {
                    MessageBox("Tips", "IncorrectMachineRegistration");
                    return false;
                }

                //0：基础版 否则是监测工程类型
                VersionType version = (VersionType)singleLicense.GetEdition(pszRegCode);

                // A zero edition, the enum's default, skips the remaining-days check and is stored
                // as is below.
                if (version != default(VersionType))
                {
                    int sparedDate = singleLicense.GetSpareDate(pszRegCode);
                    // -1 opens LicenseInfo, and the edition the user picks there replaces the one
                    // read from the key. -2 switches to Enterprise. Positive day counts and other
                    // values keep the key's edition.
                    if (sparedDate == -1)
                    {
                        LicenseInfo licenseInfo = new LicenseInfo(this, false);
                        licenseInfo.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        licenseInfo.ShowDialog();
                        // Leaving LicenseInfo with VersionType still Phaneroptics counts as a
                        // refusal, and the field keeps its previous value.
                        if (licenseInfo.VersionType != VersionType.Phaneroptics)
                        {
                            version = licenseInfo.VersionType;

                        }
                        else
                        {
                            return false;
                        }
                        
                    }
                    else if (sparedDate == -2)//企业版没有授权码时继续使用
                    {
                        // Enterprise is stored directly here, and the method returns before the
                        // assignment below.
                        _SViewVersion = VersionType.Enterprise;
                        return true;
                    }

                }

                // Reached for a verified key whose edition was taken either from the key or from
                // LicenseInfo.
                this._SViewVersion = version;
            }
            else//授权码为空
            {
                // Reached when GetRegCode returns 0 with an empty code, or any result other than 0
                // and -1000, so the user is asked to obtain an activation code.
                ActivationCodeAcquisition activationCodeAcquisition = new ActivationCodeAcquisition(this, false);
                activationCodeAcquisition.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                activationCodeAcquisition.ShowDialog();
                // DialogResult is a nullable bool; only true is accepted, while false or null
                // reset the version and fail.
                if (activationCodeAcquisition.DialogResult == true)
                {
                    this._SViewVersion = activationCodeAcquisition.VersionType;
                }
                else
                {
                    this._SViewVersion = VersionType.Phaneroptics;
                    return false;
                }
            }
            
            // True means SViewVersion now holds the edition chosen from the key or a dialog.
            return true;
        }
    }
}
