using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Text.RegularExpressions;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Deletes the step named by a "processManagerID|processID" string set through StepID.
    /// </summary>
    class RemoveStepCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;

        string stepID = "";
        public string StepID
        {
            set { stepID = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            DeleteStep();

            Close();
        }

        private void DeleteStep()
        {
            if (null == _sviewControl || null == _sviewControl.SAManager)
                return;

            // An empty ID, which is also the default, means there is nothing to delete.
            if (stepID == "")
                return;

            CCLIAnimationStepManager stepManager = _sviewControl.SAManager.GetAnimationStepManager();
            if (null == stepManager)
                return;

            // For example, "2|5" gives manager 2 and process 5. int.Parse throws if either part is
            // not numeric.
            string[] rets = Regex.Split(stepID, "[|]", RegexOptions.IgnoreCase);
            if (rets.Length < 2)
                return;

            int processMgrID = int.Parse(rets[0]);
            int processID = int.Parse(rets[1]);
            if (processMgrID < 0 || processID < 0)
                return;

            AnimationManager anMgr = _sviewControl.GetAnimationManager();
            if (null == anMgr)
                return;
            // Playback stops before the lookup and deletion, so it stops even when the IDs match
            // nothing.
            stepManager.StopAnimation();

            CCLIProcessManager stepProcessMgr = stepManager.GetCLIProcessManagerByID(processMgrID);
            if (null == stepProcessMgr)
                return;
            CCLIProcess curProcess = stepProcessMgr.GetProcessByID(processID);
            if (null != curProcess)
            {
                // The pane is told about the process before DeleteProcess runs, while the object
                // is still intact.
                EditObjectToPane("AnimationPage", ControlResource.FindString(""), "", curProcess, 4, true);

                stepProcessMgr.DeleteProcess(curProcess, true);
            }
        }
    }
}
