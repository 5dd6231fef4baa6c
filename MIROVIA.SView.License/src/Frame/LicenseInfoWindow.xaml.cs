/*
 * Displays the installed license's details in a window. On load it gathers the machine's MAC
 * addresses, calls the native Init with the license file and a temporary directory in the
 * application folder, then calls GetInfo and fills the labels from the JSON text it returns. Init
 * is always called before GetInfo in that handler. The remaining handlers open web pages or a file
 * picker for license files.
 */
using MIROVIA.SView.Base.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Markup;

namespace MIROVIA.SView.Frame
{
    /// <summary>
    /// LicenseInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LicenseInfoWindow : Window
    {

        public LicenseInfoWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The native functions use the Cdecl convention; C# string arguments are marshalled as
        /// ANSI by default because no CharSet is given.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Init", SetLastError = true)]
        public static extern int Init(string strLicFilePath, string strTmpDirectory);

        /// <summary>
        /// The native side writes its answer into the caller's StringBuilder, so that buffer's
        /// capacity bounds the text it can return.
        /// </summary>
        [DllImport("LicenseCheckLib.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetInfo", SetLastError = true)]
        public static extern int GetInfo(string productName, string device, StringBuilder ret);

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        /// <summary>
        /// AppDomain BaseDirectory normally ends with a directory separator, so plain concatenation
        /// yields a file inside the application folder.
        /// </summary>
        private static string licPath = System.AppDomain.CurrentDomain.BaseDirectory + "sview.lic";
        private static string tempLicPath = System.AppDomain.CurrentDomain.BaseDirectory + "tempLic";
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string moduleName = "all";
            // The device argument is the comma-joined list of hyphenated MAC addresses built by
            // GetMacByWMI.
            string device = GetMacByWMI();
            Init(licPath, tempLicPath);

            // A 102400-character capacity gives GetInfo room for the whole JSON text.
            StringBuilder ret = new StringBuilder(102400);
            GetInfo(moduleName, device, ret);
            string strRet = ret.ToString();

            // An empty result leaves every label with its XAML content; non-empty text that is not
            // valid JSON makes JObject.Parse throw.
            if (strRet != "")
            {
                //解析加载
                JObject obj = JObject.Parse(strRet);

                string EndDate = obj.Value<string>("EndDate");
                // Value<string> returns null for a missing key, so a missing or empty EndDate both
                // show the permanent text.
                if (EndDate == "" || EndDate == null)
                {
                    endTimeLabel.Content = "永久有效";
                }
                else
                {
                    endTimeLabel.Content = EndDate + " 到期";
                }

                string ID = obj.Value<string>("ID");
                string ProductName = obj.Value<string>("ProductName");
                string ProductVersion = obj.Value<string>("ProductVersion");
                string Customer = obj.Value<string>("Customer");
                string CustomerMail = obj.Value<string>("CustomerEmail");
                string CreateDate = obj.Value<string>("CreateDate");
                string CopyRight = obj.Value<string>("CopyRight");
                string Creator = obj.Value<string>("Creator");

                label1.Content = ControlResource.FindString("Lic_Production_Time");
                label1_Copy.Content = ControlResource.FindString("Lic_Production_Tool");
                label8.Content = ControlResource.FindString("Lic_Copyright");
                label10.Content = ControlResource.FindString("Lic_Contact_Us");

                // For example, ProductName "X" with ProductVersion "6.0" shows "X V6.0".
                versionLabel.Content = ProductName + " V" + ProductVersion;
                userNameLabel.Content = Customer;
                emailLabel.Content = CustomerMail;
                IDLabel.Content = ID;
                startTimeLabel.Content = CreateDate;

                toolLabel.Content = Creator;
            }


        }
        /// <summary>
        /// Lists every network interface and keeps only those whose physical address prints as
        /// exactly 12 hex characters, which excludes interfaces with an empty address. It returns
        /// an empty string when none qualify; order follows GetAllNetworkInterfaces.
        /// </summary>
        public static string GetMacByWMI()
        {

            List<string> macs = new List<string>();
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface through in interfaces)
            {
                string localmac = through.GetPhysicalAddress().ToString();
                if (localmac.Length.Equals(12) && localmac != "")
                {
                    // Hyphens are inserted from the highest index down, so earlier insertions
                    // never shift the positions still to be used: "001A2B3C4D5E" becomes
                    // "00-1A-2B-3C-4D-5E".
                    localmac = localmac.Insert(10, "-");
                    localmac = localmac.Insert(8, "-");
                    localmac = localmac.Insert(6, "-");
                    localmac = localmac.Insert(4, "-");
                    localmac = localmac.Insert(2, "-");
                    macs.Add(localmac);
                }
            }
            return string.Join(",", macs.ToArray());
        }

        private void Importlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The WinForms dialog is used from WPF; its result is an enum, not a nullable
                // bool.
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Filter = "Lic文件(*.lic)|*.lic";
                dialog.Multiselect = true;
                dialog.RestoreDirectory = true;
                dialog.FilterIndex = 1;
                // Any result other than Cancel is treated as acceptance, and the first selected
                // path is read.
                if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    string localFile = dialog.FileNames[0];
                }
            }
            catch(Exception exe)
            {

            }
        }

        private void Applylink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://service.vendor.example/web/licence");
        }
    }
}
