/*
 * Shows one upload-log entry: its name and file, the download link built from its id and that
 * link's QR code. The link can be copied, and the history button opens UploadList; callers that
 * already show the history hide that button with setBtnCheckHistoryVisible(false).
 */
using System;
using System.Windows.Forms;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 上传结果（下载链接与二维码）页面
    /// </summary>
    public partial class UploadWithLink : Form
    {
        public UploadWithLink(PassModel model)
        {
            InitializeComponent();
            string url = Utility.GetModelDownlaodUrl(model.Id);
            this.label_name.Text = model.Name + "  (" + model.FileName + ")";
            this.textBox_link.Text = url;
            this.pictureBox_qrcode.Image = Utility.GenQRCodeImg(url, 200);
        }

        public void setBtnCheckHistoryVisible(bool visible)
        {
            this.btnCheckHistory.Visible = visible;
        }

        /// <summary>
        /// 复制下载链接
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.textBox_link.Text);
        }

        /// <summary>
        /// 查看上传记录
        /// </summary>
        private void btnCheckHistory_Click(object sender, EventArgs e)
        {
            UploadList form = new UploadList();
            form.ShowDialog();
        }
    }
}
