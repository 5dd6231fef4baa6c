/*
 * Builds the license dialog's content from the license manager passed in, then lets the user
 * replace the activation code. The constructor stores the manager and the message flag, loads the
 * markup and calls InitControl. InitControl reads the registration code, asks the manager for the
 * edition and remaining trial time, and unhides one of three control groups, all of which start
 * hidden in the XAML. Both action buttons route to ActivateClick, which runs a modal acquisition
 * dialog and, on success, records its VersionType for the caller before this window closes.
 */
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using Microsoft.Win32;
using System.Diagnostics;

namespace MIROVIA.SView.License
{
    /// <summary>
    /// Interaction logic for LicenseInfo.xaml
    /// </summary>
    public partial class LicenseInfo : Window
    {
        /// <summary>
        /// Passed on unchanged to the acquisition dialog opened in ActivateClick.
        /// </summary>
        private SingleLicenseManager _singleLicenseManager;
        /// <summary>
        /// When true, a successful activation is followed by a "RegisterSuccessfully" message box.
        /// </summary>
        private bool _bShowMsg;

        public VersionType VersionType
        {
            get { return _versionType; }
        }
        /// <summary>
        /// Stays Inferior unless an activation in ActivateClick returns true, and callers read it
        /// through VersionType after the window closes.
        /// </summary>
        private VersionType _versionType = VersionType.Inferior;

        public LicenseInfo(SingleLicenseManager singleLicenseManager, bool bShowMsg)
        {
            _singleLicenseManager = singleLicenseManager;
            _bShowMsg = bShowMsg;
            // InitializeComponent must run before InitControl, because InitControl sets properties
            // on the named XAML controls.
            InitializeComponent();
            InitControl();
        }

        private void InitControl()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Starts as an empty string because a ref argument must be assigned first. The
            // variable is later reused for display strings, after the code has already gone into
            // its label.
            string strRegCode = "";
            _singleLicenseManager.GetRegCode(ref strRegCode, @"SView Designer", @"6.0");
            labelActivationCodeContent.Content = strRegCode;

            // Lite skips the trial check entirely, and every other edition is shown as
            // Professional.
            EditionType edtiontype = (EditionType)_singleLicenseManager.GetEdition(strRegCode);

            if (edtiontype != EditionType.Lite)
            {
                int nTime = _singleLicenseManager.GetSpareDate(strRegCode);

                // NotTry shows only the expired notice, the purchase and input prompts and the
                // Activate button. The edition and code labels stay hidden even though their
                // content is still set below.
                if (nTime == (int)eTryTime.NotTry)
                {
                    this.labelTrialVersionExpired.Visibility = Visibility.Visible; 
                    this.labelPurchasePrompt.Visibility = Visibility.Visible;
                    this.labelInputPrompt.Visibility = Visibility.Visible;
                    this.buttonActivate.Visibility = Visibility.Visible;                
                }
                else if (nTime == (int)eTryTime.NeverOvertime)
                {
                    // NeverOvertime shows the full information set, with the text "Indefinitely"
                    // in place of a day count.
                    this.labelExpirationDate.Visibility = Visibility.Visible;

                    this.labelVersionType.Visibility = Visibility.Visible;
                    this.labelVersionTypeContent.Visibility = Visibility.Visible;
                    this.labelActivationCode.Visibility = Visibility.Visible;
                    this.labelActivationCodeContent.Visibility = Visibility.Visible;
                    this.buttonChangeActivationCode.Visibility = Visibility.Visible;
                    this.labelGetActivationCode.Visibility = Visibility.Visible;
                    this.licenseAddress.Visibility = Visibility.Visible;
                    this.labelTelGetActivation.Visibility = Visibility.Visible;

                    strRegCode = ControlResource.FindString("Indefinitely");
                    labelExpirationDate.Content = strRegCode;
                }
                else
                {
                    // Any other value is shown as remaining days; for example, 12 appears as "12"
                    // in labelRemainingDays.
                    this.labelExpirationDate.Visibility = Visibility.Visible;
                    this.labelRemainingDays.Visibility = Visibility.Visible;

                    this.labelVersionType.Visibility = Visibility.Visible;
                    this.labelVersionTypeContent.Visibility = Visibility.Visible;
                    this.labelActivationCode.Visibility = Visibility.Visible;
                    this.labelActivationCodeContent.Visibility = Visibility.Visible;
                    this.buttonChangeActivationCode.Visibility = Visibility.Visible;
                    this.labelGetActivationCode.Visibility = Visibility.Visible;
                    this.licenseAddress.Visibility = Visibility.Visible;
                    this.labelTelGetActivation.Visibility = Visibility.Visible;

                    strRegCode = nTime.ToString();
                    labelRemainingDays.Content = strRegCode;
                }

                strRegCode = ControlResource.FindString("Professional");
                labelVersionTypeContent.Content = strRegCode;
            }
            else
            {
                labelVersionType.Visibility = Visibility.Visible;
                labelVersionTypeContent.Visibility = Visibility.Visible;
                labelActivationCode.Visibility = Visibility.Visible;
                labelActivationCodeContent.Visibility = Visibility.Visible;
                buttonChangeActivationCode.Visibility = Visibility.Visible;
                labelGetActivationCode.Visibility = Visibility.Visible;
                licenseAddress.Visibility = Visibility.Visible;
                labelTelGetActivation.Visibility = Visibility.Visible;

                strRegCode = ControlResource.FindString("Lite");
                labelVersionTypeContent.Content = strRegCode;
            }

            // Only the left margin differs: 145 for language 0 and 172 otherwise. The other three
            // values match the XAML default.
            if (SViewDesignerParameters.strLanguage == 0)
            {
                licenseAddress.Margin = new Thickness(145, 195, 8, -17);
            }else
            {
                licenseAddress.Margin = new Thickness(172, 195, 8, -17);
            }
        }

        /// <summary>
        /// Shared by buttonActivate and buttonChangeActivationCode. ShowDialog blocks, so the lines
        /// after it run only once the acquisition dialog closes.
        /// </summary>
        private void ActivateClick(object sender, RoutedEventArgs e)
        {
            ActivationCodeAcquisition aca = new ActivationCodeAcquisition(_singleLicenseManager, true);
            aca.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            aca.ShowDialog();

            // DialogResult is nullable, and false or null leaves _versionType at its earlier
            // value.
            if (aca.DialogResult == true)
            {
                _versionType = aca.VersionType;

                if (_bShowMsg)
                {
                    _singleLicenseManager.MessageBox("Tips", "RegisterSuccessfully");
                }
            }

            // The window closes whether or not activation succeeded, so the caller must check
            // VersionType to learn the outcome.
            this.Close();
        }

        private void LicenseAddress_Click(object sender, RoutedEventArgs e)
        {
            string strAddress = ControlResource.FindString("licenseAddress");

            // A null lookup result is skipped, so no process starts.
            if (strAddress != null)
            {
               // The address is passed to explorer.exe as its argument.
               Process.Start("explorer.exe", strAddress);
            }
        }
    }
}
