using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Collections.Generic;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 删除选中的灯光（协同面板右键删除），可撤销
    /// </summary>
    public class SLightDeleteCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            List<SShape> selectShapes = sviewControl.Selector.GetShapes();
            for (int i = selectShapes.Count - 1; i >= 0; i--)
            {
                SLight light = selectShapes[i] as SLight;
                if (light != null)
                {
                    CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
                    unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteLight") + "-" + light.GetName());
                    unDoRecorder.DeleteObject(light, null, CLIObjectType.SceneNode, CLIObjectType.UnKnow);
                    unDoRecorder.EndRecord(true);

                    EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Light"), "", light, (int)SPaneEditType.REMOVE, true);
                    sviewControl.LightManager.RemoveLight(light);
                }
            }
            sviewControl.Refresh();
            Close();
        }
    }
}
