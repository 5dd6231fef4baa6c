using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Collections.Generic;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 删除选中的PMI（协同面板右键删除），可撤销
    /// </summary>
    public class SPMIDeleteCommand : SAsyncCommand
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
            List<SShape> selectShapes = sviewControl.Selector.GetShapes();
            for (int i = selectShapes.Count - 1; i >= 0; i--)
            {
                SPMIData pmi = selectShapes[i] as SPMIData;
                if (pmi != null)
                {
                    CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
                    unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeletePMI") + "-" + pmi.GetName());
                    unDoRecorder.DeleteObject(pmi, sviewControl.GetTopModel(), CLIObjectType.PMI, CLIObjectType.Instance);
                    unDoRecorder.EndRecord(true);

                    EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_PMI"), "", pmi, (int)SPaneEditType.REMOVE, true);
                    sviewControl.PMIManager.RemovePMI(pmi);
                }
            }
            sviewControl.Refresh();
            Close();
        }
    }
}
