/*
 * Keeps a GroupPage in step with the viewer. When a command completes, it refreshes the page's
 * panel data on the page's dispatcher. After an undo or redo restore ends, it walks the restored
 * operations and, for custom model views only, updates both the ViewControl's ModelViewManager and
 * the page's tree node. ViewControl must be set before a restore containing a view delete or move
 * arrives, because those paths dereference it.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.HotSpot;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// PanelListener监听
    /// </summary>
    internal class GroupPageListener : PanelListener
    {
        private GroupPage _page;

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
        public GroupPageListener(GroupPage page)
        {
            this._page = page;
        }
        /// <summary>
        /// 命令相关事件处理
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Other command events, such as a command starting, are ignored.
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Invoke marshals the refresh onto the page's UI thread and blocks the caller
                // until it finishes; the SView passed in is taken from the command's own manager.
                _page.Dispatcher.Invoke((Action)(() => { _page.UpdatePanelData(sCommand.GetManager().GetSView()); }));
            }
        }

        /// <summary>
        /// 撤销恢复事件监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UndoRestoreEventHandler(object sender, UnDoCLI.RestoreEventArgs e)
        {
            // Only the end of a restore is handled, so the whole batch in OperationDataA is
            // processed once, in list order.
            if (e.RestoreEvent != CLIRestoreEvent.EndRestore)
                return;

            // 批次级操作数量
            for (int j = 0; j < e.OperationDataA.Count; j++)
            {
                //一个单条操作数据
                CLIRestoreOperationData operationData = (CLIRestoreOperationData)e.OperationDataA[j];

                //判断原sobject
                if (operationData.SObject != null)
                {
                    //1.自定义视图增删撤销
                    if (operationData.ObjectType == CLIObjectType.ModelView) //自定义视图
                    {
                        // The last EditItemNode argument follows the operation type: 2 for Create,
                        // 3 for Delete and 1 for Move. Each of these calls targets the group named
                        // by the localized "View_CustomView" string.
                        if (operationData.OperationType == CLIOperationType.Create && operationData.SObject is SModelView) //增加操作的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("View_CustomView"), "", modelView, 2);
                        }

                        if (operationData.OperationType == CLIOperationType.Delete && operationData.SObject is SModelView) //删除的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            // On a delete, the view is removed from the manager before the tree
                            // node is edited, so the manager no longer lists it when the page
                            // updates.
                            _viewControl.ModelViewManager.RemoveView(modelView);
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("View_CustomView"), "", modelView, 3);
                        }

                        if (operationData.OperationType == CLIOperationType.Move && operationData.SObject is SModelView) //更新的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            // On a move, the view is added back with Add, which takes no position
                            // argument, before the page node is refreshed with code 1.
                            _viewControl.ModelViewManager.Add(modelView);
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("View_CustomView"), "", modelView, 1);
                        }
                    }

                }
            }
        }
    }
}
