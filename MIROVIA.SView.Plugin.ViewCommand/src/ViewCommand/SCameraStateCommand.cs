/*
 * Shows a camera-state panel in the WorkshopsPage pane and stays open until the panel raises its
 * CameraHandle event, which closes the command. The panel is built once per command instance and
 * reused on later executions, so its event is subscribed only once.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using M3DCLI;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;
using ViewCommandUI = ViewCommand.UI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 更新相机状态
    /// </summary>
    public class SCameraStateCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        
        /// <summary>
        /// 相机状态面板
        /// </summary>
        private ViewCommandUI.CameraStateControl cameraStateControl;
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            if (cameraStateControl == null)
            {
                cameraStateControl = new ViewCommandUI.CameraStateControl(sviewControl);
                cameraStateControl.CameraHandle += ResultHandle;
            }
            // The page is added to the pane on every execution, including when an existing panel
            // is reused.
            AddPageToPane(cameraStateControl, "WorkshopsPage");
        }

        /// <summary>
        /// 处理相机状态
        /// </summary>
        private void ResultHandle()
        {
            // Closing is the only response to the panel's event, and nothing is read from the
            // panel here.
            Close();
        }
    }
}
