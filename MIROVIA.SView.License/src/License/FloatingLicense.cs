/*
 * Wraps native functions exported by LicManProxy.dll, reached through its QueryFunc entry, which
 * takes a function number and returns a function pointer. Each method looks up its number,
 * converts the pointer to a matching private delegate and calls it. The int wrappers turn any
 * managed exception into -1000 and the bool wrapper turns it into false, while GetCmdName
 * rethrows. FloatingLicenseManager calls these in a fixed order to start floating licensing.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MIROVIA.SView.License
{
    public class FloatingLicense
    {
        [DllImport("LicManProxy.dll", EntryPoint = "QueryFunc", SetLastError = true)]
        public static extern IntPtr lpQueryFunc(int funcNum);

        private delegate int HtLicitmanInitDelegate();

        public int HtLicitmanInit()
        {
            try
            {
                // Function number 2; the delegate is rebuilt on every call instead of being
                // cached.
                HtLicitmanInitDelegate htLicitmanInit = (HtLicitmanInitDelegate)Marshal.GetDelegateForFunctionPointer(lpQueryFunc(2), typeof(HtLicitmanInitDelegate));
                return htLicitmanInit();
            }
            catch (Exception)
            {
                // -1000 is what callers see whenever the pointer lookup, delegate conversion or
                // native call throws.
                return -1000;
            }
        }

        private delegate bool GetLicitmanRightInitDelegate();

        public bool GetLicitmanRightInit()
        {
            try
            {
                // Function number 6; any exception reads as false, the same as a native refusal.
                GetLicitmanRightInitDelegate getLicitmanRightInit = (GetLicitmanRightInitDelegate)Marshal.GetDelegateForFunctionPointer(lpQueryFunc(6), typeof(GetLicitmanRightInitDelegate));
                return getLicitmanRightInit();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private delegate int ActiveVerifyDelegate(String strAppName, String strVersion, int iApplyFlag);

        public int ActiveVerify(String strAppName, String strVersion, int iApplyFlag)
        {
            try
            {
                // Function number 11; the three arguments are passed through unchanged.
                ActiveVerifyDelegate activeVerify = (ActiveVerifyDelegate)Marshal.GetDelegateForFunctionPointer(lpQueryFunc(11), typeof(ActiveVerifyDelegate));
                return activeVerify(strAppName, strVersion, iApplyFlag);
            }
            catch (Exception)
            {
                return -1000;
            }
        }

        private delegate int MenuVerifyDelegate(int iCmdId);

        public int MenuVerify(int iCmdId)
        {
            try
            {
                // Function number 4, which is called with the command id.
                MenuVerifyDelegate menuVerify = (MenuVerifyDelegate)Marshal.GetDelegateForFunctionPointer(lpQueryFunc(4), typeof(MenuVerifyDelegate));
                return menuVerify(iCmdId);
            }
            catch (Exception)
            {
                return -1000;
            }
        }

        private delegate void GetCmdNameDelegate(StringBuilder strCmdName);

        /// <summary>
        /// Function number 10: the incoming string is copied into a StringBuilder that the native
        /// function reads and rewrites, and its final contents replace strCmdName; exceptions reach
        /// the caller.
        /// </summary>
        public void GetCmdName(ref string strCmdName)
        {
            try
            {
                GetCmdNameDelegate getCmdName = (GetCmdNameDelegate)Marshal.GetDelegateForFunctionPointer(lpQueryFunc(10), typeof(GetCmdNameDelegate));
                StringBuilder CmdName = new StringBuilder();
                CmdName.Append(strCmdName);
                getCmdName(CmdName);
                strCmdName = CmdName.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
