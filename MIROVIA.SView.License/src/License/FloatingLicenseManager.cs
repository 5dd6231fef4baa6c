/*
 * Drives floating-license startup and command checks on top of FloatingLicense, and holds the
 * edition in SViewVersion, which starts as Professional. InitLicMan runs four native steps in
 * order and stops at the first failure. IsValidCommandName encrypts a command name, padding its
 * length up to a multiple of 8. It then asks the native library to translate it and treats the
 * reply InvalidCommandName as a rejection.
 */
using System;
using MIROVIA.SView.Base;
using EncryptUtilToolCLI;

namespace MIROVIA.SView.License
{
    public class FloatingLicenseManager
    {
        private FloatingLicense floatingLicense;
        private VersionType _SViewVersion = VersionType.Professional;
        public VersionType SViewVersion { get { return _SViewVersion; } set { _SViewVersion = value; } }
        private CCLIEncryptUtilTool _encryptUtilCLI;
        public FloatingLicenseManager()
        {
            floatingLicense = new FloatingLicense();
            _encryptUtilCLI = new CCLIEncryptUtilTool();
        }

        public int HtLicitmanInit()
        {
            return floatingLicense.HtLicitmanInit();
        }

        public bool GetLicitmanRightInit()
        {
            return floatingLicense.GetLicitmanRightInit();
        }

        public int ActiveVerify(string strAppName, string strVersion, int iApplyFlag)
        {
            return floatingLicense.ActiveVerify(strAppName, strVersion, iApplyFlag);
        }

        public int MenuVerify(int iCmdId)
        {
            return floatingLicense.MenuVerify(iCmdId);
        }

        /// <summary>
        /// The order is ActiveVerify for SView Designer 6.0 with flag 0x04, then HtLicitmanInit,
        /// GetLicitmanRightInit and MenuVerify(1002); each int step must return 0, so a -1000 from
        /// a failed native call also fails the whole sequence.
        /// </summary>
        public Boolean InitLicMan()
        {
            Boolean bSuccess = false;
            int iRet = ActiveVerify("SView Designer", "6.0", 0x04);
            if (0 != iRet)
            {
                return bSuccess;
            }
            iRet = HtLicitmanInit();
            if (0 != iRet)
            {
                return bSuccess;
            }
            if (!GetLicitmanRightInit())
            {
                return bSuccess;
            }
            iRet = MenuVerify(1002);
            if (0 != iRet)
            {
                return bSuccess;
            }
            return true;
        }

        /// <summary>
        /// Turns an exception from the native call into false; on true, strCmdName holds what the
        /// native side wrote.
        /// </summary>
        public Boolean GetCmdName(ref string strCmdName)
        {
            try
            {
                floatingLicense.GetCmdName(ref strCmdName);
            }
            catch (Exception )
            {
                return false;
            }
            return true;
        }

        #region SView
        public Boolean IsValidCommandName(ref string strCmdName)
        {
            int len = strCmdName.Length;
            // Example: a 10-character name gives 10 % 8 = 2, so len becomes (1 + 1) * 8 = 16,
            // while a 16-character name stays at 16.
            if (len % 8 != 0)
            {
                len = (len / 8 + 1) * 8;
            }
            string str = this._encryptUtilCLI.Encrypt(strCmdName, len);
            if (!this.GetCmdName(ref str))
            {
                return false;
            }
            // Exact, case-sensitive comparison; any other reply counts as a valid command.
            if (str == "InvalidCommandName")
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
