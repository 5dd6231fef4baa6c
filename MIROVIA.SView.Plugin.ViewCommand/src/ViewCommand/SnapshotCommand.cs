using System.Drawing;
using System.Drawing.Imaging;
using MIROVIA.SView.Base;
using Microsoft.Win32;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 截图：把当前视图保存为图片文件
    /// </summary>
    public class SnapshotCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null)
            {
                Close();
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "PNG|*.png|JPEG|*.jpg|BMP|*.bmp";
            if (dialog.ShowDialog() == true)
            {
                Bitmap bitmap = sviewControl.SnapShot();
                if (bitmap != null)
                {
                    ImageFormat format = ImageFormat.Png;
                    if (dialog.FilterIndex == 2)
                    {
                        format = ImageFormat.Jpeg;
                    }
                    else if (dialog.FilterIndex == 3)
                    {
                        format = ImageFormat.Bmp;
                    }
                    bitmap.Save(dialog.FileName, format);
                    bitmap.Dispose();
                }
            }
            Close();
        }
    }
}
