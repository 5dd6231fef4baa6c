using System.Drawing;
using System.Drawing.Imaging;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using Microsoft.Win32;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 以全高清分辨率（1920×1080）保存视图的JPEG图片
    /// </summary>
    public class SFullHDResolutionViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private SModelView currentSModelView = null;
        private const int FullHDWidth = 1920;
        private const int FullHDHeight = 1080;
        #endregion

        #region interface parameter
        /// <summary>
        /// 视图
        /// </summary>
        public SModelView CurrentSModelView
        {
            set { currentSModelView = value; }
            get { return currentSModelView; }
        }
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
            if (sviewControl == null || currentSModelView == null)
            {
                Close();
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "JPEG|*.jpg";
            dialog.FileName = currentSModelView.GetName();
            if (dialog.ShowDialog() == true)
            {
                sviewControl.ModelViewManager.SetCurrentModelView(currentSModelView, false);
                Bitmap bitmap = sviewControl.SnapShot(FullHDWidth, FullHDHeight, 96, 96);
                if (bitmap != null)
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Jpeg);
                    bitmap.Dispose();
                }
            }
            Close();
        }
    }
}
