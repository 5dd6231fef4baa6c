using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 打开或关闭“选择同名模型”：打开后拾取一个模型即选中所有同名模型
    /// </summary>
    public class SSelectSameNameModelCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool selectShapeByName = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 是否按名称选择（由菜单项状态设置）
        /// </summary>
        public bool SelectShapeByName
        {
            set { selectShapeByName = value; }
            get { return selectShapeByName; }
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
                sviewControl.IsSelectByName = selectShapeByName;
                if (selectShapeByName)
                {
                    //按颜色与按名称选择互斥
                    sviewControl.IsSelectByColor = false;
                }
            }
            Close();
        }
    }
}
