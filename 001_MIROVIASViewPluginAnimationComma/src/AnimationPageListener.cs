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
            if (commandEventArgs.CommandEvent == SCommandEvent.ACTIVATE)
            {
                _page.Dispatcher.Invoke(new Action(() =>
                {
                    _page.UpdatePanelData(sCommand.GetManager().GetSView());
                }));
            }
        }
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.AFTER_RESTORE_OPERATION)
            {

                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData t_CLIRestoreOperationData = (CLIRestoreOperationData)e.OperationDataA[i];
                    if ((CLIObjectType.FROME_ATOM == t_CLIRestoreOperationData.ObjectType)
                        ||(CLIObjectType.FROME_JNT==t_CLIRestoreOperationData.ObjectType)
                        || (CLIObjectType.FROME_AXIS == t_CLIRestoreOperationData.ObjectType)
                        || (CLIObjectType.FROME_COMPANY == t_CLIRestoreOperationData.ObjectType))
                    {
                        _page.ViewControl.SAManager.UpdataCLIObject();
                        _page.Dispatcher.Invoke(new Action(() =>
                        {
                            _page.UpdatePanelData(_page.ViewControl);   
                        }));
                        break;
                    }
                }
            }
        }
       
    }
}
