using System.Collections;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 隔离反选：显示的零件隐藏，隐藏的零件显示
    /// </summary>
    public class SReverseVisibleCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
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
            SModel topModel = sviewControl?.GetTopModel();
            if (topModel != null)
            {
                ReverseChildren(topModel);
                sviewControl.Refresh();
            }
            Close();
        }

        /// <summary>
        /// 装配保持显示，零件反转显隐
        /// </summary>
        private void ReverseChildren(SModel model)
        {
            ArrayList children = model.GetChildren();
            if (children == null)
            {
                return;
            }
            foreach (SModel child in children)
            {
                if (child == null)
                {
                    continue;
                }
                ArrayList subChildren = child.GetChildren();
                if (subChildren != null && subChildren.Count > 0)
                {
                    child.SetVisible(true);
                    ReverseChildren(child);
                }
                else
                {
                    child.SetVisible(!child.Visible());
                }
            }
        }
    }
}
