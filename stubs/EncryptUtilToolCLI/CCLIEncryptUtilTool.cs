/*
 * Stand-in for EncryptUtilToolCLI.CCLIEncryptUtilTool, the licence tool's encryption helper
 * (a C++/CLI library that can't be had). Its only caller, FloatingLicenseManager.IsValidCommandName
 * (011), encrypts a command name and hands it to the floating-licence proxy (LicManProxy.dll) to
 * judge. The licence cipher is not rebuilt: Encrypt enciphers nothing, it only pads the text with
 * '\0' to the length the caller asks for (a whole number of 8-character blocks). Without the
 * licence proxy the check refuses whatever this returns.
 */
namespace EncryptUtilToolCLI
{
    public class CCLIEncryptUtilTool
    {
        public string Encrypt(string strText, int nLength)
        {
            if (strText == null)
            {
                strText = "";
            }
            return strText.Length >= nLength ? strText : strText.PadRight(nLength, '\0');
        }
    }
}
