using System;
using MIROVIA.SView.License;
using Xunit;

namespace SView.Tests.License
{
    /// <summary>
    /// The licence libraries (LicMan_l.dll, LicManProxy.dll) do not ship with the project: every check answers as
    /// the managers read a refusal. SingleLicenseManager.CheckLicense and the licence windows show WPF
    /// dialogs and cannot load under Mono; they read these same calls.
    /// </summary>
    public class LicenseRefusesTests
    {
        [Fact]
        public void SingleLicense_WithoutLicMan_RefusesEveryCheck()
        {
            SingleLicense license = new SingleLicense();

            string regCode = "";
            // -1000: CheckLicense shows "LackLicMan" and returns false.
            Assert.Equal(-1000, license.GetRegCode(ref regCode, "SView Designer", "6.0"));
            Assert.Equal("", regCode);
            // 0 would be a verified code.
            Assert.Equal(-1000, license.VerifyRegCode("AAAA-BBBB-CCCC-DDDD", 2, "6.0"));
            // Neither permanent (-1) nor days left (> 0).
            Assert.Equal(-1000, license.GetSpareDate("AAAA-BBBB-CCCC-DDDD"));
            Assert.Equal(-1000, license.SetRegCode("AAAA-BBBB-CCCC-DDDD", "SView Designer", "6.0"));
            // No edition can be read from a code.
            Assert.Throws<DllNotFoundException>(() => license.GetEdition("AAAA-BBBB-CCCC-DDDD"));
        }

        [Fact]
        public void FloatingLicenseManager_WithoutProxy_RefusesLicenceAndCommands()
        {
            FloatingLicenseManager manager = new FloatingLicenseManager();

            Assert.False(manager.InitLicMan());
            string cmdName = "menu_FileOpen";
            Assert.False(manager.GetCmdName(ref cmdName));
            // The proxy never judged the command, so it is not valid.
            Assert.False(manager.IsValidCommandName(ref cmdName));
        }
    }
}
