/*
 * Keeps a ViewPage in step with command completion and undo-system restores. When any command
 * completes, the page reloads its data from that command's view control on the page's dispatcher
 * thread. After a restore ends, each model-view operation is mirrored: an Edit updates the page
 * node, a Create removes the view from the manager and the page, and a Delete adds it back to
 * both. ViewControl must be set before restores arrive, because the Create and Delete branches use
 * it.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UnDoCLI;
using Xceed.Wpf.Toolkit;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    class ViewPageListener : PanelListener
    {
        private ViewPage _page;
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

        public ViewPageListener(ViewPage page)
        {
            _page = page;
        }
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Dispatcher.Invoke runs the update on the page's UI thread and blocks until it
                // finishes, even when the event arrives on another thread.
                _page.Dispatcher.Invoke(new Action(delegate { _page.UpdatePanelData(sCommand.GetManager().GetSView()); }));
            }
        }

        /// <summary>
        /// 撤销还原时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            // Only the end of a restore is handled, and every other restore event is ignored.
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData restoreOperationData = (CLIRestoreOperationData)e.OperationDataA[i];

                    // Entries without an object are skipped, as are entries of any type other than
                    // ModelView.
                    if (restoreOperationData.SObject == null)
                    {
                        continue;
                    }

                    if (restoreOperationData.ObjectType == CLIObjectType.ModelView)
                    {
                        if (restoreOperationData.OperationType == CLIOperationType.Edit && restoreOperationData.SObject as SModelView != null)
                        {
                            SModelView tempView = (SModelView)restoreOperationData.SObject;

                            // An Edit only refreshes the node under the localized custom-view
                            // heading, and the view manager is not touched.
                            _page.EditItemNode(ControlResource.FindString("View_CustomView"), "", tempView, (int)SPaneEditType.UPDATE);
                        }
                        else if (restoreOperationData.OperationType == CLIOperationType.Create && restoreOperationData.SObject as SModelView != null)
                        {
                            // For a Create operation, the view is removed from the manager and its
                            // node from the custom-view group.
                            SModelView tempView = (SModelView)restoreOperationData.SObject;

                            _viewControl.ModelViewManager.RemoveView(tempView);
                            _page.EditItemNode(ControlResource.FindString("View_CustomView"), "", tempView, (int)SPaneEditType.REMOVE);
                        }
                        else if (restoreOperationData.OperationType == CLIOperationType.Delete && restoreOperationData.SObject as SModelView != null)
                        {
                            // For a Delete operation, the same view object is added back to the
                            // manager and its node back to the page.
                            SModelView tempView = (SModelView)restoreOperationData.SObject;

                            _viewControl.ModelViewManager.Add(tempView);
                            _page.EditItemNode(ControlResource.FindString("View_CustomView"), "", tempView, (int)SPaneEditType.ADD);
                        }
                    }
                }
            }
        }
    }
}
