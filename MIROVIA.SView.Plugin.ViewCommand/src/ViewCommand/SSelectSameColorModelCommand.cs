using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 打开或关闭“选择同色模型”：打开后拾取一个模型即选中所有同色模型
    /// </summary>
    public class SSelectSameColorModelCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool selectShapeByColor = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否按颜色选择（由菜单项状态设置）
        /// </summary>
        public bool SelectShapeByColor
        {
            set { selectShapeByColor = value; }
            get { return selectShapeByColor; }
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
                sviewControl.IsSelectByColor = selectShapeByColor;
                if (selectShapeByColor)
                {
                    //按颜色与按名称选择互斥
                    sviewControl.IsSelectByName = false;
                }
            }
            Close();
        }
    }
}
