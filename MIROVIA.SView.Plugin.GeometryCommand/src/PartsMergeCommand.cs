/*
 * Runs a parts merge from the PartsMergePage: OnExecute saves the default model direction and
 * shows the page with a selection listener. The page's Ok result starts MergeThread on a worker
 * thread, and Cancel only closes. MergeThread merges the top-level selected models with the
 * options from MergeData and then queues the model-tree update onto the UI dispatcher. Close
 * detaches the page and listener and restores the saved model direction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class PartsMergeCommand : MergeCommand
    {
        private PartsMergePage _page;
        private MergeListener _listener;
        /// <summary>
        /// Holds the DefaultModelDirection read in OnExecute so Close can restore it after
        /// FinishCreate forces direction 2.
        /// </summary>
        private int _originVerticalAxis = 2;
        public PartsMergeCommand()
            : base()
        {
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            base.OnExecute();
            _originVerticalAxis = sviewControl.GetDesignerParameters().DefaultModelDirection;
            InitControl();
        }

        private void InitControl()
        {
            // The page and listener are created once and reused if the command is executed again.
            if (_page == null)
            {
                _page = new PartsMergePage(sviewControl);
            }
            if (_listener == null)
            {
                _listener = new MergeListener(_page);
            }
            _page.ResultDelegate += PassResult;
            AddPageToPane(_page, "WorkshopsPage");
            // The listener is added once the page is in the pane, and is removed again in
            // FinishCreate and Close.
            sviewControl.Selector.AddListener(_listener);
        }

        public override void Close()
        {
            base.Close();
            AddPageToPane(null, "WorkshopsPage");
            sviewControl.Selector.RemoveListener(_listener);
            sviewControl.SetDefaultModelDirection(_originVerticalAxis);
            sviewControl.Refresh();
        }

        private void PassResult(int status, MergeData data)
        {
            switch (status)
            {
                case (int)ResultSatus.Cancel:
                    CancelCommand();
                    break;
                case (int)ResultSatus.Ok:
                    FinishCreate(data);
                    break;
            }
        }

        public void FinishCreate(MergeData data)
        {
            sviewControl.SetDefaultModelDirection(2);
            isShow = true;
            SetPaneVisibly("WorkshopsPage", false);
            // The listener is detached before merging, so the AddShape calls made when the result
            // arrives do not reach the page.
            sviewControl.Selector.RemoveListener(_listener);
            thread = new Thread(new ParameterizedThreadStart(MergeThread));
            thread.Start(data);
        }

        private void MergeThread(object threadArgument)
        {
            SetBlock();
            MergeData data = threadArgument as MergeData;
            sMerge.SetModelName(data.Name);
            sMerge.SetMergeBody(data.MergeBody);
            sMerge.SetMergeFace(data.MergeFace);
            sMerge.SetMergeLine(data.MergeLine);
            sMerge.SetExceptRefLine(data.ExceptRefLine);
            sMerge.SetExceptLineSet(data.ExceptLineSet);
            sMerge.SetExceptBorder(data.ExceptBorder);
            // Only models whose parent is not itself selected are kept, so a selected assembly and
            // its selected children are merged once, through the assembly.
            List<SShape> tSelShapes = sviewControl.Selector.GetShapes();
            ArrayList mergeList = new ArrayList();
            foreach (var shape in tSelShapes)
            {
                if (shape != null && shape.GetType() == typeof(SModel))
                {
                    var modelShape = shape as SModel;
                    if (!tSelShapes.Contains((SShape)modelShape.GetParent()))
                    {
                        mergeList.Add(shape as SModel);
                    }
                }
            }
            mergeCount = GetMergeCount(mergeList);
            SModel sModel = sMerge.MergeModels(mergeList, false);
            SModel sParent = null;
            List<SModel> rmvModels = new List<SModel>();
            // A result whose ID differs from the first input counts as a new model: all inputs are
            // queued for removal and its parent comes from GetParentModelID. Otherwise, including
            // a null result, the children of every input are queued for removal instead.
            if (sModel != null && sModel.GetID() != (mergeList[0] as SModel).GetID())
            {
                int parentModelId = sMerge.GetParentModelID();
                sParent = sviewControl.NativeShapeManager.GetShape((ulong)parentModelId) as SModel;
                foreach (var item in mergeList)
                {
                    if (item != null)
                    {
                        rmvModels.Add(item as SModel);
                    }
                }
            }
            else
            {
                foreach (var item in mergeList)
                {
                    ArrayList childList = (item as SModel).GetChildren();
                    if (childList != null)
                    {
                        foreach (SModel childModel in childList)
                        {
                            rmvModels.Add(childModel);
                        }
                    }
                }
            }
            // BeginInvoke queues the tree changes on the UI thread and returns at once, so Close
            // below runs without waiting for them.
            sviewControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new System.Action(() =>
                {
                    if (sModel != null && sModel.GetID() != (mergeList[0] as SModel).GetID())
                    {
                        // With several inputs they are deleted and the result is added under the
                        // resolved parent; with one input, that input is replaced by the result in
                        // place.
                        if (rmvModels.Count > 1)
                        {
                            sviewControl.ModelManager.Delete(rmvModels);
                            if (sParent != null)
                            {
                                sviewControl.ModelManager.AddSmodelTo(sModel, sParent);
                                sviewControl.Selector.AddShape(sModel);
                            }
                        }
                        else
                        {
                            sviewControl.ModelManager.ReplaceWith(rmvModels[0], sModel);
                            sviewControl.Selector.AddShape(sModel);
                        }
                    }
                    else
                    {
                        sviewControl.ModelManager.Delete(rmvModels);
                        if (mergeList.Count == 1)
                        {
                            EditObjectToPane("ModelPage", ControlResource.FindString("Assembly"), "", (mergeList[0] as SModel).GetID(), 4, false);
                        }
                        // Undo history is cleared only in this branch, after the children are
                        // deleted.
                        sviewControl.UnDoManager.Clear();
                    }
                }));
            Close();
        }

        private void CancelCommand()
        {
            Close();
        }
    }
}
