using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 查找：打开时在工作面板显示查找页，关闭时移除
    /// </summary>
    public class SSearchCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool searchCommandOpened = false;
        private Search search = null;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否打开查找（由工具栏按钮状态设置）
        /// </summary>
        public bool SearchCommandOpened
        {
            set { searchCommandOpened = value; }
            get { return searchCommandOpened; }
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
            if (sviewControl == null || !searchCommandOpened)
            {
                Close();
                return;
            }

            search = new Search();
            search.SetSViewControl(sviewControl);
            AddPageToPane(search, "WorkshopsPage");
        }

        /// <summary>
        /// 关闭查找
        /// </summary>
        public override void Close()
        {
            if (search != null)
            {
                search.Close();
                search = null;
                AddPageToPane(null, "WorkshopsPage");
            }
            base.Close();
        }
    }
}
