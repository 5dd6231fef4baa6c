using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 用当前场景更新视图（Special为true时只更新特殊部件），并更新视图截图
    /// </summary>
    public class SUpdateViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private SModelView currentSModelView = null;
        private bool special = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 要更新的视图
        /// </summary>
        public SModelView CurrentSModelView
        {
            set { currentSModelView = value; }
            get { return currentSModelView; }
        }

        /// <summary>
        /// 是否特殊视图更新
        /// </summary>
        public bool Special
        {
            set { special = value; }
            get { return special; }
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
            if (sviewControl == null || currentSModelView == null)
            {
                Close();
                return;
            }

            CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
            unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_EditView") + "-" + currentSModelView.GetName());
            unDoRecorder.EditModelView(currentSModelView);
            if (special)
            {
                sviewControl.ModelViewManager.UpDateModelSpecialViewByCurrentScene(currentSModelView);
            }
            else
            {
                sviewControl.ModelViewManager.UpDateModelViewByCurrentScene(currentSModelView);
            }
            sviewControl.ModelViewManager.SaveScreenShot(currentSModelView);
            unDoRecorder.EndRecord(true);

            EditObjectToPane("ViewPage", "", "", currentSModelView, (int)SPaneEditType.UPDATE, true);
            Close();
        }
    }
}
