/*
 * Encrypts a password before it is posted or saved: AES (CBC, PKCS7) over the UTF-8 text with the
 * program's fixed key and IV, returned as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MIROVIA.CalriNex.QuickPass
{
    public class AES
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("CalriNexQuickPassPasswordKey2016");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("QuickPassAESIV16");

        /// <summary>
        /// AES加密
        /// </summary>
        public static string AESEncrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                byte[] data = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
