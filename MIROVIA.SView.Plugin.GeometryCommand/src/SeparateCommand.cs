/*
 * Splits the top-level selected models into separate models on a worker thread through the
 * inherited SMerge object, then puts each result back under the parent given by its path on the UI
 * thread. Progress is counted in bodies rather than models, so GetMergeCount is overridden and the
 * title shows only the current step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class SeparateCommand : MergeCommand
    {
        /// <summary>
        /// Becomes false only when the run finds no selection.
        /// </summary>
        public bool bSeparate = true;
        public SeparateCommand()
            : base()
        {
        }


        public override void OnExecute()
        {
            base.OnExecute();
            ExcuteSeparate();
        }
        private void ExcuteSeparate()
        {
            thread = new Thread(new ThreadStart(SeparateThread));
            thread.Start();
        }

        private void SeparateThread()
        {
            isShow = true;
            SetBlock();
            List<SShape> tSelShapes = sviewControl.Selector.GetShapes();
            if (tSelShapes == null || tSelShapes.Count == 0)
            {
                bSeparate = false;
                Close();
                return;
            }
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
            // The returned list drives the tree update; a null result leaves the tree untouched.
            ArrayList resultList = sMerge.SeparateModels(mergeList);
            sviewControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new System.Action(() =>
                {
                    if (resultList != null)
                    {
                        SModel parent = null;
                        List<SModel> replaceList = new List<SModel>();
                        // Results are grouped by parent path in runs: each path minus its last '|'
                        // segment names the parent, and a change of parent flushes the collected
                        // run with ReplaceWith. For example A|x, A|y, B|z give ReplaceWith(A, [x,
                        // y]) and then ReplaceWith(B, [z]), while A|x, B|z, A|y would give three
                        // calls.
                        for (int resultCount = 0; resultCount < resultList.Count; resultCount++)
                        {
                            var resultModel = resultList[resultCount] as SModel;
                            if (resultModel != null)
                            {
                                if (resultModel.GetPath() != null)
                                {
                                    string path = resultModel.GetPath();
                                    int index = path.LastIndexOf("|");
                                    // A path whose last '|' is missing or is its first character
                                    // is skipped.
                                    if (index > 0)
                                    {
                                        path = path.Remove(index);
                                        SModel parentTemp = sviewControl.GetModelByPath(path);
                                        // Parents are compared by reference, so two lookups of the
                                        // same path must return the same SModel instance to stay
                                        // in one run.
                                        if (parent != null && parentTemp != parent)
                                        {
                                            sviewControl.ModelManager.ReplaceWith(parent, replaceList);
                                            replaceList.Clear();
                                        }
                                        replaceList.Add(resultModel);
                                        parent = parentTemp;
                                    }
                                }
                            }
                        }
                        // Flushes the last run, which the loop never writes out itself.
                        if (replaceList.Count > 0)
                        {
                            sviewControl.ModelManager.ReplaceWith(parent, replaceList);
                            replaceList.Clear();
                        }
                    }
                }));
            // Close is called right after BeginInvoke queues the update, without waiting for it.
            Close();
        }

        /// <summary>
        /// For example, models with 3 and 4 bodies give 7; null entries add nothing.
        /// </summary>
        public override int GetMergeCount(ArrayList models)
        {
            int count = 0;
            foreach (SModel model in models)
            {
                if (model != null)
                {
                    count += model.GetBodiesCount();
                }
            }
            return count;
        }
        public override string GetTitle()
        {
            string mergingText = ControlResource.FindString("Decomposing");
            string singlePartTex = ControlResource.FindString("SingleModel");
            // Only the step is shown: for example, step 5 gives the decomposing text, then 5, then
            // the single-model text.
            if (currentStep < mergeCount)
            {
                return string.Format("{0} {1} {2}", mergingText, currentStep, singlePartTex);
            }
            else
            {
                return ControlResource.FindString("DataIntegration");
            }
        }
    }
}
