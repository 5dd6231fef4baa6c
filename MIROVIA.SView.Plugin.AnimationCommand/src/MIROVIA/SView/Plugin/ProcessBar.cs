/*
 * Routes progress messages from animation commands into the process bar. On each command event the
 * command's exact runtime type is checked. For each supported command, Show is registered as that
 * command's edit-progress handler, so the command can push text to the bar. Only the
 * explosion-by-points command limits registration to STARTED and calls Show with an empty string
 * on its other events.
 */
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using MIROVIA.SView.Plugin.AnimationCommand;


namespace MIROVIA.SView.Plugin
{
    class ProcessBar : PluginProcessBar
    {


        #region 事件处理

        /// <summary>
        /// The base handler is not called here; all reactions to command events come from
        /// UpdateProcessBar.
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdateProcessBar(SCommand sCommand, SCommandEvent commandEvent)
        {

            if (sCommand != null)
            {
                // GetType() equality means subclasses of these command types are not matched by
                // any block here.
                if (sCommand.GetType() == typeof(ExplosionByPointsCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        ExplosionByPointsCommand explosionByPointsCommand = sCommand as ExplosionByPointsCommand;
                        if (explosionByPointsCommand != null)
                        {
                            // The delegate wraps Show, so each progress message the command
                            // reports is passed to the bar.
                            explosionByPointsCommand.AddEditProcessHandle(new ExplosionByPointsCommand.EditProcessHandle(Show));
                        }
                    }
                    else
                    {
                        // Every event other than STARTED, for example COMPLETED, passes an empty
                        // string, replacing the last progress text shown.
                        Show("");
                    }
                }

                // For this and the following commands the event kind is not checked, and Show("")
                // is never called from this method.
                if (sCommand.GetType() == typeof(SCopyAnimationCommand))
                {
                    SCopyAnimationCommand sCopyAnimationCommand = sCommand as SCopyAnimationCommand;
                    if (sCopyAnimationCommand != null)
                    {
                        sCopyAnimationCommand.AddEditProcessHandle(new SCopyAnimationCommand.EditProcessHandle(Show));
                    }
                }

                if (sCommand.GetType() == typeof(SReferenceAnimationCommand))
                {
                    SReferenceAnimationCommand sReferenceAnimationCommand = sCommand as SReferenceAnimationCommand;
                    if (sReferenceAnimationCommand != null)
                    {
                        sReferenceAnimationCommand.AddEditProcessHandle(new SReferenceAnimationCommand.EditProcessHandle(Show));
                    }
                }

                if (sCommand.GetType() == typeof(SRecordColorCommand))
                {
                    SRecordColorCommand sRecordColorCommand = sCommand as SRecordColorCommand;
                    if (sRecordColorCommand != null)
                    {
                        sRecordColorCommand.AddEditProcessHandle(new SRecordColorCommand.EditProcessHandle(Show));
                    }
                }

                if (sCommand.GetType() == typeof(SRecordTwinkleCommand))
                {
                    SRecordTwinkleCommand sRecordTwinkleCommand = sCommand as SRecordTwinkleCommand;
                    if (sRecordTwinkleCommand != null)
                    {
                        sRecordTwinkleCommand.AddEditProcessHandle(new SRecordTwinkleCommand.EditProcessHandle(Show));
                    }
                }


                if (sCommand.GetType() == typeof(SRecordVisibleCommand))
                {
                    SRecordVisibleCommand sRecordVisibleCommand = sCommand as SRecordVisibleCommand;
                    if (sRecordVisibleCommand != null)
                    {
                        sRecordVisibleCommand.AddEditProcessHandle(new SRecordVisibleCommand.EditProcessHandle(Show));
                    }
                }

                if (sCommand.GetType() == typeof(SUnscrewCommand))
                {
                    SUnscrewCommand sUnscrewCommand = sCommand as SUnscrewCommand;
                    if (sUnscrewCommand != null)
                    {
                        sUnscrewCommand.AddEditProcessHandle(new SUnscrewCommand.EditProcessHandle(Show));
                    }
                }

                // The blocks are separate ifs, but a command has one exact runtime type, so at
                // most one of them runs per event.
                if (sCommand.GetType() == typeof(SMoveAlongTracksCommand))
                {
                    SMoveAlongTracksCommand sMoveAlongTracksCommand = sCommand as SMoveAlongTracksCommand;
                    if (sMoveAlongTracksCommand != null)
                    {
                        sMoveAlongTracksCommand.AddEditProcessHandle(new SMoveAlongTracksCommand.EditProcessHandle(Show));
                    }
                }
            }
        }
        #endregion
    }
}
