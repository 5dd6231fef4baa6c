using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 漫游：打开时进入第一人称漫游并在工作面板显示漫游设置，关闭时恢复原观察方式和模型方向
    /// </summary>
    public class SRoamCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool walkThroughOpened = false;
        private ToolWalkthrough toolWalkthrough = null;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否打开漫游（由工具栏按钮状态设置）
        /// </summary>
        public bool WalkThroughOpened
        {
            set { walkThroughOpened = value; }
            get { return walkThroughOpened; }
        }
        #endregion

        public ToolWalkthrough GetWalkThroughControl()
        {
            return toolWalkthrough;
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null || !walkThroughOpened)
            {
                Close();
                return;
            }

            if (toolWalkthrough == null)
            {
                toolWalkthrough = new ToolWalkthrough(sviewControl);
            }
            toolWalkthrough.WalkthroughOpen();
            AddPageToPane(toolWalkthrough, "WorkshopsPage");
        }

        /// <summary>
        /// 关闭漫游
        /// </summary>
        public override void Close()
        {
            if (toolWalkthrough != null)
            {
                WalkThroughManager walkThroughManager = sviewControl.GetWalkThroughManager();
                if (walkThroughManager != null)
                {
                    walkThroughManager.CloseBirdeye();
                    walkThroughManager.CloseFixedPointRotate();
                }
                toolWalkthrough.CloseButton();
                sviewControl.SetWalkThrough(WalkThroughCommand.COMMON);
                //恢复打开漫游前的模型方向
                sviewControl.SetDefaultModelDirection(toolWalkthrough.DefaultModelDirection);
                toolWalkthrough = null;
                AddPageToPane(null, "WorkshopsPage");
            }
            base.Close();
        }
    }
}
