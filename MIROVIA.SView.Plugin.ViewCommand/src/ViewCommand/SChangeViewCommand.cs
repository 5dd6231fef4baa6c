using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 切换到视图
    /// </summary>
    public class SChangeViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private SModelView currentSModelView = null;
        #endregion

        #region interface parameter
        /// <summary>
        /// 要切换到的视图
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
            if (sviewControl != null && currentSModelView != null)
            {
                sviewControl.ModelViewManager.SetCurrentModelView(currentSModelView, true);
            }
            Close();
        }
    }
}
