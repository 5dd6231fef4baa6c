using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 打开或关闭预选
    /// </summary>
    public class SPreSelectCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool isPreSelect = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 执行后是否预选
        /// </summary>
        public bool IsPreSelect
        {
            set { isPreSelect = value; }
            get { return isPreSelect; }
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
                isPreSelect = !sviewControl.IsPreSelect;
                sviewControl.GetParameters().PreSelect = isPreSelect;
            }
            Close();
        }
    }
}
