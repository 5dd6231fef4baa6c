using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 设为初始视图（打开文件时显示的视图）
    /// </summary>
    public class SSetDefaultViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private SModelView currentSModelView = null;
        #endregion

        #region interface parameter
        /// <summary>
        /// 要设为初始视图的视图
        /// </summary>
        public SModelView CurrentSModelView
        {
            set { currentSModelView = value; }
            get { return currentSModelView; }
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
            unDoRecorder.BeginRecord(ControlResource.FindString("SetInitView") + "-" + currentSModelView.GetName());
            //取消原初始视图并设置新的初始视图，两者都记入撤销
            sviewControl.ModelViewManager.SetInitModelView(currentSModelView);
            unDoRecorder.EndRecord(true);

            EditObjectToPane("ViewPage", "", "", currentSModelView, (int)SPaneEditType.UPDATE, true);
            Close();
        }
    }
}
