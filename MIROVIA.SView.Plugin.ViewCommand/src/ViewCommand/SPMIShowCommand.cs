using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 显示或隐藏全部PMI（ShowPMI由工具栏按钮状态设置）
    /// </summary>
    public class SPMIShowCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool showPMI = true;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否显示PMI
        /// </summary>
        public bool ShowPMI
        {
            set { showPMI = value; }
            get { return showPMI; }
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
            if (sviewControl != null)
            {
                sviewControl.SetAllPMISVisible(showPMI);
                sviewControl.Refresh();
            }
            Close();
        }
    }
}
