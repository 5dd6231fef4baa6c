/*
 * Keeps a TeamworkPage in step with commands and undo/redo. Completed commands refresh the page's
 * panel data synchronously on its dispatcher. At the end of a restore, each restored operation
 * with a non-null SObject is routed to a tree group: assembly models, custom views, annotations by
 * subtype, measures, or hot spots. EditItemNode is then called with 2 for Create, 3 for Delete and
 * 1 for Move. Custom-view deletes and moves also update ViewControl's ModelViewManager, so
 * ViewControl must be set before such a restore arrives.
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
    internal class TeamworkPageListener : PanelListener
    {
        private TeamworkPage _page;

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
        public TeamworkPageListener(TeamworkPage page)
        {
            this._page = page;
        }
        /// <summary>
        /// 命令相关事件处理
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Events other than COMPLETED are ignored.
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Invoke runs the refresh on the page's UI thread and blocks until it finishes,
                // using the SView taken from the command's own manager.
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
            // Only EndRestore is handled, so each batch in OperationDataA is processed once, in
            // list order.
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
                    //1.模型树节点增删
                    if (operationData.ObjectType == CLIObjectType.Instance) //"模型树下" 的 model对象 撤销增删操作
                    {
                        // For Instance operations, only SModel objects and only Create are acted
                        // on; a model delete or move leaves the tree as it is.
                        if (operationData.SObject is SModel)
                        {
                            ////获取sobject
                            SModel model = (SModel)operationData.SObject;
                            if (operationData.OperationType == CLIOperationType.Create)
                            {
                                _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_Assembly"), "", model, 2);
                            }
                        }
                    }

                    //2.自定义视图增删撤销
                    else if (operationData.ObjectType == CLIObjectType.ModelView) //自定义视图
                    {
                        // Custom views use the same code mapping as the other branches, under the
                        // group named by "Model_CustomView".
                        if (operationData.OperationType == CLIOperationType.Create && operationData.SObject is SModelView) //增加操作的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_CustomView"), "", modelView, 2);
                        }

                        if (operationData.OperationType == CLIOperationType.Delete && operationData.SObject is SModelView) //删除的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            // The view is removed from the manager before the node is edited with
                            // 3, so the manager no longer lists it when the page updates.
                            _viewControl.ModelViewManager.RemoveView(modelView);
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_CustomView"), "", modelView, 3);
                        }

                        if (operationData.OperationType == CLIOperationType.Move && operationData.SObject is SModelView) //更新的撤销
                        {
                            SModelView modelView = (SModelView)operationData.SObject;
                            // The view is put back at the index recorded in the operation data,
                            // SObjectIndex, rather than appended.
                            _viewControl.ModelViewManager.Insert(operationData.SObjectIndex, modelView);
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_CustomView"), "", modelView, 1);
                        }
                    }

                    //3.批注撤销
                    else if (operationData.ObjectType == CLIObjectType.Annotation)
                    {
                        //operationData.SObject不等于null的时候，判断是哪一种批注图层、把批注加到分类里面去
                        if (operationData.SObject is SAnnotation)
                        {
                            SAnnotation sannotation = (SAnnotation)operationData.SObject;

                            // The group name is chosen by annotation subtype: base, component name
                            // or order. For any other subtype annoName stays null, and
                            // EditItemNode receives null as the group name.
                            string annoName = null;
                            if (sannotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
                            {
                                annoName = Base.Utils.ControlResource.FindString("Model_Annotation");
                            }
                            else if (sannotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_COMPONENTNAME)
                            {
                                annoName = Base.Utils.ControlResource.FindString("Model_Component");
                            }
                            else if (sannotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                            {
                                annoName = Base.Utils.ControlResource.FindString("Model_Number");
                            }
                            // The three checks test one operation type, so at most one
                            // EditItemNode call happens per operation.
                            if (operationData.OperationType == CLIOperationType.Delete)
                            {
                                _page.EditItemNode(annoName, "", sannotation, 3);
                            }
                            if (operationData.OperationType == CLIOperationType.Create)
                            {
                                _page.EditItemNode(annoName, "", sannotation, 2);
                            }
                            if (operationData.OperationType == CLIOperationType.Move)
                            {
                                _page.EditItemNode(annoName, "", sannotation, 1);
                            }
                        }
                    }

                    //4.测量撤销
                    else if (operationData.ObjectType == CLIObjectType.Measure)
                    {
                        if (operationData.SObject is SMeasure)
                        {
                            // Measures use the same 3/2/1 mapping, always under the
                            // "Model_Measure" group.
                            SMeasure sMeasure = (SMeasure)operationData.SObject;

                            if (operationData.OperationType == CLIOperationType.Delete)
                            {
                                _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_Measure"), "", sMeasure, 3);
                            }
                            if (operationData.OperationType == CLIOperationType.Create)
                            {
                                _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_Measure"), "", sMeasure, 2);
                            }
                            if (operationData.OperationType == CLIOperationType.Move)
                            {
                                _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_Measure"), "", sMeasure, 1);
                            }
                        }
                    }

                    //5.热点撤销
                    else if (operationData.SObject is SHotSpot)
                    {
                        // Hot spots are matched by SObject type, not ObjectType, and are only
                        // reached when none of the ObjectType branches above matched. A hot spot
                        // carrying ObjectType Annotation, for example, would enter the annotation
                        // branch and be skipped there.
                        SHotSpot sHotSpot = (SHotSpot)operationData.SObject;

                        // Same mapping under the "Model_HotSpot" group: 3 for Delete, 2 for
                        // Create, 1 for Move.
                        if (operationData.OperationType == CLIOperationType.Delete)
                        {
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_HotSpot"), "", sHotSpot, 3);
                        }
                        if (operationData.OperationType == CLIOperationType.Create)
                        {
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_HotSpot"), "", sHotSpot, 2);
                        }
                        if (operationData.OperationType == CLIOperationType.Move)
                        {
                            _page.EditItemNode(Base.Utils.ControlResource.FindString("Model_HotSpot"), "", sHotSpot, 1);
                        }
                    }
                }
            }
        }
    }
}
