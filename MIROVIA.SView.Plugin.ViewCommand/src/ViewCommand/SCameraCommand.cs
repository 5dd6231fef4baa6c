using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 切换相机类型：透视与平行（正交）之间切换
    /// </summary>
    public class SCameraCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private bool cameraProjectionType = false;
        #endregion

        #region interface parameter
        /// <summary>
        /// 切换后是否为透视相机
        /// </summary>
        public bool CameraProjectionType
        {
            set { cameraProjectionType = value; }
            get { return cameraProjectionType; }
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
                int projectionType = SViewParameters.PerspectiveMode;
                if (sviewControl.GetCameraProjectionType() != ProjectionType.Parallel)
                {
                    projectionType = SViewParameters.OrthoMode;
                }
                sviewControl.SetCameraProjectionType(projectionType);
                cameraProjectionType = projectionType != ProjectionType.Parallel;
            }
            Close();
        }
    }
}
