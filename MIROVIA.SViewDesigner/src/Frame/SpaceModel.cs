using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;

namespace MIROVIA.SViewDesigner.Frame
{
    public static class LoginUserGlobal
    {
        private static string mOnlineId = "";

        public static string OnlineId
        {
            get
            {
                return mOnlineId;
            }
            set
            {
                mOnlineId = value;
            }
        }
        private static string nickName = "";
        public static string NickName
        {
            get
            {
                return nickName;
            }
            set
            {
                nickName = value;
            }
        }
        private static string userId = "";
        public static string UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }
        /// <summary>
        /// 是否可编辑
        /// </summary>
        private static bool m_bEdit = true;
        public static bool bEdit
        {
            get
            {
                return m_bEdit;
            }
            set
            {
                m_bEdit = value;
            }
        }
    }
    /// <summary>
    /// 获取个人基本信息Json结构
    /// </summary>
    [DataContract]
    public class GetInfoJson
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
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "user_id")]
        public string user_id { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        [DataMember(Name = "name")]
        public string name { get; set; }
        /// <summary>
        /// 用户昵称
        /// </summary>
        [DataMember(Name = "nick_name")]
        public string nick_name { get; set; }
        /// <summary>
        /// 用户头像
        /// </summary>
        [DataMember(Name = "image")]
        public string image { get; set; }
        /// <summary>
        /// 用户邮箱
        /// </summary>
        [DataMember(Name = "email")]
        public string email { get; set; }
        /// <summary>
        /// 用户手机
        /// </summary>
        [DataMember(Name = "phone")]
        public string phone { get; set; }
    }
    /// <summary>
    /// 修改个人基本信息Json结构
    /// </summary>
    [DataContract]
    public class UpdataInfoJson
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
    /// 个人空间用户模型json结构
    /// </summary>
    [DataContract]
    public class UserSpaceJson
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
        /// <summary>
        /// 模型信息
        /// </summary>
        [DataMember(Name = "files")]
        public List<SpaceFilesJson> files;

        [DataMember(Name = "folders")]
        public List<SpaceFoldersJson> folders;
    }
    /// <summary>
    /// 文件信息
    /// </summary>
    public class SpaceFilesJson
    {
        public string id { get; set; }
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
        /// <summary>
        /// 文件绝对路径
        /// </summary>
        public string saveFilePath { get; set; }
        /// <summary>
        /// 文件封面
        /// </summary>
        public BitmapImage curImg { get; set; }
    }
    /// <summary>
    /// 模型下载信息
    /// </summary>
    public class DownLoadDataModel
    {
        /// <summary>
        /// 模型用户文件ID
        /// </summary>
        public string user_file_id { get; set; }
        /// <summary>
        /// 模型文件URL
        /// </summary>
        public string file { get; set; }
        /// <summary>
        /// 模型文件名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 模型图片
        /// </summary>
        public string img { get; set; }
        /// <summary>
        /// 模型文件类型：1：sv3d; 2：svlx; 3：资料
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 模型文件名称
        /// </summary>
        public string ModelName { get; set; }
        /// <summary>
        /// 模型文件类型：1：sv3d; 2：svlx; 3：资料
        /// </summary>
        public string ModelType { get; set; }
        /// <summary>
        /// 分享模型的ShareID
        /// </summary>
        public string shareId { get; set; }
        /// <summary>
        /// 模型文件大小
        /// </summary>
        public string size { get; set; }
        /// <summary>
        /// 模型文件本地保存绝对路径
        /// </summary>
        public string saveFilePath { get; set; }
        /// <summary>
        /// 模型下载类型 1：Sview 打开; 2：保存本地;
        /// </summary>
        public string downLoadType { get; set; }
    }
    /// <summary>
    /// 文件夹信息
    /// </summary>
    public class SpaceFoldersJson
    {
        /// <summary>
        /// 文件夹ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 父节点，根目录传root
        /// </summary>
        public string parent { get; set; }
        /// <summary>
        /// 文件夹名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string modify_time { get; set; }
        /// <summary>
        /// 文件夹图片
        /// </summary>
        public string img { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string size { get; set; }
        /// <summary>
        /// 文件封面
        /// </summary>
        public BitmapImage curImg { get; set; }
    }
    /// <summary>
    /// 下载模型Json格式
    /// </summary>
    [DataContract]
    public class DownLoadModelJson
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
        /// <summary>
        /// 用户文件ID
        /// </summary>
        [DataMember]
        public string id { get; set; }
        /// <summary>
        /// 文件类型：1：sv3d; 2：svlx; 3：资料
        /// </summary>
        [DataMember]
        public string type { get; set; }
        /// <summary>
        /// 文件图片
        /// </summary>
        [DataMember]
        public string img { get; set; }
        /// <summary>
        /// 文件URL
        /// </summary>
        [DataMember]
        public string file { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        [DataMember]
        public string name { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        [DataMember]
        public string size { get; set; }
        [DataMember]
        public string desc { get; set; }
    }
    [DataContract]
    public class SpaceUploadExist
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
        /// <summary>
        /// 上传文件在个人空间模型ID
        /// </summary>
        [DataMember(Name = "user_file_id")]
        public string UserFileId { get; set; }
        /// <summary>
        /// 模型ID
        /// </summary>
        [DataMember(Name = "model_id")]
        public string ModelId { get; set; }
    }
    /// <summary>
    /// 发现模块模型结构
    /// </summary>
    [DataContract]
    public class CloudModelSv3D
    {
        /// <summary>
        /// 模型创建时间
        /// </summary>
        [DataMember(Name = "createtime")]
        public string CreateTime { get; set; }
        /// <summary>
        /// 模型id
        /// </summary>
        [DataMember(Name = "id")]
        public string ID { get; set; }
        /// <summary>
        /// 模型展示图路径
        /// </summary>
        [DataMember(Name = "imagefilepathX")]
        public string ImgUrl { get; set; }
        /// <summary>
        /// 模型名
        /// </summary>
        [DataMember(Name = "name")]
        public string ModelName { get; set; }
        /// <summary>
        /// 模型大小
        /// </summary>
        [DataMember(Name = "svlSize")]
        public string SizeStr { get; set; }
        /// <summary>
        /// 模型文件路径
        /// </summary>
        [DataMember(Name = "svlfilepathX")]
        public string FileUrl { get; set; }
        /// <summary>
        /// 模型封面
        /// </summary>
        public BitmapImage curImg { get; set; }
        /// <summary>
        /// 模型本地保存路径
        /// </summary>
        public string LocalFilePath { get; set; }
        public string Tips
        {
            get
            {
                return string.Format("文件大小：{0}\r\n创建时间：{1}", SizeStr, CreateTime);
            }
        }
        public string SafeImgUrl
        {
            get
            {
                string imgUrl = ImgUrl;
                if (string.IsNullOrWhiteSpace(imgUrl))
                {
                    imgUrl = @"pack://application:,,,/SViewDesigner;Component/Image/sview_icon.png";
                }
                return imgUrl;
            }
        }
        public override string ToString()
        {
            return this.FileUrl;
        }
    }
    public class ShareComments
    {
        public string comment_id { get; set; }
        public string user_id { get; set; }
        public string user_img { get; set; }
        public string user_nickname { get; set; }
        public string content { get; set; }
        public string comment_time { get; set; }
    }
    public class ShareLikeNames
    {
        public string id { get; set; }
        public string like_user_name { get; set; }
        public string userId { get; set; }
    }
    [DataContract]
    public class UserSharesModel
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
        /// <summary>
        /// 模型信息
        /// </summary>
        [DataMember(Name = "shareResources")]
        public List<ShareResources> shareResources;
    }
    /// <summary>
    /// 上传会议信息Json结构
    /// </summary>
    [DataContract]
    public class UploadConferenceInfoJson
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
    /// 会议模型信息
    /// </summary>
    [DataContract]
    public class GetConferenceInfoJson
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

        /// <summary>
        /// 模型信息
        /// </summary>
        [DataMember(Name = "meeting")]
        public ConferenceInfoJson Meeting { get; set; }
    }
    [DataContract]
    public class ConferenceInfoJson
    {
        /// <summary>
        /// 会议状态 1：关闭流程 2：打开流程
        /// </summary>
        [DataMember(Name = "meeting_state")]
        public string MeetingState { get; set; }
        /// <summary>
        /// 模型id
        /// </summary>
        [DataMember(Name = "model_id")]
        public string ModelId { get; set; }
        /// <summary>
        /// 模型名
        /// </summary>
        [DataMember(Name = "model_name")]
        public string ModelName { get; set; }
        /// <summary>
        /// 模型md5值
        /// </summary>
        [DataMember(Name = "model_md5")]
        public string ModelMd5 { get; set; }
        /// <summary>
        /// 模型路径
        /// </summary>
        [DataMember(Name = "model_path")]
        public string ModelPath { get; set; }
    }

    public class RenderConfig
    {
        /// <summary>
        /// 开启整体旋转
        /// </summary>
        public string IsConRotate { get; set; }
        /// <summary>
        /// 是否开启简化显示
        /// </summary>
        public string IsSimplityMode { get; set; }
        /// <summary>
        /// 显示模式：auto、vbo、device index buffer
        /// </summary>
        public string DrawDataBufferType { get; set; }
        /// <summary>
        /// 相邻平面 是否合并 合并能提高效率 但是影响精度
        /// </summary>
        public string IsMergeFace { get; set; }
        /// <summary>
        /// 是显示边 但是会增影响效率
        /// </summary>
        public string IsReadEdgeFlag { get; set; }
        /// <summary>
        /// 重新计算法线 会影响效率 
        /// </summary>
        public string IsRecalculateNormal { get; set; }
        /// <summary>
        /// 优先保证效率 避免影响效果（来自sdk）
        /// </summary>
        public string IsHighPerformanceView { get; set; }
        /// <summary>
        /// 使用LOD机制
        /// </summary>
        public string IsUseLOD { get; set; }
        /// <summary>
        /// 格式化模式 name name+id id
        /// </summary>
        public string RemoveMode { get; set; }
        /// <summary>
        /// 长度大于多少被格式化 
        /// </summary>
        public string RemoveSize { get; set; }
        /// <summary>
        /// 模型二维尺寸标注单位 0米 1厘米 2毫米
        /// </summary>
        public string MeasureUnit { get; set; }
        /// <summary>
        /// 预选中
        /// </summary>
        public string PreSelect { get; set; }
        /// <summary>
        /// 是显示PMI 需要开启文字显示
        /// </summary>
        public string IsShowPMI { get; set; }
        /// <summary>
        /// 消除锯齿 多重采样个数     2 4 8
        /// </summary>
        public string MsaaNum { get; set; }

        public string GLES { get; set; }

        public string BackgroundImagePath { get; set; }
    }
    [DataContract]
    public class LayoutJson
    {
        [DataMember(Name = "MainMenu")]
        public string MainMenu { get; set; }
        [DataMember(Name = "AssemblyTree")]
        public string AssemblyTree { get; set; }
        [DataMember(Name = "ModelView")]
        public string ModelView { get; set; }
        [DataMember(Name = "ToolBar")]
        public string Toolbar { get; set; }
        [DataMember(Name = "TreeNodeVisible")]
        public string TreeNodeVisible { get; set; }
        [DataMember(Name = "AutoLeftToolbarWith")]
        public string AutoLeftToolbarWith { get; set; }
        [DataMember(Name = "LeftToolbarWith")]
        public string LeftToolbarWith { get; set; }
        [DataMember(Name = "LeftToolVrButton")]
        public string LeftToolVrButton { get; set; }
        [DataMember(Name = "LeftToolMettingButton")]
        public string LeftToolMettingButton { get; set; }
        [DataMember(Name = "RightShowAllMenu")]
        public string RightShowAllMenu { get; set; }
        [DataMember(Name = "ShowReadProgressBar")]
        public string ShowReadProgressBar { get; set; }
    }

    [DataContract]
    public class SViewConfig
    {
        [DataMember(Name = "Render")]
        public List<RenderConfig> render;
        [DataMember(Name = "Common")]
        public List<CommonConfig> common;
        [DataMember(Name = "Layout")]
        public List<LayoutJson> layout;
    }
    public class CommonConfig
    {
        [DataMember(Name ="IsConRotate")]
        public string IsConRotate { get; set; }
        [DataMember(Name = "ShowMode")]
        public string ShowMode { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "nick_name")]
        public string nick_name { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "image")]
        public string image { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        [DataMember(Name = "email")]
        public string email { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        [DataMember(Name = "phone")]
        public string phone { get; set; }
        /// <summary>
        /// 保存的路径
        /// </summary>
        [DataMember(Name = "saveModelPath")]
        public string saveModelPath { get; set; }
        /// <summary>
        /// 离线保存
        /// </summary>
        [DataMember(Name = "keepLocalFile")]
        public string keepLocalFile { get; set; }
        /// <summary>
        /// 默认预选
        /// </summary>
        [DataMember(Name = "PreSelected")]
        public string PreSelected { get; set; }
        [DataMember(Name = "AsynLoadMesh")]
        public string AsynLoadMesh { get; set; }
    }

    [DataContract]
    public class UploadReference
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
        [DataMember(Name = "is_exist")]
        public string is_exist { get; set; }
        [DataMember(Name = "user_file_id")]
        public string user_file_id { get; set; }
        [DataMember(Name = "model_id")]
        public string model_id { get; set; }
    }
}
