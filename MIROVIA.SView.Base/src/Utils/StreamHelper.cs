/*
 * Groups three sets of static helpers: text re-encoding through byte arrays, thin wrappers over
 * Environment for machine and user information, and stream utilities that load a file or a stream
 * fully into memory or write one to disk. The stream copy methods take an optional progress
 * callback, which receives the bytes handled so far and the expected total after each read. All
 * buffering happens in memory, so memory use grows with the full size of the data.
 */
using Log4N;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace MIROVIA.SView.Base.Utils
{
    class StringHelper
    {
        /// <summary>
        /// GBK转成UTF8的方法
        /// </summary>
        /// <param name="gb2312String"></param>
        /// <returns></returns>
        public static string GBKToUtf8(string gb2312String)
        {
            // The source encoding here is UTF-16 little-endian, which .NET names "UNICODE", not a
            // GBK code page.
            Encoding fromEncode = Encoding.GetEncoding("UNICODE");
            Encoding toEncode = Encoding.UTF8;
            string TransEncoding = Encoding.Default.ToString();
            return EncodingConvert(gb2312String, fromEncode, toEncode);


        }
        /// <summary>
        /// GBK转成UTF8的方法
        /// </summary>
        /// <param name="gb2312String"></param>
        /// <returns></returns>
        public static string DefaultToUtf8(string gb2312String)
        {
            Encoding fromEncode = Encoding.Default;
            Encoding toEncode = Encoding.UTF8;
            return EncodingConvert(gb2312String, fromEncode, toEncode);
        }
        /// <summary>
        /// UTF8转成GBK的方法
        /// </summary>
        /// <param name="utf8String"></param>
        /// <returns></returns>
        public static string Utf8ToGBK(string utf8String)
        {
            Encoding fromEncode = Encoding.UTF8;
            Encoding toEncode = Encoding.GetEncoding("UNICODE");
            return EncodingConvert(utf8String, fromEncode, toEncode);


        }
        /// <summary>
        /// 编码转换
        /// </summary>
        /// <param name="fromString"></param>
        /// <param name="fromEncoding"></param>
        /// <param name="toEncoding"></param>
        /// <returns></returns>
        public static string EncodingConvert(string fromString, Encoding fromEncoding, Encoding toEncoding)
        {
            // Null input returns null, and an empty string comes back empty.
            if (fromString == null) { return null; }
            // A .NET string is UTF-16 in memory, so encoding it with fromEncoding and then
            // decoding the converted bytes with toEncoding gives back the same characters wherever
            // both encodings can represent them. A character that fromEncoding cannot hold is
            // replaced at this step by that encoding's fallback character.
            byte[] fromBytes = fromEncoding.GetBytes(fromString);
            byte[] toBytes = Encoding.Convert(fromEncoding, toEncoding, fromBytes);
            return toEncoding.GetString(toBytes);
        }
    }
    /// <summary>
    /// Thin static wrappers over System.Environment; each call reads the current value again.
    /// </summary>
    class SystemInfoHelper
    {
        /// <summary>
        /// 获取逻辑CPU数量
        /// </summary>
        /// <returns></returns>
        public static int ProcessorCount()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// 系统版本
        /// </summary>
        /// <returns></returns>
        public static OperatingSystem OSVersion()
        {
            return Environment.OSVersion;
        }

        /// <summary>
        /// 公共语言运行时版本
        /// </summary>
        /// <returns></returns>
        public static System.Version Version()
        {
            return Environment.Version;
        }

        /// <summary>
        /// 计算机系统名
        /// </summary>
        /// <returns></returns>
        public static string MachinName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// 当前登录Windows用户名
        /// </summary>
        /// <returns></returns>
        public static string UserName()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// 当前登录Windows域
        /// </summary>
        /// <returns></returns>
        public static string UserDomainName()
        {
            return Environment.UserDomainName;
        }
    }
    /// <summary>
    /// 流文件辅助类
    /// </summary>
    public class StreamHelper
    {
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="downSum">已下载数据长度</param>
        /// <param name="allSum">总数据长度</param>
        public delegate void CommucateorResponseHandler(int downSum, int allSum);
        /// <summary>
        /// 文件流转化字节流
        /// </summary>
        /// <param name="fileName">文件流</param>
        /// <returns>文件字节流</returns>
        public static Stream FileToStream(string fileName)
        {
            // 打开文件
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read,
                FileShare.Read);
            // 读取文件的 byte[]
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            // The whole file is copied into a byte array and the file is closed before returning,
            // so the returned stream holds no file handle.
            fileStream.Close();
            // 把 byte[] 转换成 Stream
            {
                return new MemoryStream(bytes);
            }
        }
        /// <summary>
        /// 字节流转化为文件流
        /// </summary>
        /// <param name="stream">字节流</param>
        /// <param name="fileName">文件名称</param>
        /// <param name="length">字节总长度</param>
        /// <param name="commucatorHandler">回调处理事件</param>
        public static void StreamToFile(Stream stream, string fileName,long length, CommucateorResponseHandler commucatorHandler)
        {
            // 把 Stream 转换成 byte[]
            byte[] bytes;
            using (MemoryStream memStream = new MemoryStream())
            {
                // Copies in 2048-byte chunks; for example, a 5000-byte source gives progress calls
                // of (2048, length), (4096, length) and (5000, length).
                byte[] buffer = new byte[2048];
                int readCount = 0;
                int sumCount = 0;
                while ((readCount = stream.Read(buffer, 0, buffer.Length)) != 0) {
                    memStream.Write(buffer, 0, readCount);
                    sumCount += readCount;
                    if (commucatorHandler != null)
                    {
                        // length is used only for progress reporting; it does not limit the copy,
                        // which goes on until Read returns 0.
                        commucatorHandler((int)sumCount, (int)length);
                    }
                }
              
                bytes = memStream.ToArray();
            }
            stream.Read(bytes, 0, bytes.Length);
            // 把 byte[] 写入文件
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }

        public static Stream BytesToStream(byte[] bytes)
        {
            return new MemoryStream(bytes);
        }
        /// <summary>
        /// 流数据转byte数组
        /// </summary>
        /// <param name="responseStream"></param>
        /// <param name="contentLength"></param>
        /// <param name="commucatorHandler"></param>
        /// <returns></returns>
        public static byte[] ResponseStreamToBytes(Stream responseStream, long contentLength, CommucateorResponseHandler commucatorHandler)
        {
            try
            {
                byte[] dataByteBuffer = null;

                // contentLength fixes the buffer size up front. A negative value, such as -1 for
                // an unknown length, makes the allocation throw, and the catch turns that into a
                // null result.
                int readLength = (int)contentLength;
                int offset = 0;
                dataByteBuffer = new byte[readLength];
                while (readLength > 0)
                {
                    // Each read asks only for the bytes still missing, at the offset reached so
                    // far, so the buffer is never overrun.
                    int n = responseStream.Read(dataByteBuffer, offset, readLength);
                    // If the stream ends early, the loop stops and the tail of the buffer stays
                    // zero-filled; the returned array is still contentLength bytes long.
                    if (n == 0)
                        break;
                    readLength -= n;
                    offset += n;
                    if (commucatorHandler != null)
                    {
                        commucatorHandler((int)offset, (int)contentLength);
                    }

                }
                return dataByteBuffer;
            }
            catch (Exception e)
            {
                // Any error is logged and reported as null rather than thrown.
                LogHelper.WriteErrorLog("ResponseStreamToBytes Error..."+e.ToString());
                return null;
            }
        }

        public static byte[] StreamToBytes(Stream stream)
        {
            // A stream that cannot seek, such as an HTTP response body, is read to its end.
            if (!stream.CanSeek)
            {
                MemoryStream memoryStream = new MemoryStream();
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
            // A seekable stream is rewound to the start first, so the result covers the whole
            // stream whatever the current position was, and the read leaves the position moved.
            byte[] bytes = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
