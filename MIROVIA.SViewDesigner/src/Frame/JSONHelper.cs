/*
 * Converts objects to and from JSON text and downloads JSON over HTTP. GetJson<T> and
 * ParseFromJson<T> use DataContractJsonSerializer with UTF-8 through an in-memory stream. The
 * dictionary method uses Json.NET instead. GetJson(url) returns the raw response text, which
 * ParseFromJson<T> can turn into a typed object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace MIROVIA.SViewDesigner.Frame
{
    /// <summary>
    /// 操作JSON的工具类
    /// </summary>
    public class JSONHelper
    {
        /// <summary>
        /// 将对象序列化为JSON格式
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static string GetJson<T>(T obj)
        {
            // The serializer is built from the runtime type, so a derived object is written with
            // its own contract; a null obj throws here.
            DataContractJsonSerializer json = new DataContractJsonSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                json.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// 解析JSON串生成对象实体
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="szJson">json串</param>
        public static T ParseFromJson<T>(string szJson)
        {
            // T needs a parameterless constructor; this instance only supplies the type and is
            // replaced by the deserialized result.
            T obj = Activator.CreateInstance<T>();
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(szJson)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
                obj = (T)serializer.ReadObject(ms);
            }
            return obj;
        }

        public static string SerializeDictionaryToJsonString<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            // An empty dictionary returns "" rather than "{}"; a null dictionary throws.
            if (dict.Count == 0)
            {
                return "";
            }

            return JsonConvert.SerializeObject(dict);
        }

        /// <summary>
        /// 获取JSON值
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <returns></returns>
        public static string GetJson(string url)
        {
            // Sends the current user's default credentials and decodes the response as UTF-8.
            using (WebClient wc = new WebClient
            {
                Credentials = CredentialCache.DefaultCredentials,
                Encoding = Encoding.UTF8
            })
            {
                return wc.DownloadString(url);
            }
        }
    }
}
