/*
 * Helpers shared by the forms: the settings read from the program's config (language, service
 * address and port), the local data and cache folders, image loading and QR code generation.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using QRCoder;

namespace MIROVIA.CalriNex.QuickPass
{
    public class Utility
    {
        /// <summary>
        /// 界面语言："1"为英文，其它为中文
        /// </summary>
        public static string GetLanguage()
        {
            return ConfigurationManager.AppSettings["Language"] ?? "0";
        }

        /// <summary>
        /// 服务地址，以"/"结尾
        /// </summary>
        public static string GetServerUrl()
        {
            string url = ConfigurationManager.AppSettings["ServerUrl"] ?? "http://127.0.0.1";
            string port = ConfigurationManager.AppSettings["ServerPort"] ?? "8090";
            return url + ":" + port + "/";
        }

        /// <summary>
        /// 模型下载地址，二维码的内容
        /// </summary>
        public static string GetModelDownlaodUrl(string id)
        {
            return GetServerUrl() + "download/" + id;
        }

        /// <summary>
        /// 用户数据目录（数据库所在），不带结尾分隔符
        /// </summary>
        public static string GetUserDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CalriNex", "QuickPass");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 缓存目录，带结尾分隔符
        /// </summary>
        public static string GetUserCachePath()
        {
            return Path.Combine(GetUserDataPath(), "cache") + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 读取图片，不占用文件
        /// </summary>
        public static Image GetImage(string path)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        /// <summary>
        /// 生成二维码图片，边长约为size像素
        /// </summary>
        public static Image GenQRCodeImg(string content, int size)
        {
            QRCodeGenerator generator = new QRCodeGenerator();
            QRCodeData data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M);
            int pixels = Math.Max(1, size / data.ModuleMatrix.Count);
            return new QRCode(data).GetGraphic(pixels);
        }
    }
}
