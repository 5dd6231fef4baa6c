/*
 * One entry of the local upload log: the columns DBManager stores in UploadFileLog, plus the
 * thumbnail and QR code images that the grids attach on each refresh and never store.
 */
using System.Drawing;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 上传文件记录
    /// </summary>
    public class PassModel
    {
        /// <summary>
        /// 服务器返回的模型ID
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public int FileSize { get; set; }
        public string ImagePath { get; set; }
        public string CreaterId { get; set; }
        public string CreaterName { get; set; }
        /// <summary>
        /// 二维码内容，即下载地址
        /// </summary>
        public string QRCodeStr { get; set; }
        /// <summary>
        /// 有效期（天），0为不过期
        /// </summary>
        public int ExpirationTime { get; set; }
        public int State { get; set; }
        public int UploadPercent { get; set; }
        public string CreateTime { get; set; }
        /// <summary>
        /// 缩略图，不存库
        /// </summary>
        public Image thumbnailImg { get; set; }
        /// <summary>
        /// 二维码图片，不存库
        /// </summary>
        public Image QRCodeImg { get; set; }
    }
}
