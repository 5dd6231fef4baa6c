/*
 * Reduces the mesh of the selected models. The ReductionPage returns a float resolution,
 * FinishCreate hides the page and runs ReductionProcess on a worker thread, and progress comes
 * from the reduction step counter measured against the model count. The page and the SReduction
 * instance are created once in the constructor and reused across runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class ReductionCommand : BaseCommand
    {
        private SReduction sReduction;
        private ReductionPage page;
        /// <summary>
        /// Turned false only when ReductionProcess finds no selection; nothing in this class sets
        /// it back to true.
        /// </summary>
        public bool bReduction = true;
        public ReductionCommand()
            : base()
        {
            sReduction = new SReduction();
            page = new ReductionPage();
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            base.OnExecute();
            InitControl();
        }

        private void InitControl()
        {
            page.ResultDelegate += PassResult;
            AddPageToPane(page, "WorkshopsPage");
        }

        private void PassResult(int status, float data)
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

        public void FinishCreate(float data)
        {
            SetPaneVisibly("WorkshopsPage", false);
            thread = new Thread(new ParameterizedThreadStart(ReductionProcess));
            thread.Start(data);
        }

        private void CancelCommand()
        {
            Close();
        }

        /// <summary>
        /// Lets a caller subscribe to the page's ShowDelegate; handlers accumulate, one per call.
        /// </summary>
        public void SetShowEvent(ReductionPage.ShowHandle function)
        {
            page.ShowDelegate += function;
        }

        private void ReductionProcess(object threadArgument)
        {
            SetBlock();
            isShow = true;
            // The boxed float passed to Thread.Start is unboxed here; it comes from the page's Ok
            // result.
            float resolution = (float)threadArgument;
            List<SShape> selectedShapes = sviewControl.Selector.GetShapes();
            if (selectedShapes == null || selectedShapes.Count == 0)
            {
                bReduction = false;
                Close();
                return;
            }
            // As in the merge commands, a selected model whose parent is also selected is skipped,
            // so each subtree is reduced once.
            ArrayList mergeList = new ArrayList();
            foreach (var shape in selectedShapes)
            {
                if (shape != null && shape.GetType() == typeof(SModel))
                {
                    var modelShape = shape as SModel;
                    if (!selectedShapes.Contains((SShape)modelShape.GetParent()))
                    {
                        mergeList.Add(shape as SModel);
                    }
                }
            }
            mergeCount = GetMergeCount(mergeList);
            // Close runs on this worker thread once ReductionByMesh returns.
            sReduction.ReductionByMesh(mergeList, resolution);
            Close();
        }

        public override void Close()
        {
            base.Close();
            sReduction.Clear();
            AddPageToPane(null, "WorkshopsPage");
        }

        public override double GetMergePercent()
        {
            if (mergeCount > 0)
            {
                currentStep = sReduction.GetReductionStep();
                // Progress spans 0 to 100: for example step 2 of 8 models gives 2 / 8 * 100 = 25;
                // with no models it reports 100.
                return (double)currentStep / mergeCount * 100;
            }
            return 100;
        }

        public override string GetTitle()
        {
            string mergingText = ControlResource.FindString("OnReducting");
            string singlePartTex = ControlResource.FindString("SinglePart");
            // Uses the currentStep stored by the last GetMergePercent call.
            if (currentStep < mergeCount)
            {
                return string.Format("{0} {1}/{2} {3}", mergingText, currentStep, mergeCount, singlePartTex);
            }
            else
            {
                return ControlResource.FindString("ReductionComplete");
            }
        }
    }
}
