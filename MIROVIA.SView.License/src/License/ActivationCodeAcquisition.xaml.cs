/*
 * Window that collects a four-part activation code, checks it through the SingleLicenseManager
 * passed in, and on success stores it and records the edition it grants. The constructor builds
 * the controls, then shows the MAC address of the first IP-enabled adapter with hyphens in place
 * of colons. Four text-change handlers move focus from box to box as each reaches four characters,
 * and the first box splits a pasted 19-character code across all four. Activate_Click sets
 * DialogResult true only when ActivateHandle succeeds, and StartLite_Click sets it false, so
 * callers read DialogResult and then VersionType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using System.Management;
using System.Diagnostics;

namespace MIROVIA.SView.License
{
    /// <summary>
    /// ActivationCodeAcquisition.xaml 的交互逻辑
    /// </summary>
    public partial class ActivationCodeAcquisition : Window
    {
        /// <summary>
        /// Stays Professional unless ActivateHandle succeeds and overwrites it with the edition
        /// read from the accepted code; callers read it through VersionType after the dialog
        /// closes.
        /// </summary>
        private VersionType _versionType = VersionType.Professional;
        public VersionType VersionType { get { return _versionType; } }
        /// <summary>
        /// Receives every verification, storage and message-box call this window makes; set once by
        /// the constructor.
        /// </summary>
        private SingleLicenseManager _singleLicenseManager;
        private Boolean _bLauguageLoaded;

        public ActivationCodeAcquisition(SingleLicenseManager singleLicenseManager, Boolean bLanguageLoaded)
        {
            _singleLicenseManager = singleLicenseManager;
            _bLauguageLoaded = bLanguageLoaded;
            // InitializeComponent must run before InitControl, because InitControl writes to the
            // named controls that the XAML creates.
            InitializeComponent();
            InitControl();
        }

        private void InitControl()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // An empty string comes back when no adapter matches or the WMI query throws, so the
            // address box can be blank.
            string strMac = GetMacAddress();
            strMac = strMac.Replace(':', '-');
            textBoxLocalPhysicalAddress.Text = strMac;
            textBoxActivation1.Focus();
            // The label and link margins are chosen by SViewDesignerParameters.strLanguage: 0 gets
            // one pair of positions, and any other value gets the other pair.
            if (0 == SViewDesignerParameters.strLanguage)
            {
                this.labelScanGetActivationCode.Margin = new Thickness(400, 279, 0, 0);
                this.licenseAddress.Margin = new Thickness(124, 176, 0, 9);
            }
            else
            {
                this.labelScanGetActivationCode.Margin = new Thickness(365, 279, 0, 0);
                this.licenseAddress.Margin = new Thickness(154, 176, 0, 9);
            }
        }

        /// <summary>
        /// Queries WMI Win32_NetworkAdapterConfiguration and returns the MacAddress of the first
        /// instance whose IPEnabled is true, in the colon-separated form WMI gives; any exception
        /// returns the value found so far, which is normally empty.
        /// </summary>
        private string GetMacAddress()
        {
            string macAddress = "";
            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            catch
            {
                return macAddress;
            }
            return macAddress;
        }

        private void LicenseAddress_Click(object sender, RoutedEventArgs e)
        {
            // The link target is a resource string looked up by key, and nothing opens when the
            // lookup gives null.
            string strFileName = ControlResource.FindString("licenseAddress");
            if (null != strFileName)
            {
                Process.Start("explorer.exe", strFileName);
            }
        }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            if (!ActivateHandle())
            {
                return;
            }
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Returns true only after every check passes and the code has been stored; each failure
        /// path shows its own localized warning and leaves _versionType unchanged.
        /// </summary>
        private Boolean ActivateHandle()
        {
            Boolean bSuccess = false;
            String strActivationCode1 = textBoxActivation1.Text;
            String strActivationCode2 = textBoxActivation2.Text;
            String strActivationCode3 = textBoxActivation3.Text;
            String strActivationCode4 = textBoxActivation4.Text;
            strActivationCode1.Trim();
            strActivationCode2.Trim();
            strActivationCode3.Trim();
            strActivationCode4.Trim();
            // Each segment must be exactly four characters long, so a short or empty box is
            // rejected before any verification call.
            if (strActivationCode1.Length != 4 ||
                strActivationCode2.Length != 4 ||
                strActivationCode3.Length != 4 ||
                strActivationCode4.Length != 4)//激活码从输入框获取，激活码的其中一个分段不等于4
            {
                _singleLicenseManager.MessageBox("Error", "IncorrectActivationCodeNumber");
                return bSuccess;
            }
            // Example: ABCD, EFGH, IJKL and MNOP become ABCD-EFGH-IJKL-MNOP, which is 19
            // characters.
            String strActivationCode = strActivationCode1 + '-' + strActivationCode2 + '-' + strActivationCode3 + '-' + strActivationCode4;//将激活码的4段内容拼成字符串

            // Only -1, -2 and -3 are mapped to rejection messages below; any other result is
            // treated as accepted and goes on to the expiry check.
            int nRet = _singleLicenseManager.VerifyRegCode(strActivationCode, 0x02, "6.0");
            if (-1 == nRet)
            {
                _singleLicenseManager.MessageBox("Tips", "IncorrectActivationCode");
                return bSuccess;
            }
            else if (-2 == nRet)
            {
                _singleLicenseManager.MessageBox("Tips", "IncorrectRegistrationCodeDecryption");
                return bSuccess;
            }
            else if (-3 == nRet)
            {
                _singleLicenseManager.MessageBox("Tips", "IncorrectMachineRegistration");
                return bSuccess;
            }
            else
            {
                // Only -1 from GetSpareDate counts as expired; every other value lets activation
                // continue.
                if (_singleLicenseManager.GetSpareDate(strActivationCode) == -1)
                {
                    _singleLicenseManager.MessageBox("Tips", "RegistrationExpired");
                    return bSuccess;
                }

                // The edition integer is cast directly to VersionType, so its numbering has to
                // line up with that enum.
                _versionType = (VersionType)_singleLicenseManager.GetEdition(strActivationCode);
                // The code is stored only after both the verification check and the expiry check
                // have passed.
                _singleLicenseManager.SetRegCode(strActivationCode, "SView Designer", "6.0");
            }
            return true;
        }

        private void StartLite_Click(object sender, RoutedEventArgs e)
        {
            // False tells the caller that the user closed this window without activating.
            DialogResult = false;
            Close();
        }

        private void Activate1ValueChanged(object sender, TextChangedEventArgs e)
        {
            String text = textBoxActivation1.Text;
            if (text.Length == 4)//当前文本框输入了第四个字符，跳转到下一个文本框，并清空文本框内容
            {
                textBoxActivation2.Text = "";
                textBoxActivation2.Focus();
            }
            else if (text.Length > 4)//当前文本框输入的字符数大于4，只取前4个字符显示
            {
                // Example: pasting ABCD-EFGH-IJKL-MNOP takes segments at 0, 5, 10 and 15 and skips
                // the hyphens at 4, 9 and 14. Order matters here, because each assignment
                // re-raises that box's handler, which clears and focuses the next box just before
                // the following line fills it, leaving focus on the activate button.
                if (text.Length == 19) //本文本框输入的字符数等于19时，反正是带“-”的激活码，解析激活码拼入文本框
                {
                    textBoxActivation1.Text = text.Substring(0, 4);
                    textBoxActivation2.Text = text.Substring(5, 4);
                    textBoxActivation3.Text = text.Substring(10, 4);
                    textBoxActivation4.Text = text.Substring(15, 4);
                }
                else
                {
                    // Any other overlong input keeps its first four characters, and the re-raised
                    // handler then sees length 4 and moves to box 2.
                    textBoxActivation1.Text = text.Substring(0, 4);
                }
            }
        }

        /// <summary>
        /// Same pattern as box 1 but with no paste splitting, so a full code pasted here is cut to
        /// its first four characters.
        /// </summary>
        private void Activate2ValueChanged(object sender, TextChangedEventArgs e)
        {
            String text = textBoxActivation2.Text;
            if (text.Length == 4)
            {
                textBoxActivation3.Text = "";
                textBoxActivation3.Focus();
            }
            else if (text.Length > 4)
            {
                textBoxActivation2.Text = text.Substring(0, 4);
            }
        }

        private void Activate3ValueChanged(object sender, TextChangedEventArgs e)
        {
            String text = textBoxActivation3.Text;
            if (text.Length == 4)
            {
                textBoxActivation4.Text = "";
                textBoxActivation4.Focus();
            }
            else if (text.Length > 4)
            {
                textBoxActivation3.Text = text.Substring(0, 4);
            }
        }

        private void Activate4ValueChanged(object sender, TextChangedEventArgs e)
        {
            String text = textBoxActivation4.Text;
            if (text.Length == 4)
            {
                // The last box moves focus to the activate button instead of clearing a next box.
                buttonActivate.Focus();
            }
            else if (text.Length > 4)
            {
                textBoxActivation4.Text = text.Substring(0, 4);
            }
        }
    }
}
