/*
 * Lets the user change which states an animation step records. OnExecute shows a page in the
 * workshops pane and subscribes to its result event. OnResultHandle reads the page's checkboxes,
 * then, inside one undo record, updates the current step's target list and record flags,
 * auto-saves and closes the command.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using AnimationDesignerCLI;
using UnDoCLI;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    internal class UpdateStepCommand : SAsyncCommand
    {
        UpdateStepControl _updateStepControl;
        SViewControl _sviewControl;

        /// <summary>
        /// Left empty; the work is driven by OnExecute and the page's result event.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
                return;
            _updateStepControl = new UpdateStepControl(_sviewControl);
            _updateStepControl.resultEvent += new PassResultHandler(OnResultHandle);
            AddPageToPane(_updateStepControl, "WorkshopsPage");
        }

        private void OnResultHandle(object sender, int result)
        {
            // Passing null clears the pane, so the page is removed whether the user confirmed or
            // cancelled.
            AddPageToPane(null, "WorkshopsPage");

            if (result == (int)ReturnCode.Cancel)
            {
                Close();
                return;
            }

            bool bRecCamState = _updateStepControl.cbRecordCamera.IsChecked.Value;
            bool bRecInsState = _updateStepControl.cbRecordInstance.IsChecked.Value;
            // Only-selected ends up true just when instances are recorded, that option is enabled
            // and it is checked; with instances unchecked it is false whatever the third box
            // shows.
            bool bRecOnlySelInsState = true;
            if (bRecInsState && _updateStepControl.cbOnlyRecordSelectedInstance.IsEnabled)
            {
                bRecOnlySelInsState = _updateStepControl.cbOnlyRecordSelectedInstance.IsChecked.Value;
            }
            else
            {
                bRecOnlySelInsState = false;
            }

            CCLIProcess pProcess = _sviewControl.AnimationAPI.GetSAManager().GetAnimationStepManager().GetCurrentCLIProcess();

            if (pProcess == null)
                return ;

            AnimationManager pAnimationManager = _sviewControl?.GetAnimationManager();

            // Any running playback is stopped before the step is edited.
            if (pAnimationManager.IsPlaying())
            {
                pAnimationManager.StopAnimation();
            }

            CLIUnDoRecorder unDoRecorder = _sviewControl?.GetUnDoRecorder();

            unDoRecorder.BeginRecord(ControlResource.FindString("AnimationPaneMenu_UpdateStep") + "-" + pProcess.GetName());

            // The process is registered with the open undo record before its targets and flags
            // change, and EndRecord closes that record after both updates.
            unDoRecorder.EditSAProcess(pProcess);

            pAnimationManager.UpdateStepTargetList(pProcess, bRecCamState, bRecInsState, bRecOnlySelInsState);

            pProcess.SetRecordState(bRecCamState, bRecInsState, bRecOnlySelInsState);

            unDoRecorder.EndRecord(true);

            _sviewControl.AnimationAPI.AutoSaveSAFile();

            Close();
        }

        public override void Close()
        {
            base.Close();
        }
    }

    internal enum direction
    {
        DIR_X = 0,
        DIR_Y,
        DIR_Z,
        DIR_REF
    };

    internal enum direction_ref
    {
        DIR_REF_WORLD = 0,
        DIR_REF_INS
    };
}
