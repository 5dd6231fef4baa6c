using System;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base;
using UnDoCLI;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class LinkModelsPageListener : PanelListener
    {
        private LinkModelsControl _page;
        private SViewControl _viewControl;

        public SViewControl ViewControl
        {
            get
            {
                return _viewControl;
            }
            set
            {
                _viewControl = value;
            }
        }

        public LinkModelsPageListener(LinkModelsControl page)
        {
            _page = page;
        }

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                _page.Dispatcher.Invoke(new Action(delegate()
                {
                    _page.UpdatePanelData(sCommand.GetManager().GetSView());
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        public void UndoRestoreEventHandler(Object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData data = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (data.SObject != null)
                    {
                        if (data.OperationType == CLIOperationType.Create && data.SObject is MIROVIA.SView.SViewExtension.Story.SStory)
                        {
                            MIROVIA.SView.SViewExtension.Story.SStory story = (MIROVIA.SView.SViewExtension.Story.SStory)data.SObject;
                            _page.EditItemNode(ControlResource.FindString(""), "", story, (int)StoryInfoType.DeleteStoryWithUndoRe);
                        }
                        if (data.OperationType == CLIOperationType.Delete && data.SObject is MIROVIA.SView.SViewExtension.Story.SStory)
                        {
                            MIROVIA.SView.SViewExtension.Story.SStory story = (MIROVIA.SView.SViewExtension.Story.SStory)data.SObject;
                            _page.EditItemNode(ControlResource.FindString(""), "", story, (int)StoryInfoType.DeleteStory);
                        }
                        if (data.OperationType == CLIOperationType.Edit && data.SObject is MIROVIA.SView.SViewExtension.Story.SStory)
                        {
                            MIROVIA.SView.SViewExtension.Story.SStory story = (MIROVIA.SView.SViewExtension.Story.SStory)data.SObject;
                            _page.EditItemNode(ControlResource.FindString(""), "", story, (int)StoryInfoType.ModifyStory);
                        }
                       
                    }
                }
            }
        }
    }
}
