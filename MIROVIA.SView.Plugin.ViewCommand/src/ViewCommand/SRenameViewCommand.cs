using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 视图重命名
    /// </summary>
    public class SRenameViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private SModelView currentSModelView = null;
        private string name = null;
        #endregion

        #region interface parameter
        /// <summary>
        /// 要重命名的视图
        /// </summary>
        public SModelView CurrentSModelView
        {
            set { currentSModelView = value; }
            get { return currentSModelView; }
        }

        /// <summary>
        /// 新名称
        /// </summary>
        public string Name
        {
            set { name = value; }
            get { return name; }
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
            if (sviewControl == null || currentSModelView == null || string.IsNullOrEmpty(name)
                || name == currentSModelView.GetName())
            {
                Close();
                return;
            }

            CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
            unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_ReNameView") + "-" + currentSModelView.GetName());
            unDoRecorder.EditModelView(currentSModelView);
            currentSModelView.SetName(name);
            unDoRecorder.EndRecord(true);

            EditObjectToPane("ViewPage", "", "", currentSModelView, (int)SPaneEditType.UPDATE, true);
            Close();
        }
    }
}
