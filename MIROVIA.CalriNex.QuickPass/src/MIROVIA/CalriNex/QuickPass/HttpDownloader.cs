/*
 * Fetches a remote file and saves it locally under the last segment of its URL, returning an empty
 * string on success or the exception message on failure. downloadFile hands the whole transfer to
 * WebClient.DownloadFile, while Down reads the response into a memory buffer and then writes that
 * buffer to disk.
 */
using System;
using System.IO;
using System.Net;

namespace MIROVIA.CalriNex.QuickPass
{
    public class HttpDownloader
    {
        /// <summary>
        /// 使用.net System.Net.WebClient类，同时支持HTTP和FTP下载，但是无法断点续传。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string downloadFile(string url, string filePath)
        {
            string errorMessage = "";
            try
            {
                // The target is filePath followed directly by the file name taken from the URL, so
                // filePath needs its trailing separator: "C:\dl\" with a URL ending in /x/a.zip
                // gives "C:\dl\a.zip".
                using (WebClient webClient = new WebClient())
                {
                    //第一个参数是远程HTTP服务器地址，第二个参数本地文件名（包含全路径）
                    webClient.DownloadFile(url, filePath + Path.GetFileName(url));
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return errorMessage;
        }

        /// <summary>
        ///下载方法 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string Down(string url, string filePath)
        {
            string errorMessage = "";
            WebClient myWebClient = null;
            Stream myStream = null;
            FileStream fileStream = null;
            try
            {
                myWebClient = new WebClient();
                myStream = myWebClient.OpenRead(url);
                StreamReader sr = new StreamReader(myStream);
                // The buffer starts at 1,000,000 bytes and doubles whenever it fills. The loop stops
                // when Read returns 0, advancing by each partial read: reads of 4096 and then 1000
                // bytes leave startPosition at 5096, and only that many bytes are written.
                byte[] buffer = new byte[1000000];
                int remainingSpace = buffer.Length;
                int startPosition = 0;
                while (remainingSpace > 0)
                {
                    int bytesRead = myStream.Read(buffer, startPosition, remainingSpace);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    startPosition += bytesRead;
                    remainingSpace -= bytesRead;
                    if (remainingSpace == 0)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                        remainingSpace = buffer.Length - startPosition;
                    }
                }
                sr.Dispose();
                myStream.Dispose();

                fileStream = new FileStream(filePath + Path.GetFileName(url), FileMode.Create, FileAccess.Write);
                fileStream.Write(buffer, 0, startPosition);
                fileStream.Flush();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                if (fileStream != null) fileStream.Dispose();
                if (myStream != null) myStream.Dispose();
                if (myWebClient != null) myWebClient.Dispose();
            }
            return errorMessage;
        }
    }
}
