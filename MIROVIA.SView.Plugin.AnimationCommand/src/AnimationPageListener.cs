/*
 * Keeps an AnimationPage in step with the model by refreshing its panel data after any command
 * completes and after an undo restore ends that touched animation objects. Both paths run the
 * refresh through the page's Dispatcher, so these handlers may be raised on threads other than the
 * page's.
 */
using System;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    internal class AnimationPageListener : PanelListener
    {
        private AnimationPage _page; 
        public AnimationPageListener(AnimationPage page)
        {
            _page = page;
        }
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Invoke blocks the calling thread until the page has rebuilt its panel from the
                // view that owns the command.
                _page.Dispatcher.Invoke(new Action(() =>
                {
                    _page.UpdatePanelData(sCommand.GetManager().GetSView());
                }));
            }
        }
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {

                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData restoreOperationData = (CLIRestoreOperationData)e.OperationDataA[i];
                    // A match on any one of these four object types is enough to trigger a
                    // refresh.
                    if ((CLIObjectType.AnimationStep == restoreOperationData.ObjectType)
                        ||(CLIObjectType.AnimationProcess==restoreOperationData.ObjectType)
                        || (CLIObjectType.AnimationStepManager == restoreOperationData.ObjectType)
                        || (CLIObjectType.SAManager == restoreOperationData.ObjectType))
                    {
                        // SAManager is resynced from its underlying objects before the page reads
                        // it, so the panel shows the restored state.
                        _page.ViewControl.SAManager.UpdataCLIObject();
                        _page.Dispatcher.Invoke(new Action(() =>
                        {
                            _page.UpdatePanelData(_page.ViewControl);   
                        }));
                        // Breaking here means one restore refreshes the page at most once, however
                        // many matching operations it holds.
                        break;
                    }
                }
            }
        }
       
    }
}
