/*
 * Base64 text helpers for the platform parameters: StringToBase64 encodes the UTF-8 bytes of a
 * string. Names sent by the platform carry '-' in place of the '=' padding, so
 * Base64StringToStringWithReplace puts the padding back before decoding.
 */
using System;
using System.Text;

namespace MIROVIA.SView.Base.Utils
{
    public static class Base64Helper
    {
        public static string StringToBase64(string str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }

        public static string Base64StringToStringWithReplace(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64.Replace('-', '=')));
        }
    }
}
