/*
 * Drives the progress bar for surface, parts and assembly merge, separate, reduction and envelope
 * commands. On STARTED, UpdateProcessBar stores the command in _command, sets a resource string as
 * the description and shows the bar. On COMPLETED it sets a closing message and hides the bar.
 * GetNeedData then reads the showing flag, percentage and title from the stored command when it is
 * a BaseCommand. Unlike PaneBar, the base event handler is not called here.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Plugin.GeometryCommand;
using MIROVIA.SView.PluginBase;
using M3DCLI;

namespace MIROVIA.SView.Plugin
{
    class ProcessBar : PluginProcessBar
    {
        /// <summary>
        /// Holds the most recently started command; nothing shown here resets it, so GetNeedData
        /// keeps reading it after COMPLETED.
        /// </summary>
        private SCommand _command = null;

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdateProcessBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand == null) return;


            // Branches compare exact runtime types, so a subclass of any listed command is
            // ignored.
            if (sCommand.GetType() == typeof(SurfaceMergeCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    _command = sCommand;
                    Description = ControlResource.FindString("ReadyToMerge");
                    Show();
                }
                else if (commandEvent == SCommandEvent.COMPLETED)
                {
                    SurfaceMergeCommand mergeCommand = sCommand as SurfaceMergeCommand;
                    // The closing text depends on bMerge: when true it reports the merge ended,
                    // otherwise it falls back to "SelectParts", which also covers a failed cast.
                    if (mergeCommand != null && mergeCommand.bMerge)
                    {
                        Description = ControlResource.FindString("EndMerger");
                    }
                    else
                    {
                        Description = ControlResource.FindString("SelectParts");
                    }
                    // Description is set before Hide, so the completion text is what the bar holds
                    // afterwards.
                    Hide();
                }
                
            }
            else if (sCommand.GetType() == typeof (PartsMergeCommand) || sCommand.GetType() == typeof (AssemblyMergeCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    _command = sCommand;
                    Description = ControlResource.FindString("ReadyToMergeParts");
            
                    Show();
                }
                else if (commandEvent == SCommandEvent.COMPLETED)
                {
                    // Parts and assembly merges always report completion, with no success flag
                    // checked.
                    Description = ControlResource.FindString("EndMergedParts");
          
                    Hide();
                }

            }
            else if (sCommand.GetType() == typeof (SeparateCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    _command = sCommand;
                    Description = ControlResource.FindString("DecompositionModel");
            
                    Show();
                }
                else if (commandEvent == SCommandEvent.COMPLETED)
                {
                    SeparateCommand separateCommand = sCommand as SeparateCommand;
                    // As with the surface merge, bSeparate selects between the completion text and
                    // "SelectParts".
                    if (separateCommand != null && separateCommand.bSeparate)
                    {
                        Description = ControlResource.FindString("EndDecomposition");
                    }
                    else
                    {
                        Description = ControlResource.FindString("SelectParts");
                    }
          
                    Hide();
                }
            }
            else if (sCommand.GetType() == typeof(ReductionCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    ReductionCommand reductionCommand = sCommand as ReductionCommand;
                    // Passing Show lets the reduction command re-open the bar itself later in its
                    // run.
                    if (reductionCommand != null) reductionCommand.SetShowEvent(Show);
                    _command = sCommand;
                    Description = ControlResource.FindString("ReductionStart");
            
                    Show();
                }
                else if (commandEvent == SCommandEvent.COMPLETED)
                {
                    ReductionCommand command = sCommand as ReductionCommand;
                    // bReduction decides whether "ReductionComplete" or "SelectParts" is left on
                    // the bar.
                    if (command != null && command.bReduction)
                    {
                        Description = ControlResource.FindString("ReductionComplete");
                    }
                    else
                    {
                        Description = ControlResource.FindString("SelectParts");
                    }
            
                    Hide();
                }

            }else if (sCommand.GetType() == typeof(EnvelopeCommand))
            {
                EnvelopeCommand command = sCommand as EnvelopeCommand;
                if (commandEvent == SCommandEvent.STARTED)
                {
                    _command = sCommand;
                    if (command != null)
                    {
                        // The envelope command also receives Show so it can display the bar during
                        // its run.
                        command.SetShowEvent(Show);
                    }
                    Description = ControlResource.FindString("EnvelopeReady");
                    // The overload that takes the text is called with the new description before
                    // the plain Show.
                    Show(Description);
                    Show();
                }
                else if (commandEvent == SCommandEvent.COMPLETED)
                {
                    // Envelope completion sets its message unconditionally, without checking a
                    // result flag.
                    Description = ControlResource.FindString("EnvelopeComplete");
                    Hide();
                }
            }

        }

        public override void GetNeedData()
        {
            // Only BaseCommand instances supply progress data; any other stored command leaves the
            // bar's values unchanged.
            if (_command != null && _command is BaseCommand)
            {
                BaseCommand command = _command as BaseCommand;
                if (command != null)
                {
                    IsShowing = command.GetProcessShow();
                    ProcessValue = command.GetMergePercent();
                    // The command's title replaces any description set by the event handler
                    // whenever this runs with a BaseCommand stored.
                    Description = command.GetTitle();
                }
            }
        }
    }
}
