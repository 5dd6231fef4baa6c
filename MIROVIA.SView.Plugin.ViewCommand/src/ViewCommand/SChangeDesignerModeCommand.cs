using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 切换编辑模式（EditMode取SViewDesignerParameters.EditMode的值）
    /// </summary>
    public class SChangeDesignerModeCommand : SAsyncCommand
    {
        #region private parameter
        private int editMode = (int)SViewDesignerParameters.EditMode.Designer;
        #endregion

        #region interface parameter
        /// <summary>
        /// 编辑模式
        /// </summary>
        public int EditMode
        {
            set { editMode = value; }
            get { return editMode; }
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
            SViewDesignerParameters.DesignerMode = (SViewDesignerParameters.EditMode)editMode;
            Close();
        }
    }
}
