/*
 * Replies of the service, read by JsonHelper.ParseFromJson. Every reply carries "return" ("0" on
 * success) and "msg" (the failure text); the upload reply adds the id the service gave the file.
 */
using System.Runtime.Serialization;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 注册返回Json结构
    /// </summary>
    [DataContract]
    public class RegisterJson
    {
        /// <summary>
        /// 请求返回标识
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        /// <summary>
        /// 失败信息
        /// </summary>
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    /// <summary>
    /// 请求短信验证码返回Json结构
    /// </summary>
    [DataContract]
    public class ReqPhoneCodeJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    /// <summary>
    /// 修改个人基本信息Json结构
    /// </summary>
    [DataContract]
    public class UpdataInfoJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    /// <summary>
    /// 上传文件返回Json结构
    /// </summary>
    [DataContract]
    public class UploadFileJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// 服务器给文件的ID
        /// </summary>
        [DataMember(Name = "id")]
        public string id { get; set; }
    }
    /// <summary>
    /// 个人空间文件信息
    /// </summary>
    public class SpaceFilesJson
    {
        /// <summary>
        /// 文件描述
        /// </summary>
        public string desc { get; set; }
        /// <summary>
        /// 用户文件ID
        /// </summary>
        public string user_file_id { get; set; }
        /// <summary>
        /// 文件URL
        /// </summary>
        public string file { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 文件图片
        /// </summary>
        public string img { get; set; }
        /// <summary>
        /// 文件类型：1：sv3d; 2：svlx; 3：资料
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string size { get; set; }
        /// <summary>
        /// 文件修改时间
        /// </summary>
        public string modify_time { get; set; }
    }
}
