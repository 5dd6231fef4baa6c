/*
 * Two commands act on animation steps named by a string of the form "processManagerID|processID".
 * API_CreateStepCommand reads a name and three recording flags that the caller sets beforehand. It
 * appends a step to the active process manager, saves, records an undo entry and publishes the new
 * step's ID through NewStepStepID. API_SetCurStepCommand parses such an ID and either replays the
 * step that is already current or switches to it, reporting the outcome in Result. Both commands
 * do all their work synchronously in OnExecute and then close.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using AnimationDesignerCLI;
using UnDoCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Text.RegularExpressions;


namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// The setters are write-only and are read only inside OnExecute, so the caller must set them
    /// before the command runs.
    /// </summary>
    class API_CreateStepCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;

        string animationName = "";
        public string AnimationName
        {
            set { animationName = value; }
        }

        bool bRecCamState = false;
        public bool RecCamState
        {
            set { bRecCamState = value; }
        }

        bool bRecInsState = false;
        public bool RecInsState
        {
            set { bRecInsState = value; }
        }

        bool bRecOnlySelInsState = false;
        public bool RecOnlySelInsState
        {
            set { bRecOnlySelInsState = value; }
        }

        /// <summary>
        /// Stays "" when there is no view or AddStep returns null, so callers can test for an empty
        /// string to detect failure.
        /// </summary>
        string strNewStepStepID = "";
        public string NewStepStepID
        {
            get { return strNewStepStepID; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            CreateStep();
            Close();
        }

        private void CreateStep()
        {
            if (null == _sviewControl)
                return;

            AnimationManager animationMgr = _sviewControl.GetAnimationManager();
            CCLIProcess stepProcess = null;
            CCLIProcessManager stepProcessManager = animationMgr.GetCurrentActiveProcess();
            stepProcess = stepProcessManager.AddStep(-1, animationName, true);
            if (stepProcess == null)
                return;

            // For example, manager 2 and process 5 give "2|5", the same format that the
            // step-selection and removal commands split on '|'.
            strNewStepStepID = stepProcessManager.GetID() + "|" + stepProcess.GetID();
            // The same three flags go to both the animation manager's target list and the process
            // itself, so the two stay in agreement.
            animationMgr.UpdateStepTargetList(stepProcess, bRecCamState, bRecInsState, bRecOnlySelInsState);
            stepProcess.SetRecordState(bRecCamState, bRecInsState, bRecOnlySelInsState);
            _sviewControl.AnimationAPI.AutoSaveSAFile();
            _sviewControl.AnimationAPI.FireRecordEvent();

            //UnDo
            CLIUnDoRecorder recoder = _sviewControl?.GetUnDoRecorder();
            // The undo entry is named from the localized "new step" label plus the step name, and
            // it is recorded only after the step exists and the file has been saved.
            recoder.BeginRecord(ControlResource.FindString("AnimationPaneMenu_NewStep") + "-" + stepProcess.GetName());
            recoder.CreateSAProcess(stepProcess, stepProcessManager);
            recoder.EndRecord(true);

            // Passes the newly created process to the "AnimationPage" pane.
            EditObjectToPane("AnimationPage", ControlResource.FindString(""), "", stepProcess, 3);
        }

        public API_CreateStepCommand()
        {
        }
    }

    class API_SetCurStepCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;

        private string strStepID = "";
        public string StepID
        {
            get { return strStepID; }
            set { strStepID = value; }
        }

        /// <summary>
        /// Stays false unless every lookup and parse in SetCurStep succeeds.
        /// </summary>
        bool bResult = false;
        public bool Result
        {
            get { return bResult; }
            set { bResult = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            bResult = SetCurStep();
            Close();
        }

        private bool SetCurStep()
        {
            if (null == _sviewControl || null == _sviewControl.SAManager)
                return false;

            CCLIAnimationStepManager stepManager = _sviewControl.SAManager.GetAnimationStepManager();
            if (null == stepManager)
                return false;

            // Splits on a literal '|'. For example, "2|5" becomes ["2","5"], and any parts after
            // the second are ignored. int.Parse below throws if either part is not numeric.
            string[] rets = Regex.Split(strStepID, "[|]", RegexOptions.IgnoreCase);
            if (rets.Length < 2)
                return false;

            int processMgrID = int.Parse(rets[0]);
            int processID = int.Parse(rets[1]);
            // Negative IDs are rejected before any state is changed.
            if (processMgrID < 0 || processID < 0)
                return false;

            // The play mode is switched before the target is located, so it changes even if a
            // later check returns false.
            stepManager.SetPlayMode(CLIAnimationPlayMode.PLAY_MODE_FROM_CURPROCESS);
            CCLIProcessManager stepProcessMgr = stepManager.GetCurrentCLIProcessManager();
            if (null == stepProcessMgr)
                return false;

            CCLIProcess curProcess = stepProcessMgr.GetCurrentProcess();
            // When the requested step is already current, it is replayed from its start instead of
            // being reselected.
            if (null != curProcess && stepProcessMgr.GetID() == processMgrID && curProcess.GetID() == processID)
            {
                PlayCurStep(false);
            }
            else
            {
                // Within the same manager, only the process is selected. Otherwise the manager is
                // switched first, and the process is then looked up in the manager that became
                // current.
                if (stepProcessMgr.GetID() == processMgrID)
                {
                    stepProcessMgr.SetCurProcessByID(processID, true, true, true);
                }
                else
                {
                    stepManager.SetCurProcessManagerByID(processMgrID, false, false, false);
                    stepProcessMgr = stepManager.GetCurrentCLIProcessManager();
                    stepProcessMgr?.SetCurProcessByID(processID);
                }

                // The pane is told about the original ID string only on a switch, not on a replay.
                EditObjectToPane("AnimationPage", ControlResource.FindString(""), "", strStepID, 5, true);
            }

            // The results of the select calls are not checked, so true means the request was
            // issued once the IDs parsed and a current manager existed.
            return true;
        }

        /// <summary>
        /// Rewind followed by Continue restarts the current step's behavior action from its
        /// beginning.
        /// </summary>
        private void PlayCurStep(bool bReverse)
        {
            if (null == _sviewControl || null == _sviewControl.SAManager)
                return;

            CCLIAnimationStepManager stepManager = _sviewControl.SAManager.GetAnimationStepManager();
            if (null == stepManager)
                return;

            CCLIProcess curProcess = stepManager.GetCurrentCLIProcess();
            if (null != curProcess)
            {
                CLISBehaviorAction behAction = curProcess.GetBehaviorAction();
                if (null != behAction)
                {
                    behAction.Rewind();
                    behAction.Continue();
                }
            }
        }
    }
}
