/*
 * Shows or hides the "WorkshopsPage" pane as geometry commands start and finish. After the base
 * handler runs, UpdatePaneBar picks a branch by the command's exact runtime type, so subclasses of
 * the listed commands match neither branch. The merge, envelope and reduction commands get the
 * pane shown on STARTED and receive SetPaneVisibly, so they can toggle panes themselves while
 * running. Geometry create and update commands show the pane on STARTED and hide it on any other
 * event.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.GeometryCommand;
using M3DCLI;

namespace MIROVIA.SView.Plugin
{
    public class PaneBar : PluginPaneBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }

        /// <summary>
        /// 更新PaneBar，根据command 执行事件更新面板显示
        /// </summary>
        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand == null) return;

            // Exact type equality is used rather than "is", so only these four concrete types take
            // this branch.
            if (sCommand.GetType() == typeof (PartsMergeCommand)
                || sCommand.GetType() == typeof (AssemblyMergeCommand)
                || sCommand.GetType() == typeof(EnvelopeCommand)
                || sCommand.GetType() == typeof(ReductionCommand))
            {
                BaseCommand command = sCommand as BaseCommand;
                if (commandEvent == SCommandEvent.STARTED)
                {
                    SetPaneVisibly("WorkshopsPage", true);
                    // Handing SetPaneVisibly to the command lets it change pane visibility during
                    // its run, not only at start.
                    command.SetPaneVisiblityHandle(SetPaneVisibly);
                    return;
                }
                // On any event other than STARTED, the pane stays visible while the command still
                // reports its process as showing.
                if (!command.GetProcessShow())
                {
                    SetPaneVisibly("WorkshopsPage", false);
                    return;
                }
            }
            else if (sCommand.GetType() == typeof(CreateGeoPointCommand)
                || sCommand.GetType() == typeof(CreateGeoLineCommand)
                || sCommand.GetType() == typeof(CreateGeoPolyLineCommand)
                || sCommand.GetType() == typeof(CreateGeoCurveCommand)
                || sCommand.GetType() == typeof(CreateGeoScanBodyCommand)
                || sCommand.GetType() == typeof(UpdateGeoPointCommand)
                || sCommand.GetType() == typeof(UpdateGeoLineCommand)
                || sCommand.GetType() == typeof(UpdateGeoPolyLineCommand)
                || sCommand.GetType() == typeof(UpdateGeoCurveCommand)
                || sCommand.GetType() == typeof(UpdateGeoScanBodyCommand))
            {


                if (commandEvent == SCommandEvent.STARTED)
                {
                    SetPaneVisibly("WorkshopsPage", true);
                }
                else
                {
                    SetPaneVisibly("WorkshopsPage", false);
                }
                
            }

        }
    }


}
