/*
 * Builds and sends a multipart/form-data POST. Callers register text fields with SetFieldValue and
 * files with SetFile, then call Upload with the target URL. Upload writes every text field part
 * first, then streams each file part from disk in 4 KB chunks, closes the body with the end
 * boundary and reads the whole response as text. The registered entries stay in the dictionaries,
 * so a later Upload on the same instance sends them again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;

namespace MIROVIA.CalriNex.QuickPass
{
    public class HttpUploader
    {
        //表单域集合<参数名,参数值>
        private Dictionary<string, string> formFieldDic = new Dictionary<string, string>();

        //表单文件域集合<参数名,上传文件的本地相对路径>
        private Dictionary<string, string> formFileDic = new Dictionary<string, string>();

        /// <summary>
        /// Used for boundary lines, part headers and text field values; file contents are copied as
        /// raw bytes and are not encoded.
        /// </summary>
        private Encoding encoding = Encoding.UTF8; //返回UTF8 Unicode 格式的编码

        //构造方法
        public HttpUploader()
        {

        }

        //文件上传方法
        public bool Upload(string requestUrl, out string responseText)
        {
            // responseText is set on every path: empty when the URL is missing, the response body
            // on success, and the WebException message on failure.
            responseText = "";
            string postContent = "";
            //生成Http边框字符串
            string boundaryStr = "---------------------------" + DateTime.Now.Ticks.ToString("x");

            //是否存在请求地址
            if (string.IsNullOrEmpty(requestUrl))
            {
                return false;
            }

            WebResponse response = null;
            Stream requestStream = null;
            FileStream fileStream = null;
            try
            {
                //根据请求地址创建HttpWebRequest对象
                HttpWebRequest postRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                // The boundary is built from the current tick count in hex, so each call gets a
                // new one, and it must match the boundary written between the parts below.
                postRequest.ContentType = "multipart/form-data; boundary=" + boundaryStr;
                postRequest.Method = "POST";
                postRequest.KeepAlive = true;
                //获取http请求中的数据流
                requestStream = postRequest.GetRequestStream();

                //单部,参数表单域集合上传
                foreach (KeyValuePair<string, string> field in formFieldDic)
                {
                    string fieldName = field.Key;  //请求参数
                    string fieldValue = field.Value;   //请求参数值

                    //生成待输入流的表单文本域
                    string formField = string.Format(
                    "\r\n--" + boundaryStr + "\r\n" +
                    "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}",
                    fieldName, fieldValue
                    );

                    //标题的字节数据
                    byte[] formFieldBytes = encoding.GetBytes(formField);
                    //写到数据流
                    requestStream.Write(formFieldBytes, 0, formFieldBytes.Length);

                    postContent += formField;   //保存在日志中
                }

                //多部，文件域集合上传
                foreach (KeyValuePair<string, string> fileEntry in formFileDic)
                {
                    string fileFormName = fileEntry.Key;   //请求参数
                    string filePath = fileEntry.Value;    //请求参数值
                    // Only the file name, without its folder, goes into the filename attribute.
                    // Each file header starts with CRLF so that its boundary begins on a new line
                    // after the previous part's bytes.
                    string filename = new FileInfo(filePath).Name;

                    //文件标题
                    string fileField = string.Format(
                        "\r\n--" + boundaryStr + "\r\n" +
                        "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n" +
                        "Content-Type: {2}\r\n\r\n",
                        fileFormName,
                        filename,
                        "application/octet-stream"
                        );
                    //标题的字节数据

                    byte[] fileFieldBytes = encoding.GetBytes(fileField);
                    //写到数据流
                    requestStream.Write(fileFieldBytes, 0, fileFieldBytes.Length);
                    //将内容日志
                    postContent += fileField;
                    //打开上传文件的读取文件
                    fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    byte[] buffer = new byte[1024 * 4]; //4k缓冲区
                    int bytesRead = 0;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        //写到数据流
                        requestStream.Write(buffer, 0, bytesRead);
                    }
                    fileStream.Close();
                    postContent += filePath;   //保存到内容日志
                }

                //结束标签的字节数据
                string endBoundary = "\r\n--" + boundaryStr + "--\r\n";
                // The closing boundary ends with "--", which marks the end of the multipart body.
                byte[] endBoundaryBytes = encoding.GetBytes(endBoundary);
                requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                //将内容日志
                postContent += endBoundary;

                //关闭请求数据流
                requestStream.Close();

                //获取响应信息
                response = postRequest.GetResponse();
                //创建读数据流
                StreamReader reader = new StreamReader(response.GetResponseStream());
                //取得响应数据流
                responseText = reader.ReadToEnd();

                // The finally block still runs after this return and closes the response.
                return true;
            }
            catch (WebException e)
            {
                // Only WebException is handled here, which covers connection failures and error
                // status codes from GetResponse. A file that cannot be opened or read throws a
                // different exception, which passes to the caller after finally closes any
                // response.
                responseText = e.Message;
                
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (requestStream != null)
                {
                    requestStream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }
            return false;
        }

        //表单域添加表单文本
        public void SetFieldValue(string fieldName, string fieldValue)
        {
            // Dictionary.Add throws ArgumentException if fieldName was already added, so each
            // field name can be registered only once per instance.
            formFieldDic.Add(fieldName, fieldValue);
        }

        //添加文件域
        public void SetFile(string fieldName, string filePath)
        {
            // As with fields, adding the same fieldName twice throws; the path is opened only when
            // Upload runs.
            formFileDic.Add(fieldName, filePath);
        }
    }
}
