/*
 * Checks licensing through two native calls in LicenseCheckLib.dll. Init reads a license file into
 * a temp directory, and Verify checks the loaded license against product, version, device, user
 * and module strings. All state is static. While importState is not Success, CheckLicense runs the
 * import path, and it only calls Verify on a later call once the import has succeeded. Native
 * return codes are mapped onto CheckState or ImportState values. Most failures show a localized
 * message box on the dispatcher of the last SViewControl passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using MIROVIA.SView.Base;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class License
    {
        #region 算法授权相关接口
        // 授权期间，验证授权
        [DllImport("LicenseCheckLib.dll", EntryPoint = "Verify", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

        public static extern int Verify(string productName, string productVersion, string device, string user, string modules);

        // 点击导入授权文件，读取授权文件
        [DllImport("LicenseCheckLib.dll", EntryPoint = "Init", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

        public static extern int Init(string strLicFilePath, string strTmpDirectory);
        #endregion
        /// <summary>
        /// 授权文件状态
        /// </summary>
        public enum CheckState
        {
            /// <summary>
            /// Values 0 to 44 equal the integer codes that VerifyLicense switches on; OtherError is
            /// 45, but it is assigned from native code 100.
            /// </summary>
            DefaultError = 0,
            Success = 1,
            FileNotExist = 2,
            OpenFailure = 3,
            FileDecyptFailure = 4,
            NullNo = 5,
            ProductNameNotRight = 6,
            VersionNotRight = 7,
            MacAddressWrong = 8,
            SomeFunctionNoPerssion = 9,
            IncorrectUser = 10,
            LicenseExpired = 11,
            InitFailure = 12,
            GetTokenFailure = 13,
            TokenError = 14,
            NetCheckFailure = 15,
            ConnectServiceFailure = 16,
            SendFailure = 17,
            ReceiveFaliure = 18,
            TokenExpires = 19,
            LicenseNotStarted = 20,
            ParameterError = 21,
            AuthenticationModeMismatched = 22,
            MacAddressMatched = 23,
            LicenseVerifyFaliure = 24,
            LicenseSignMatched = 25,
            NoUsePoints = 26,
            licenseNotExists = 27,
            WriteFileError = 28,
            LicenseFileError = 29,
            DismatchedTokenClient = 30,
            DismatchedTokenProduct = 31,
            UnexistedLicenseApplicationInfo = 32,
            EmailSendFailure = 33,
            MaxiumLicenseNumber = 34,
            LicenseExpired1 = 35,
            LicenseUploadRepeatedly = 36,
            FileUploadedFailure = 37,
            LicenseNotExisted = 38,
            LicenseBanned = 39,
            NoAccess = 40,
            VersionFormatError = 41,
            ProductExisted = 42,
            ProductAndVersionExisted = 43,
            LicenseTypeError = 44,
            OtherError = 45,
        }

        /// <summary>
        /// 导入授权文件状态
        /// </summary>
        public enum ImportState
        {
            /// <summary>
            /// These values reuse the CheckState numbers for shared meanings and match the codes
            /// CheckImportFile switches on, e.g. LicenseFileError 29 and LicenseTypeError 44.
            /// NotImportLicFile (6) is not mapped from Init; it is set when there is no file path
            /// or no file.
            /// </summary>
            DefaultError = 0,
            Success = 1,
            FileNotExist = 2,
            OpenFailure = 3,
            FileDecyptFailure = 4,
            TempFileRedOrWriteFailure = 5,
            NotImportLicFile = 6,
            LicenseFileError = 29,
            LicenseTypeError = 44,
        }

        /// <summary>
        /// Holds the last result of Verify. It starts as DefaultError and changes only in
        /// VerifyLicense; a native code with no case leaves the previous value in place.
        /// </summary>
        private static License.CheckState licenseState = CheckState.DefaultError;

        /// <summary>
        /// Set by CheckLicense and InitCheckLicense. MessageBoxShow posts through its dispatcher,
        /// and while it is null no message box appears.
        /// </summary>
        private static SViewControl sviewControl = null;

        /// <summary>
        /// Starts as NotImportLicFile so the first CheckLicense call goes down the import path.
        /// </summary>
        public static License.ImportState importState = ImportState.NotImportLicFile;

        /// <summary>
        /// The file name is concatenated without a separator, relying on BaseDirectory ending in
        /// one.
        /// </summary>
        public static string licPath = System.AppDomain.CurrentDomain.BaseDirectory + "sview.lic";

        /// <summary>
        /// Temp directory under the user's Documents folder; it is passed to Init as its second
        /// argument.
        /// </summary>
        public static string tempLicPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer\tempLic");

        /// <summary>
        /// 验证授权文件是否合法
        /// </summary>
        /// <param name="control">视图控件</param>
        /// <returns></returns>
        public static bool CheckLicense(SViewControl control)
        {
            try
            {
               
                // The control is stored first so that messages raised during verification or
                // import have a dispatcher to post to.
                sviewControl = control;
                if (importState.Equals(ImportState.Success))//如果授权文件已导入，则验证授权
                {

                    // Verify runs again on each call rather than reusing licenseState, so the
                    // result reflects the native library's current answer.
                    License.VerifyLicense();

                    if (licenseState.Equals(CheckState.Success))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    // Tries to import licPath. Even if this sets importState to Success, this call
                    // still returns false; Verify is only reached on the next CheckLicense call.
                    InitCheckLicense(sviewControl);

                    // When licPath is missing, InitCheckLicense has already queued a message box.
                    // This adds a toast at the bottom right as well; other import failures get
                    // only their message box.
                    if (importState.Equals(ImportState.NotImportLicFile))
                    {
                        string message = ControlResource.FindString("Lic_Not_Exist");

                        UIHelper.ShowInfo(sviewControl, "", message, netoaster.ToasterPosition.ApplicationBottomRight, netoaster.ToasterAnimation.SlideInFromRight, 10);
                    }
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including DllNotFoundException from the first native call, makes
                // the check return false.
                return false;
            }
        }

        /// <summary>
        /// Calls Verify with fixed product, version, user and module strings plus the adapter
        /// address list, then maps the integer result onto licenseState and, for most codes, a
        /// localized message.
        /// </summary>
        private static void VerifyLicense()
        {
            string product = "SView Designer";//产品名称
            string version = "6.2";//产品版本
            string user = "用户";//暂时不验证,写死用户也可以
            string modules = "Animation";//产品模块
            // The device argument is the comma-joined list from GetMacByWMI, e.g.
            // "AA-BB-CC-DD-EE-FF,AA-BB-CC-DD-EE-F0".
            string macAddress = GetMacByWMI();

            // Most cases assign the CheckState with the same number; code 35 is mapped to
            // LicenseExpired and code 100 to OtherError.
            switch (Verify(product, version, macAddress, user, modules))
            {
                case 0:
                    licenseState = CheckState.DefaultError;
                    // MessageBoxShow posts asynchronously, so the switch returns, and CheckLicense
                    // returns its result, before the user sees the box.
                    MessageBoxShow(ControlResource.FindString("Error_UnKnown"));
                    break;
                case 1:
                    licenseState = CheckState.Success;
                    break;
                case 2:
                    licenseState = CheckState.FileNotExist;
                    MessageBoxShow(ControlResource.FindString("Lic_Not_Exist"));
                    break;
                case 3:
                    licenseState = CheckState.OpenFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Open_Failed"));
                    break;
                case 4:
                    licenseState = CheckState.FileDecyptFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Decryption_Failed"));
                    break;
                case 5:
                    break;
                case 6:
                    licenseState = CheckState.ProductNameNotRight;
                    MessageBoxShow(ControlResource.FindString("Lic_Name_Not_Correspond"));
                    break;
                case 7:
                    licenseState = CheckState.VersionNotRight;
                    MessageBoxShow(ControlResource.FindString("Lic_Version_Not_Correspond"));
                    break;
                case 8:
                    licenseState = CheckState.MacAddressWrong;
                    MessageBoxShow(ControlResource.FindString("Lic_Address_Incorrect"));
                    break;
                case 9:
                    licenseState = CheckState.SomeFunctionNoPerssion;
                    MessageBoxShow(ControlResource.FindString("Lic_Without_Permission"));
                    break;
                case 10:
                    licenseState = CheckState.IncorrectUser;
                    MessageBoxShow(ControlResource.FindString("Lic_Without_Permission"));
                    break;
                case 11:
                    licenseState = CheckState.LicenseExpired;
                    MessageBoxShow(ControlResource.FindString("Lic_Expired"));
                    break;
                case 12:
                    licenseState = CheckState.InitFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Init_Failure"));
                    break;
                case 13:
                    licenseState = CheckState.GetTokenFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Get_Token_Failure"));
                    break;
                case 14:
                    licenseState = CheckState.TokenError;
                    MessageBoxShow(ControlResource.FindString("Lic_Token_Error"));
                    break;
                case 15:
                    licenseState = CheckState.NetCheckFailure;
                    ControlResource.FindString("Lic_Net_Check_Failure");
                    break;
                case 16:
                    licenseState = CheckState.ConnectServiceFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Connect_Failure"));
                    break;
                case 17:
                    licenseState = CheckState.SendFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_Send_Faliure"));
                    break;
                case 18:
                    licenseState = CheckState.ReceiveFaliure;
                    MessageBoxShow(ControlResource.FindString("Lic_Receive_Failure"));
                    break;
                case 19:
                    licenseState = CheckState.TokenExpires;
                    MessageBoxShow(ControlResource.FindString("Lic_Token_Expires"));
                    break;
                case 20:
                    licenseState = CheckState.LicenseNotStarted;
                    MessageBoxShow(ControlResource.FindString("Lic_Not_Start"));
                    break;
                case 21:
                    licenseState = CheckState.ParameterError;
                    MessageBoxShow(ControlResource.FindString("Lic_Parameter_Error"));
                    break;
                case 22:
                    licenseState = CheckState.AuthenticationModeMismatched;
                    MessageBoxShow(ControlResource.FindString("Lic_Mode_Matched"));
                    break;
                case 23:
                    licenseState = CheckState.MacAddressMatched;
                    MessageBoxShow(ControlResource.FindString("Lic_MacAddress_Error"));
                    break;
                case 24:
                    licenseState = CheckState.LicenseVerifyFaliure;
                    MessageBoxShow(ControlResource.FindString("Lic_Verify_Failure"));
                    break;
                case 25:
                    licenseState = CheckState.LicenseSignMatched;
                    MessageBoxShow(ControlResource.FindString("Lic_Sign_Matched"));
                    break;
                case 26:
                    licenseState = CheckState.NoUsePoints;
                    MessageBoxShow(ControlResource.FindString("Lic_NoUse_Points"));
                    break;
                case 27:
                    licenseState = CheckState.licenseNotExists;
                    MessageBoxShow(ControlResource.FindString("Lic_Info_NotExists"));
                    break;
                case 28:
                    licenseState = CheckState.WriteFileError;
                    MessageBoxShow(ControlResource.FindString("Lic_Write_Error"));
                    break;
                case 29:
                    licenseState = CheckState.LicenseFileError;
                    MessageBoxShow(ControlResource.FindString("Lic_File_Error"));
                    break;
                case 30:
                    licenseState = CheckState.DismatchedTokenClient;
                    MessageBoxShow(ControlResource.FindString("Lic_Token_DismatchedTokenClient"));
                    break;
                case 31:
                    licenseState = CheckState.DismatchedTokenProduct;
                    MessageBoxShow(ControlResource.FindString("Lic_Token_DismatchedTokenProduct"));
                    break;
                case 32:
                    licenseState = CheckState.UnexistedLicenseApplicationInfo;
                    MessageBoxShow(ControlResource.FindString("Lic_UnexistedLicenseApplicationInfo"));
                    break;
                case 33:
                    licenseState = CheckState.EmailSendFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_EmailSendFailure"));
                    break;
                case 34:
                    licenseState = CheckState.MaxiumLicenseNumber;
                    MessageBoxShow(ControlResource.FindString("Lic_MaxiumLicenseNumber"));
                    break;
                case 35:
                    licenseState = CheckState.LicenseExpired;
                    MessageBoxShow(ControlResource.FindString("Lic_Expired"));
                    break;
                case 36:
                    licenseState = CheckState.LicenseUploadRepeatedly;
                    MessageBoxShow(ControlResource.FindString("Lic_LicenseUploadRepeatedly"));
                    break;
                case 37:
                    licenseState = CheckState.FileUploadedFailure;
                    MessageBoxShow(ControlResource.FindString("Lic_FileUploadedFailure"));
                    break;
                case 38:
                    licenseState = CheckState.LicenseNotExisted;
                    MessageBoxShow(ControlResource.FindString("Lic_LicenseNotExisted"));
                    break;
                case 39:
                    licenseState = CheckState.LicenseBanned;
                    MessageBoxShow(ControlResource.FindString("Lic_LicenseBanned"));
                    break;
                case 40:
                    licenseState = CheckState.NoAccess;
                    MessageBoxShow(ControlResource.FindString("Lic_NoAccess"));
                    break;
                case 41:
                    licenseState = CheckState.VersionFormatError;
                    MessageBoxShow(ControlResource.FindString("Lic_VersionFormatError"));
                    break;
                case 42:
                    licenseState = CheckState.ProductExisted;
                    MessageBoxShow(ControlResource.FindString("Lic_ProductExisted"));
                    break;
                case 43:
                    licenseState = CheckState.ProductAndVersionExisted;
                    MessageBoxShow(ControlResource.FindString("Lic_ProductAndVersionExisted"));
                    break;
                case 44:
                    licenseState = CheckState.LicenseTypeError;
                    MessageBoxShow(ControlResource.FindString("Lic_LicenseTypeError"));
                    break;
                case 100:
                    licenseState = CheckState.OtherError;
                    MessageBoxShow(ControlResource.FindString("Lic_Other_Error"));
                    break;
            }
        }

        /// <summary>
        /// Walks the network adapters and returns the dash-formatted address of the first one whose
        /// registry Connection key has a PnpInstanceID containing "PCI" or "USB". Otherwise it
        /// returns the last adapter's formatted address, or an empty string when there are no
        /// adapters.
        /// </summary>
        private static string GetMacAddress2()
        {
            string macAddress = string.Empty;
            foreach (var address in NetworkInterface.GetAllNetworkInterfaces())
            {
                macAddress = address.GetPhysicalAddress().ToString();
                // Inserting from the right end first keeps the lower indices valid: "001A2B3C4D5E"
                // becomes "00-1A-2B-3C-4D-5E".
                macAddress = macAddress.Insert(10, "-");
                macAddress = macAddress.Insert(8, "-");
                macAddress = macAddress.Insert(6, "-");
                macAddress = macAddress.Insert(4, "-");
                macAddress = macAddress.Insert(2, "-");

                // Opens the adapter's Connection key read-only, by adapter Id; adapters without
                // the key fall through to the next one.
                string keyName = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + address.Id + "\\Connection";
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, false);
                if (rk != null)
                {
                    string PnpInstanceID = rk.GetValue("PnpInstanceID", "").ToString();
                    int MediaSubType = Convert.ToInt32(rk.GetValue("MediaSubType", 0));
                    // The later branches also accept "USB"; the final prefix test only repeats the
                    // "PCI" match already covered above.
                    if (PnpInstanceID.Contains("PCI"))
                    {
                        return macAddress;
                    }
                    else
                    {
                        if ((PnpInstanceID.Contains("PCI") || PnpInstanceID.Contains("USB")))
                        {
                            return macAddress;
                        }
                        else
                        {
                            if (PnpInstanceID.Length > 3 && PnpInstanceID.Substring(0, 3) == "PCI")
                            {
                                return macAddress;
                            }
                        }
                    }
                }
            }
            return macAddress;
        }

        /// <summary>
        /// Collects the physical address of each adapter from NetworkInterface, in enumeration
        /// order, and returns them joined by commas; with no qualifying adapter the result is an
        /// empty string.
        /// </summary>
        public static string GetMacByWMI()
        {
            List<string> sMacAddress = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {

                var macAddressStr = adapter.GetPhysicalAddress().ToString();
                // Only 12-hex-digit addresses are kept, which skips empty addresses and keeps the
                // fixed Insert positions in range.
                if (macAddressStr.Length.Equals(12) && macAddressStr != "")
                {
                    // Same right-to-left insertion: "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E".
                    macAddressStr = macAddressStr.Insert(10, "-");
                    macAddressStr = macAddressStr.Insert(8, "-");
                    macAddressStr = macAddressStr.Insert(6, "-");
                    macAddressStr = macAddressStr.Insert(4, "-");
                    macAddressStr = macAddressStr.Insert(2, "-");

                    sMacAddress.Add(macAddressStr);
                }
            }
            // Two adapters give e.g. "00-1A-2B-3C-4D-5E,00-1A-2B-3C-4D-5F".
            return string.Join(",", sMacAddress.ToArray());
        }

        /// <summary>
        /// Calls Init with the file and tempLicPath, maps the result onto importState and shows a
        /// message for each failure. A null or empty path sets NotImportLicFile without calling
        /// Init, and codes with no case leave importState unchanged.
        /// </summary>
        private static void CheckImportFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                switch (Init(filePath, tempLicPath))
                {
                    case 0:
                        importState = ImportState.DefaultError;
                        MessageBoxShow(ControlResource.FindString("Error_UnKnown"));
                        break;
                    case 1:
                        // Only this result lets a later CheckLicense call go on to Verify.
                        importState = ImportState.Success;
                        break;
                    case 2:
                        importState = ImportState.FileNotExist;
                        MessageBoxShow(ControlResource.FindString("Lic_Not_Exist"));
                        break;
                    case 3:
                        importState = ImportState.OpenFailure;
                        MessageBoxShow(ControlResource.FindString("Lic_Open_Failed"));
                        break;
                    case 4:
                        importState = ImportState.FileDecyptFailure;
                        MessageBoxShow(ControlResource.FindString("Lic_Decryption_Failed"));
                        break;
                    case 5:
                        importState = ImportState.TempFileRedOrWriteFailure;
                        MessageBoxShow(ControlResource.FindString("Lic_Not_Exist"));
                        break;
                    case 29:
                        importState = ImportState.LicenseFileError;
                        MessageBoxShow(ControlResource.FindString("Lic_File_Error"));
                        break;
                    case 44:
                        importState = ImportState.LicenseTypeError;
                        MessageBoxShow(ControlResource.FindString("Lic_TypeError"));
                        break;
                }
            }
            else
            {
                importState = ImportState.NotImportLicFile;
            }
        }

        /// <summary>
        /// Records the control for messages and imports licPath when the file exists. Otherwise it
        /// marks the license as not imported and queues a "not exist" message. It returns the
        /// resulting importState.
        /// </summary>
        public static ImportState InitCheckLicense(SViewControl viewControl)
        {
            sviewControl = viewControl;
            if (File.Exists(licPath))
            {
                CheckImportFile(licPath);
            }
            else
            {
                importState = ImportState.NotImportLicFile;
                MessageBoxShow(ControlResource.FindString("Lic_Not_Exist"));
            }

            return importState;
        }

        private static void MessageBoxShow(string messageTip)
        {
            // BeginInvoke queues the box without blocking the caller; the null-conditional skips
            // the message when no control has been recorded yet.
            sviewControl?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)(() =>
            {
                MessageBox.Show(messageTip);
            }));
        }
    }
}
