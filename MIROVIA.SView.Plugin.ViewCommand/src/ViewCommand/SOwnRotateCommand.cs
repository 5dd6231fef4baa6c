using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 打开或关闭模型自转
    /// </summary>
    public class SOwnRotateCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool isConRotate = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 执行后是否自转
        /// </summary>
        public bool IsConRotate
        {
            set { isConRotate = value; }
            get { return isConRotate; }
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
            SViewDesignerParameters parameters = sviewControl?.GetDesignerParameters();
            if (parameters != null)
            {
                isConRotate = !parameters.IsConRotate;
                parameters.IsConRotate = isConRotate;
                sviewControl.Refresh();
            }
            Close();
        }
    }
}
