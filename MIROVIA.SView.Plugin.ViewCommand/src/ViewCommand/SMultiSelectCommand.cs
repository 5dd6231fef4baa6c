using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 打开或关闭多选（MultiSelect由工具栏按钮状态设置）
    /// </summary>
    public class SMultiSelectCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool multiSelect = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否多选
        /// </summary>
        public bool MultiSelect
        {
            set { multiSelect = value; }
            get { return multiSelect; }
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
                sviewControl.IsMultiSelect = multiSelect;
            }
            Close();
        }
    }
}
