/*
 * Keeps a model page's tree of items in step with command completion and with undo/redo restores.
 * When a command completes, the whole panel is rebuilt from the view control, and that work runs
 * on the page's UI thread. When a restore ends, the listener walks the restored operations and
 * reports each one to the page's EditItemNode, grouped under a localized category name. Model view
 * operations also update the view control's ModelViewManager, so ViewControl must be set before
 * such restores arrive. Across these calls, EditItemNode is passed 1 for a move, 2 for a create
 * and 3 for a delete.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using System;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class ModelPageListener : MIROVIA.SView.PluginBase.PanelListener
    {
        ModelPage _page = null;
        /// <summary>
        /// Starts null. It is needed only by the model view delete and move branches of the restore
        /// handler.
        /// </summary>
        SViewControl _viewControl = null;
        public SViewControl ViewControl
        {
            set { this._viewControl = value; }
            get { return this._viewControl; }
        }
        public ModelPageListener(ModelPage page)
        {
            this._page = page;
        }
        public override void SCommandEventHandler(MIROVIA.SView.Base.SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
            {
                // Invoke runs synchronously on the page's dispatcher, so the command thread waits
                // until the panel has been rebuilt from the command manager's view.
                _page.Dispatcher.Invoke(new Action(() =>
                {
                    this._page.UpdatePanelData(sCommand.GetManager().GetSView());
                }));
            }
        }

        public void UndoRestoreEventHandler(object sender, UnDoCLI.RestoreEventArgs e)
        {
            // Only the end of a restore is handled. By then every operation in OperationDataA is
            // final, and each one updates its tree node once.
            if (e.RestoreEvent == UnDoCLI.CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    UnDoCLI.CLIRestoreOperationData operationData = (UnDoCLI.CLIRestoreOperationData)e.OperationDataA[i];
                    // Operations without an object are skipped.
                    if (operationData.SObject != null)
                    {
                        if (operationData.ObjectType == UnDoCLI.CLIObjectType.Instance)
                        {
                            if (operationData.SObject is M3DCLI.SModel)
                            {
                                M3DCLI.SModel tempModel = (M3DCLI.SModel)operationData.SObject;
                                // Only creates are mirrored for model instances. Moves and deletes
                                // of instances do not touch the tree here.
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Create)
                                {
                                    this._page.EditItemNode(ControlResource.FindString("Model_Assembly"), "", tempModel, 2);
                                }
                            }
                        }
                        else if (operationData.ObjectType == UnDoCLI.CLIObjectType.ModelView)
                        {
                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Create && operationData.SObject is M3DCLI.SModelView)
                            {
                                M3DCLI.SModelView tempView = (M3DCLI.SModelView)operationData.SObject;
                                this._page.EditItemNode(ControlResource.FindString("Model_CustomView"), "", tempView, 2);
                            }

                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Delete && operationData.SObject is M3DCLI.SModelView)
                            {
                                M3DCLI.SModelView tempView = (M3DCLI.SModelView)operationData.SObject;
                                // A deleted view is removed from ModelViewManager first, and then
                                // its tree node is updated with mode 3.
                                this._viewControl.ModelViewManager.RemoveView(tempView);
                                this._page.EditItemNode(ControlResource.FindString("Model_CustomView"), "", tempView, 3);
                            }
                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Move && operationData.SObject is M3DCLI.SModelView)
                            {
                                M3DCLI.SModelView tempView = (M3DCLI.SModelView)operationData.SObject;
                                // A moved view is reinserted into ModelViewManager at its restored
                                // SObjectIndex before its node is updated with mode 1.
                                this._viewControl.ModelViewManager.Insert(operationData.SObjectIndex, tempView);
                                this._page.EditItemNode(ControlResource.FindString("Model_CustomView"), "", tempView, 1);
                            }
                        }
                        else if (operationData.ObjectType == UnDoCLI.CLIObjectType.Annotation)
                        {
                            if (operationData.SObject is SAnnotation)
                            {
                                SAnnotation tempAnnotation = (M3DCLI.SAnnotation)operationData.SObject;
                                // Stays null when the annotation type is none of the three checked
                                // below. That null category name is then passed on to
                                // EditItemNode.
                                String typeName = null;
                                if (tempAnnotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
                                {
                                    typeName = ControlResource.FindString("Model_Annotation");
                                }
                                else if (tempAnnotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_COMPONENTNAME)
                                {
                                    typeName = ControlResource.FindString("Model_Component");
                                }
                                else if (tempAnnotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                                {
                                    typeName = ControlResource.FindString("Model_Number");
                                }

                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Delete)
                                {
                                    this._page.EditItemNode(typeName, "", tempAnnotation, 3);
                                }
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Move)
                                {
                                    this._page.EditItemNode(typeName, "", tempAnnotation, 1);
                                }
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Create)
                                {
                                    this._page.EditItemNode(typeName, "", tempAnnotation, 2);
                                }
                            }
                        }
                        else if (operationData.ObjectType == UnDoCLI.CLIObjectType.Measure)
                        {
                            if (operationData.SObject is SMeasure)
                            {
                                SMeasure tempMeasure = (M3DCLI.SMeasure)operationData.SObject;
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Delete)
                                {
                                    this._page.EditItemNode(ControlResource.FindString("Model_Measure"), "", tempMeasure, 3);
                                }
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Move)
                                {
                                    this._page.EditItemNode(ControlResource.FindString("Model_Measure"), "", tempMeasure, 1);
                                }
                                if (operationData.OperationType == UnDoCLI.CLIOperationType.Create)
                                {
                                    this._page.EditItemNode(ControlResource.FindString("Model_Measure"), "", tempMeasure, 2);
                                }
                            }
                        }
                        else if (operationData.SObject is SViewExtension.HotSpot.SHotSpot)
                        {
                            SViewExtension.HotSpot.SHotSpot hotspot = (SViewExtension.HotSpot.SHotSpot)operationData.SObject;
                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Delete)
                            {
                                this._page.EditItemNode(ControlResource.FindString("Model_HotSpot"), "", hotspot, 3);
                            }
                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Move)
                            {
                                this._page.EditItemNode(ControlResource.FindString("Model_HotSpot"), "", hotspot, 1);
                            }
                            if (operationData.OperationType == UnDoCLI.CLIOperationType.Create)
                            {
                                this._page.EditItemNode(ControlResource.FindString("Model_HotSpot"), "", hotspot, 2);
                            }
                        }
                    }
                }

            }
        }
    }
}
