using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 设置模型观察方式（WatchType取ObserveType的值）
    /// </summary>
    public class SWatchModelCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private int watchType = (int)ObserveType.Free;
        #endregion

        #region interface parameter
        /// <summary>
        /// 观察方式
        /// </summary>
        public int WatchType
        {
            set { watchType = value; }
            get { return watchType; }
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
                sviewControl.GetParameters().SetDefaultOrbitMode(watchType);
                sviewControl.Refresh();
            }
            Close();
        }
    }
}
