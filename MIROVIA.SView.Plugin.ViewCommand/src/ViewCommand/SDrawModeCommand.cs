using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 设置三维显示模式（Mode取DrawMode的值）
    /// </summary>
    public class SDrawModeCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private int mode = (int)DrawMode.Solid;
        #endregion

        #region interface parameter
        /// <summary>
        /// 显示模式
        /// </summary>
        public int Mode
        {
            set { mode = value; }
            get { return mode; }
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
                SViewDesignerParameters parameters = sviewControl.GetDesignerParameters();
                if (parameters != null)
                {
                    //设计参数中的渲染模式同时设置视图的显示模式
                    parameters.RenderMode = mode;
                }
                else
                {
                    sviewControl.SetDrawMode(mode);
                }
            }
            Close();
        }
    }
}
