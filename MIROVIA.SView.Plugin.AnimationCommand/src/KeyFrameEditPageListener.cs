/*
 * Refreshes a KeyFrameEditPage's panel data on the page's Dispatcher after each completed command
 * and after any undo restore that ends with Animation objects among its operations.
 */
using System;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    internal class KeyFrameEditPageListener : PanelListener
    {
        private KeyFrameEditPage _page; 
        public KeyFrameEditPageListener(KeyFrameEditPage page)
        {
            _page = page;
        }
        public override void SCommandEventHandler(SCommand sCommand,SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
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
                    // There is no break, so each matching operation triggers its own refresh; a
                    // restore with three Animation entries refreshes the page three times. Unlike
                    // the animation page listener, no SAManager resync happens first.
                    if (((CLIRestoreOperationData)e.OperationDataA[i]).ObjectType == CLIObjectType.Animation)
                    {
                        _page.Dispatcher.Invoke(new Action(() => { _page.UpdatePanelData(_page.ViewControl); }));
                    }
                }
            }
        }
    }

}
