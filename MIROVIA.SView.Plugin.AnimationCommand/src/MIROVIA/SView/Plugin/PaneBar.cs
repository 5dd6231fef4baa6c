/*
 * Keeps the animation plugin's panes in step with animation commands. After the base handler runs,
 * each command event is matched by exact runtime type and then shows or hides named pages, or sets
 * which pages listen. A finished recording command syncs the key-frame page with the view's
 * recording-UI flag. Editing commands show the workshop page while they run. Child or referenced
 * animation commands register the animation and key-frame pages as listeners until they end.
 */
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using MIROVIA.SView.Plugin.AnimationCommand;

namespace MIROVIA.SView.Plugin
{
    public class PaneBar: PluginPaneBar
    {
        #region 事件处理

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Base handling runs first, so its pane updates come before the per-command ones
            // below.
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                // GetType() equality means subclasses of these commands are not matched by any
                // block here.
                if (sCommand.GetType() == typeof(SSetTranscribeCommand))
                {
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        SSetTranscribeCommand sSetTranscribeCommand = sCommand as SSetTranscribeCommand;
                        // The view is checked before AnimationAPI is read; with no view the
                        // key-frame page keeps its current visibility.
                        if (sSetTranscribeCommand.GetManager().GetSView() != null)
                        {
                            SetPaneVisibly("KeyFrameEditPage", sSetTranscribeCommand.GetManager().GetSView().AnimationAPI.GetShowRecUI());
                        }
                    }
                }

                if (sCommand.GetType() == typeof(SSetPlayRangeCommand) ||
                    sCommand.GetType() == typeof(SEditAnimationPropertyCommand) ||
                    sCommand.GetType() == typeof(SRecordTwinkleCommand) ||
                    sCommand.GetType() == typeof(SUnscrewCommand) ||
                    sCommand.GetType() == typeof(SMoveAlongTracksCommand) ||
                    sCommand.GetType() == typeof(UpdateStepCommand) ||
                    sCommand.GetType() == typeof(SCopyAnimationCommand) ||
                    sCommand.GetType() == typeof(SReferenceAnimationCommand) ||
                    sCommand.GetType() == typeof(CreateStepCommand) ||
                    sCommand.GetType() == typeof(SMoveCameraAlongTracksCommand))
                {
                    // Any event other than STARTED, such as COMPLETED, falls into the else branch
                    // and hides the page.
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }

                // SReferenceAnimationCommand also matched the block above; since that block ran
                // first, its ClearListenerList cannot remove the two listeners added here.
                if (sCommand.GetType() == typeof(SImportChildAnimationCommand) ||
                        sCommand.GetType() == typeof(SCreateChildAnimationCommand) ||
                        sCommand.GetType() == typeof(SReferenceAnimationCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        ClearListenerList();

                        AddListener("AnimationPage");
                        AddListener("KeyFrameEditPage");

                    }
                    else
                    {
                        // On end, FireReadEndEvent is raised while the listeners are still
                        // registered, and only then is the list cleared.
                        layoutManager.currentSViewControl.FireReadEndEvent();
                        ClearListenerList();
                    }
                }

            }
        }
        #endregion
    }
}
