/*
 * Shows the installed licence in a fixed-size dialog and lets the user replace it. On load,
 * LoadLicenseData passes the machine's MAC address list from GetMacByWMI to the native GetInfo
 * export, parses the JSON it writes back and fills the labels, including the expiry notice.
 * Importing copies a chosen .lic file over the licence path, runs License.InitCheckLicense and,
 * only if that reports success, reloads the data and turns the returned code into a localized
 * message. Messages are queued on the viewer control's dispatcher, so they appear only when the
 * constructor that receives that control was used; the two other links open web pages in the
 * default browser.
 */
using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// LicenseInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LicenseInfoWindow : Window
    {
        /// <summary>
        /// Viewer control from the second constructor; it is handed to License.InitCheckLicense and
        /// supplies the dispatcher for messages. It stays null with the parameterless constructor,
        /// and then MessageBoxShow shows nothing.
        /// </summary>
        MIROVIA.SView.Base.SViewControl _sviewControl;

        /// <summary>
        /// Location of the active licence: the application's base directory followed by sview.lic.
        /// Importing overwrites this file.
        /// </summary>
        public static string linceselicPath = System.AppDomain.CurrentDomain.BaseDirectory + "sview.lic";
        /// <summary>
        /// Built with Path.Combine under the user's Personal (Documents) folder, so the separator
        /// between the two parts is inserted automatically.
        /// </summary>
        public static string lincesetempLicPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer\tempLic");

        #region 私有成员

        /// <summary>
        /// Last outcome of an import, shared by every instance because it is static. It starts as
        /// DefaultError and is written only by the import handler's switch, one value per handled
        /// return code.
        /// </summary>
        private static License.CheckState licenseState = License.CheckState.DefaultError;

        #endregion
        /// <summary>
        /// Native licence query. Under default DllImport marshalling the two strings go to the
        /// library as ANSI C strings, and the StringBuilder is an output buffer the library fills
        /// with JSON text. The int result is a status code that the import handler matches against
        /// License.CheckState values.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public static extern int GetInfo(string productName, string device, StringBuilder ret);

        /// <summary>
        /// Leaves _sviewControl null, so import messages are not shown and InitCheckLicense
        /// receives null.
        /// </summary>
        public LicenseInfoWindow()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Use this constructor when import feedback must be visible, since MessageBoxShow posts to
        /// this control's dispatcher.
        /// </summary>
        public LicenseInfoWindow(MIROVIA.SView.Base.SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            InitializeComponent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the site through the shell in the default browser without waiting for it.
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the labels once when the window appears; the native return code is ignored
            // here and only matters during an import.
            LoadLicenseData();
        }

        /// <summary>
        /// Returns the GetInfo status code unchanged, whether or not any label was updated. Labels
        /// are filled only when the native call wrote text; JObject.Parse throws on text that is
        /// not a JSON object, and that exception reaches the caller.
        /// </summary>
        private int LoadLicenseData()
        { 
            string productName = "all"; 
            // The device argument lists every 12-digit MAC address, dash-formatted and
            // comma-joined, e.g. 00-11-22-AA-BB-CC,00-11-22-AA-BB-DD.
            string realdevice = GetMacByWMI();
            
            // Preallocated capacity that gives the native code room for 102400 characters of
            // output.
            StringBuilder ret = new StringBuilder(102400);
            //调用函数
            int nRet = GetInfo(productName, realdevice, ret);

            string data = ret.ToString();
            // Empty output leaves every label with its previous or markup content, and only the
            // raw code is returned.
            if (string.IsNullOrEmpty(data))
                return nRet;
            //解析数据
            JObject json = JObject.Parse(data);

            //授权时间
            string endTime = json.Value<string>("EndDate");
            // A missing EndDate key makes Value<string> return null; both null and empty mean no
            // end date, shown with the permanent text and with the expiry tip hidden.
            if (endTime == "" || endTime == null)
            {
                string lic_permanent = ControlResource.FindString("Lic_Permanent"); 
                this.endTimeLabel.Content = lic_permanent;
                this.TipOverDateLabel.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            { 
                string lic_expires = ControlResource.FindString("Lic_Expires");
                // The raw EndDate text follows the localized prefix after two spaces, whatever its
                // format.
                this.endTimeLabel.Content = lic_expires + "  " + endTime;
                // Only dash-separated dates are compared; any other format leaves the visibility
                // of both labels as it was.
                if (endTime.Contains("-"))
                {
                    DateTime currtDate = DateTime.Now;
                    
                    // Year comes from the first part, month from the second and day from the last,
                    // so 2030-06-15 yields 2030, 6 and 15. A non-numeric part makes
                    // Convert.ToInt32 throw, and the DateTime constructor throws for an impossible
                    // month or day.
                    string[] splitDate = System.Text.RegularExpressions.Regex.Split(endTime, "-", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    DateTime? endDate = new DateTime(Convert.ToInt32(splitDate[0]), Convert.ToInt32(splitDate[1]), Convert.ToInt32(splitDate[splitDate.Length - 1]));
                    // The end date is midnight at the start of that day, so any moment on the end
                    // day itself already compares as later and shows the expired tip instead of
                    // the date.
                    if (DateTime.Compare(currtDate, endDate.Value) > 0)
                    {
                        // The expired tip and the date label occupy the same grid row, so exactly
                        // one of them is visible after this comparison.
                        this.TipOverDateLabel.Visibility = System.Windows.Visibility.Visible;
                        this.endTimeLabel.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        this.TipOverDateLabel.Visibility = System.Windows.Visibility.Hidden;
                        this.endTimeLabel.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
             
            // Absent keys yield null, which a label displays as empty content.
            string id = json.Value<string>("ID");//Product序号
            string productNames = json.Value<string>("ProductName");//产品名称
            string productVersion = json.Value<string>("ProductVersion");//产品版本
            string customer = json.Value<string>("Customer");//客户
            string customerEmail = json.Value<string>("CustomerEmail");
            string createDate = json.Value<string>("CreateDate");//产品日期
            string CopyRight = json.Value<string>("CopyRight");//版权信息
            string Creator = json.Value<string>("Creator");//加工工具
             
            // These captions are taken from the localized resources each time data loads,
            // replacing whatever the markup set.
            label1.Content = ControlResource.FindString("Lic_Production_Time");
            label1_Copy.Content = ControlResource.FindString("Lic_Production_Tool");
            label8.Content = ControlResource.FindString("Lic_Copyright");
            label10.Content = ControlResource.FindString("Lic_Contact_Us");

            // Joins name and version with " V", so a name X and version 3.0 display as X V3.0.
            this.versionLabel.Content = productNames + " V" + productVersion;
            this.userNameLabel.Content = customer;
            this.emailLabel.Content = customerEmail;
            this.IDLabel.Content = id;
            this.startTimeLabel.Content = createDate;
            this.toolLabel.Content = Creator;
            return nRet;
        }

        /// <summary>
        /// Builds the device string for GetInfo from the physical addresses of all network
        /// interfaces. PhysicalAddress.ToString gives hex digits without separators; only 12-digit
        /// (six-byte) addresses are kept, addresses of any other length such as empty ones are
        /// dropped, and with none left the result is an empty string. Order follows
        /// GetAllNetworkInterfaces.
        /// </summary>
        public static string GetMacByWMI()
        {
            List<string> macs = new List<string>();
            foreach (NetworkInterface item in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = item.GetPhysicalAddress().ToString();
                if (mac.Length.Equals(12) && mac != "")
                {
                    // Dashes are inserted from the right end backwards so each earlier index still
                    // points into the original digits: 001122AABBCC becomes 00-11-22-AA-BB-CC.
                    mac = mac.Insert(10, "-");
                    mac = mac.Insert(8, "-");
                    mac = mac.Insert(6, "-");
                    mac = mac.Insert(4, "-");
                    mac = mac.Insert(2, "-");
                    macs.Add(mac);
                }
            }
            return string.Join(",", macs.ToArray());
        }

        /// <summary>
        /// Replaces the active licence with a user-chosen file and reports the outcome. An
        /// exception anywhere in the sequence, such as a failed copy, unparsable JSON or an invalid
        /// date, ends the handler with no message shown.
        /// </summary>
        private void Importlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog DialogInput = new System.Windows.Forms.OpenFileDialog();
                DialogInput.Filter = "Lic文件(*.lic)|*.lic";
                DialogInput.Multiselect = false;
                DialogInput.RestoreDirectory = true;
                DialogInput.FilterIndex = 1;
                // Any result other than Cancel counts as a chosen file; with Multiselect off,
                // FileNames holds exactly the one selected path.
                if (DialogInput.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    // Overwrites any existing file at linceselicPath; the copy happens before
                    // InitCheckLicense is called.
                    System.IO.File.Copy(DialogInput.FileNames[0], linceselicPath, true);
                    
                    // Only when InitCheckLicense reports ImportState.Success are the labels
                    // reloaded and a message shown; any other result ends the handler without
                    // feedback.
                    if (License.InitCheckLicense(_sviewControl).Equals(License.ImportState.Success))
                    {
                       // The value switched on is the GetInfo status returned by LoadLicenseData,
                       // not the import result, and it alone selects the message below.
                       int num = LoadLicenseData();

                        // Each case records the matching CheckState in the static licenseState and
                        // shows that state's localized text. Success is reported the same way, so
                        // a good import also ends with a message box; a code with no case leaves
                        // licenseState unchanged and shows nothing.
                        switch (num)
                        {
                            case (int)License.CheckState.Success:
                                {
                                    licenseState = License.CheckState.Success;
                                    string success = ControlResource.FindString("Lic_Success"); 
                                    this.MessageBoxShow(success);
                                }
                                break;
                            case (int)License.CheckState.DefaultError:
                                {
                                    licenseState = License.CheckState.DefaultError;
                                    // DefaultError is reported with the generic unknown-error
                                    // text.
                                    string fileDefault = ControlResource.FindString("Error_UnKnown"); 
                                    this.MessageBoxShow(fileDefault);
                                }
                                break;
                            case (int)License.CheckState.FileNotExist:
                                {
                                    licenseState = License.CheckState.FileNotExist;
                                    string fileNotExist = ControlResource.FindString("Lic_Not_Exist");
                                    this.MessageBoxShow(fileNotExist);
                                }
                                break;
                            case (int)License.CheckState.OpenFailure:
                                {
                                    licenseState = License.CheckState.OpenFailure;
                                    string openFailure = ControlResource.FindString("Lic_Open_Failed"); 
                                    this.MessageBoxShow(openFailure);
                                }
                                break;
                            case (int)License.CheckState.FileDecyptFailure:
                                {
                                    licenseState = License.CheckState.FileDecyptFailure;
                                    string decyptFaliure = ControlResource.FindString("Lic_Decryption_Failed");
                                    this.MessageBoxShow(decyptFaliure);
                                }
                                break;
                            case (int)License.CheckState.ProductNameNotRight:
                                {
                                    licenseState = License.CheckState.ProductNameNotRight;
                                    string wrongName = ControlResource.FindString("Lic_Name_Not_Correspond");
                                    this.MessageBoxShow(wrongName);
                                }
                                break;
                            case (int)License.CheckState.VersionNotRight:
                                {
                                    licenseState = License.CheckState.VersionNotRight;
                                    string wrongVersion = ControlResource.FindString("Lic_Version_Not_Correspond"); 
                                    this.MessageBoxShow(wrongVersion);
                                }
                                break;
                            case (int)License.CheckState.MacAddressWrong:
                                {
                                    licenseState = License.CheckState.MacAddressWrong;
                                    string wrongMac = ControlResource.FindString("Lic_Address_Incorrect"); 
                                    this.MessageBoxShow(wrongMac);
                                }
                                break;
                            case (int)License.CheckState.SomeFunctionNoPerssion:
                                {
                                    licenseState = License.CheckState.SomeFunctionNoPerssion;
                                    string noPer = ControlResource.FindString("Lic_Without_Permission");
                                    this.MessageBoxShow(noPer);
                                }
                                break;
                            case (int)License.CheckState.IncorrectUser:
                                {
                                    licenseState = License.CheckState.IncorrectUser;
                                    // IncorrectUser shows the same permission text as the case
                                    // above while storing its own state.
                                    string noPer = ControlResource.FindString("Lic_Without_Permission");
                                    this.MessageBoxShow(noPer);
                                }
                                break;
                            // Both expiry codes map to one state and one message, so this handler
                            // never stores LicenseExpired1.
                            case (int)License.CheckState.LicenseExpired:
                            case (int)License.CheckState.LicenseExpired1:
                                {
                                    licenseState = License.CheckState.LicenseExpired;
                                    string expired = ControlResource.FindString("Lic_Expired");
                                    this.MessageBoxShow(expired);
                                }
                                break;
                            case (int)License.CheckState.InitFailure:
                                {
                                    licenseState = License.CheckState.InitFailure;
                                    string initFaliure = ControlResource.FindString("Lic_Init_Failure"); 
                                    this.MessageBoxShow(initFaliure);
                                }
                                break;
                            case (int)License.CheckState.GetTokenFailure:
                                {
                                    licenseState = License.CheckState.GetTokenFailure;
                                    string noToken = ControlResource.FindString("Lic_Get_Token_Failure");
                                    this.MessageBoxShow(noToken);
                                }
                                break;
                            case (int)License.CheckState.TokenError:
                                {
                                    licenseState = License.CheckState.TokenError;
                                    string tokenError = ControlResource.FindString("Lic_Token_Error");
                                    this.MessageBoxShow(tokenError);
                                }
                                break;
                            case (int)License.CheckState.NetCheckFailure:
                                {
                                    licenseState = License.CheckState.NetCheckFailure;
                                    string netError = ControlResource.FindString("Lic_Net_Check_Failure");
                                }
                                break;
                            case (int)License.CheckState.ConnectServiceFailure:
                                {
                                    licenseState = License.CheckState.ConnectServiceFailure;
                                    string connFail = ControlResource.FindString("Lic_Connect_Failure");
                                    this.MessageBoxShow(connFail);
                                }
                                break;
                            case (int)License.CheckState.SendFailure:
                                {
                                    licenseState = License.CheckState.SendFailure;
                                    string sendFaliure = ControlResource.FindString("Lic_Send_Faliure");
                                    this.MessageBoxShow(sendFaliure);
                                }
                                break;
                            case (int)License.CheckState.ReceiveFaliure:
                                {
                                    licenseState = License.CheckState.ReceiveFaliure;
                                    string receiveFaliure = ControlResource.FindString("Lic_Receive_Failure");
                                    this.MessageBoxShow(receiveFaliure);
                                }
                                break;
                            case (int)License.CheckState.TokenExpires:
                                {
                                    licenseState = License.CheckState.TokenExpires;
                                    string tokenExpires = ControlResource.FindString("Lic_Token_Expires");
                                    this.MessageBoxShow(tokenExpires);
                                }
                                break;
                            case (int)License.CheckState.LicenseNotStarted:
                                {
                                    licenseState = License.CheckState.LicenseNotStarted;
                                    string licenseNotStart = ControlResource.FindString("Lic_Not_Start");
                                    this.MessageBoxShow(licenseNotStart);
                                }
                                break;

                            case (int)License.CheckState.ParameterError:
                                {
                                    licenseState = License.CheckState.ParameterError;
                                    string paraError = ControlResource.FindString("Lic_Parameter_Error");
                                    this.MessageBoxShow(paraError);
                                }
                                break;
                            case (int)License.CheckState.AuthenticationModeMismatched:
                                {
                                    licenseState = License.CheckState.AuthenticationModeMismatched;
                                    string notMatched = ControlResource.FindString("Lic_Mode_Matched");
                                    this.MessageBoxShow(notMatched);
                                }
                                break;
                            case (int)License.CheckState.MacAddressMatched:
                                {
                                    licenseState = License.CheckState.MacAddressMatched;
                                    string matchError = ControlResource.FindString("Lic_MacAddress_Error");
                                    this.MessageBoxShow(matchError);
                                }
                                break;
                            case (int)License.CheckState.LicenseVerifyFaliure:
                                {
                                    licenseState = License.CheckState.LicenseVerifyFaliure;
                                    string verifyFaliure = ControlResource.FindString("Lic_Verify_Failure");
                                    this.MessageBoxShow(verifyFaliure);
                                }
                                break;
                            case (int)License.CheckState.LicenseSignMatched:
                                {
                                    licenseState = License.CheckState.LicenseSignMatched;
                                    string signMaatch = ControlResource.FindString("Lic_Sign_Matched");
                                    this.MessageBoxShow(signMaatch);
                                }
                                break;
                            case (int)License.CheckState.NoUsePoints:
                                {
                                    licenseState = License.CheckState.NoUsePoints;
                                    string noUserPoints = ControlResource.FindString("Lic_NoUse_Points");
                                    this.MessageBoxShow(noUserPoints);
                                }
                                break;
                            case (int)License.CheckState.licenseNotExists:
                                {
                                    licenseState = License.CheckState.licenseNotExists;
                                    string notExists = ControlResource.FindString("Lic_Info_NotExists");
                                    this.MessageBoxShow(notExists);
                                }
                                break;

                            case (int)License.CheckState.WriteFileError:
                                {
                                    licenseState = License.CheckState.WriteFileError;
                                    string writeError = ControlResource.FindString("Lic_Write_Error");
                                    this.MessageBoxShow(writeError);
                                }
                                break;
                            case (int)License.CheckState.LicenseFileError:
                                {
                                    licenseState = License.CheckState.LicenseFileError;
                                    string fileError = ControlResource.FindString("Lic_File_Error");
                                    this.MessageBoxShow(fileError);
                                }
                                break;
                            case (int)License.CheckState.DismatchedTokenClient:
                                {
                                    licenseState = License.CheckState.DismatchedTokenClient;
                                    string dismatch = ControlResource.FindString("Lic_Token_DismatchedTokenClient");
                                    this.MessageBoxShow(dismatch);
                                }
                                break;
                            case (int)License.CheckState.DismatchedTokenProduct:
                                {
                                    licenseState = License.CheckState.DismatchedTokenProduct;
                                    string repeat = ControlResource.FindString("Lic_Token_DismatchedTokenProduct");
                                    this.MessageBoxShow(repeat);
                                }
                                break;
                            case (int)License.CheckState.UnexistedLicenseApplicationInfo:
                                {
                                    licenseState = License.CheckState.UnexistedLicenseApplicationInfo;
                                    string nourl = ControlResource.FindString("Lic_UnexistedLicenseApplicationInfo");
                                    this.MessageBoxShow(nourl);
                                }
                                break;
                            case (int)License.CheckState.EmailSendFailure:
                                {
                                    licenseState = License.CheckState.EmailSendFailure;
                                    string emailTip = ControlResource.FindString("Lic_EmailSendFailure");
                                    this.MessageBoxShow(emailTip);
                                }
                                break;
                            case (int)License.CheckState.MaxiumLicenseNumber:
                                {
                                    licenseState = License.CheckState.MaxiumLicenseNumber;
                                    string maxLisTip = ControlResource.FindString("Lic_MaxiumLicenseNumber");
                                    this.MessageBoxShow(maxLisTip);
                                }
                                break;
                            case (int)License.CheckState.OtherError:
                                {
                                    licenseState = License.CheckState.OtherError;
                                    string errorTip = ControlResource.FindString("Lic_Other_Error");
                                    this.MessageBoxShow(errorTip);
                                }
                                break;

                            case (int)License.CheckState.LicenseUploadRepeatedly:
                                {
                                    licenseState = License.CheckState.LicenseUploadRepeatedly;
                                    string uploadFailureTip = ControlResource.FindString("Lic_LicenseUploadRepeatedly");
                                    this.MessageBoxShow(uploadFailureTip);
                                }
                                break;
                            case (int)License.CheckState.FileUploadedFailure:
                                {
                                    licenseState = License.CheckState.FileUploadedFailure;
                                    string fileUploadFailureTip = ControlResource.FindString("Lic_FileUploadedFailure");
                                    this.MessageBoxShow(fileUploadFailureTip);
                                }
                                break;

                            case (int)License.CheckState.LicenseNotExisted:
                                {
                                    licenseState = License.CheckState.LicenseNotExisted;
                                    string licenseNotExited = ControlResource.FindString("Lic_LicenseNotExisted");
                                    this.MessageBoxShow(licenseNotExited);
                                }
                                break;
                            case (int)License.CheckState.LicenseBanned:
                                {
                                    licenseState = License.CheckState.LicenseBanned;
                                    string licenseBanned = ControlResource.FindString("Lic_LicenseBanned");
                                    this.MessageBoxShow(licenseBanned);
                                }
                                break;

                            case (int)License.CheckState.NoAccess:
                                {
                                    licenseState = License.CheckState.NoAccess;
                                    string noAccess = ControlResource.FindString("Lic_NoAccess");
                                    this.MessageBoxShow(noAccess);
                                }
                                break;

                                
                            case (int)License.CheckState.VersionFormatError:
                                {
                                    licenseState = License.CheckState.VersionFormatError;
                                    string versionFormatError = ControlResource.FindString("Lic_VersionFormatError");
                                    this.MessageBoxShow(versionFormatError);
                                }
                                break;
                                
                            // The braces around each case scope its local variable, which lets
                            // several blocks reuse the same name while each looks up its own
                            // resource key.
                            case (int)License.CheckState.ProductExisted:
                                {
                                    licenseState = License.CheckState.ProductExisted;
                                    string versionFormatError = ControlResource.FindString("Lic_ProductExisted");
                                    this.MessageBoxShow(versionFormatError);
                                }
                                break;

                                
                            case (int)License.CheckState.ProductAndVersionExisted:
                                {
                                    licenseState = License.CheckState.ProductAndVersionExisted;
                                    string versionFormatError = ControlResource.FindString("Lic_ProductAndVersionExisted");
                                    this.MessageBoxShow(versionFormatError);
                                }
                                break;
                            case (int)License.CheckState.LicenseTypeError:
                                {
                                    licenseState = License.CheckState.LicenseTypeError;
                                    string versionFormatError = ControlResource.FindString("Lic_LicenseTypeError");
                                    this.MessageBoxShow(versionFormatError);
                                }
                                break;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            { 
            }
        }

        private void Applylink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the licence request page in the default browser.
            System.Diagnostics.Process.Start("https://service.vendor.example/web/licence/applypage");
        }
        /// <summary>
        /// Queues the message box on the viewer control's dispatcher at Normal priority and returns
        /// at once, so the box appears after the calling handler has finished. With a null control
        /// the null-conditional call skips the queueing entirely.
        /// </summary>
        private void MessageBoxShow(string messageTip)
        {
            _sviewControl?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                System.Windows.MessageBox.Show(messageTip);
            }));
        }
    }
}
