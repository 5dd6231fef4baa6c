/*
 * Starts a screen capture through ScreenCaputre and puts each captured bitmap on the clipboard.
 * OnExecute subscribes the handler, waits 300 ms on the calling thread, starts the capture with a
 * value of 30 and the last size, and then closes. The handler stores each capture's size so that
 * the next StartCaputre call on this instance receives it.
 */
using RisCaptureLib;
using MIROVIA.SView.Base;
using System.Threading;
using System.Windows;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 自定义截图
    /// </summary>
    class CustomScreenshotCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;

        private readonly ScreenCaputre screenCaputre = new ScreenCaputre();

        /// <summary>
        /// Null until the first capture completes.
        /// </summary>
        private Size? lastSize = null;
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
            screenCaputre.ScreenCaputred += OnScreenCaputred;
        }

        /// <summary>
        /// 执行
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            screenCaputre.ScreenCaputred += OnScreenCaputred;
            ScreenShot();
            Close();
        }

        private void ScreenShot()
        {
            Thread.Sleep(300);
            screenCaputre.StartCaputre(30, lastSize);
        }

        private void OnScreenCaputred(object sender, ScreenCaputredEventArgs e)
        {
            lastSize = new Size(e.Bmp.Width, e.Bmp.Height);
            Clipboard.SetImage(e.Bmp);
        }
    }
}
