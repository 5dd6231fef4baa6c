/*
 * Wraps native single-seat licensing functions from LicMan_l.dll, fetched by number through
 * ExportFunc and called through private delegates. Numbers 1 to 5 map to VerifyRegCode,
 * GetRegCode, SetRegCode, GetEdition and GetSpareDate. Except for GetEdition, each wrapper catches
 * only DllNotFoundException and returns -1000 for it, so other failures propagate. GetEdition
 * catches nothing. MessageBox shows a warning whose text and title are both looked up as resource
 * keys.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MIROVIA.SView.License
{
    public class SingleLicense
    {
        [DllImport("LicMan_l.dll", EntryPoint = "ExportFunc", SetLastError = true)] 
        public static extern IntPtr lpExportFunc(int FuncNum);

        private delegate int VerifyRegCodeDelegate(String pszRegCode, int AppFlag, String pszVersion);

        private delegate int GetRegCodeDelegate(StringBuilder pszRegCode, String pszProduct, String pszVersion);

        /// <summary>
        /// The native function writes into an empty StringBuilder, whose contents replace
        /// pszRegCode, and the native return code is passed back unchanged.
        /// </summary>
        public int GetRegCode(ref string pszRegCode, String pszProduct, String pszVersion)
        {
            try
            {
                GetRegCodeDelegate getRegCode = (GetRegCodeDelegate)Marshal.GetDelegateForFunctionPointer(lpExportFunc(2), typeof(GetRegCodeDelegate));
                StringBuilder CmdName = new StringBuilder();
                int nRet = getRegCode(CmdName, pszProduct, pszVersion);
                pszRegCode = CmdName.ToString();
                return nRet;
            }
            catch (DllNotFoundException )
            {
                return -1000;
            }
        }

        /// <summary>
        /// Returns the native result as is, or -1000 when the DLL cannot be loaded.
        /// </summary>
        public int VerifyRegCode(String pszRegCode, int AppFlag, String pszVersion)
        {
            try
            {
                VerifyRegCodeDelegate verifyRegCode = (VerifyRegCodeDelegate)Marshal.GetDelegateForFunctionPointer(lpExportFunc(1), typeof(VerifyRegCodeDelegate));
                return verifyRegCode(pszRegCode, AppFlag, pszVersion);
            }
            catch (DllNotFoundException)
            {
                return -1000;
            }
        }

        private delegate int GetEditionDelegate(String pszRegCode);

        /// <summary>
        /// There is no try block here, so a missing DLL surfaces as an exception instead of -1000.
        /// </summary>
        public int GetEdition(String pszRegCode)
        {
            GetEditionDelegate getEdition = (GetEditionDelegate)Marshal.GetDelegateForFunctionPointer(lpExportFunc(4), typeof(GetEditionDelegate));
            return getEdition(pszRegCode);
        }

        private delegate int GetSpareDateDelegate(String pszRegCode);

        public int GetSpareDate(String pszRegCode)
        {
            try
            {
                GetSpareDateDelegate getSpareDate = (GetSpareDateDelegate)Marshal.GetDelegateForFunctionPointer(lpExportFunc(5), typeof(GetSpareDateDelegate));
                // Returns the native value unchanged; ActivationCodeAcquisition treats only -1 as
                // expired.
                return getSpareDate(pszRegCode);
            }
            catch (DllNotFoundException)
            {
                return -1000;
            }
        }

        /// <summary>
        /// Both arguments are resource keys rather than display text: strMsg becomes the body and
        /// strHint the caption of an OK-only warning box.
        /// </summary>
        public void MessageBox(string strHint, string strMsg)
        {
            string strMsgTmp = MIROVIA.SView.Base.Utils.ControlResource.FindString(strMsg);
            string strHintTmp = MIROVIA.SView.Base.Utils.ControlResource.FindString(strHint);
            System.Windows.MessageBox.Show(strMsgTmp, strHintTmp, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        private delegate int SetRegCodeDelegate(String pszRegCode, String pszProduct, String pszVersion);

        public int SetRegCode(String pszRegCode, String pszProduct, String pszVersion)
        {
            try
            {
                SetRegCodeDelegate setRegCode = (SetRegCodeDelegate)Marshal.GetDelegateForFunctionPointer(lpExportFunc(3), typeof(SetRegCodeDelegate));
                // Function number 3; the product and version strings are passed through as given.
                return setRegCode(pszRegCode, pszProduct, pszVersion);
            }
            catch (DllNotFoundException)
            {
                return -1000;
            }
        }
    }
}
