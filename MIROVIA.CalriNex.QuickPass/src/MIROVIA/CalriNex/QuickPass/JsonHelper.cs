/*
 * Reads the service's JSON replies into the reply classes, whose [DataMember] names map the
 * reply's keys ("return", "msg", ...).
 */
using Newtonsoft.Json;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 操作JSON的工具类
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// 解析JSON串生成对象实体
        /// </summary>
        public static T ParseFromJson<T>(string szJson)
        {
            return JsonConvert.DeserializeObject<T>(szJson);
        }
    }
}
