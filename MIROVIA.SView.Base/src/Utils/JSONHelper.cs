using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace MIROVIA.SView.Base.Utils
{
    /// <summary>
    /// 操作JSON的工具类
    /// </summary>
    public static class JSONHelper
    {
        /// <summary>
        /// 将对象（DataContract）序列化为JSON格式
        /// </summary>
        public static string GetJson<T>(T obj)
        {
            DataContractJsonSerializer json = new DataContractJsonSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                json.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
