/*
 * Interactive assembly merge that merges every model at a chosen depth of the top model's tree.
 * OnExecute runs the base setup, takes the top model, measures the tree's deepest leaf level and
 * shows an AssemblyMergePage with that limit in the WorkshopsPage pane. The page reports back
 * through PassResult. On Ok, FinishCreate receives the MergeData, hides the pane and starts
 * MergeThread without waiting for it. The worker gathers the models at the chosen level into
 * mergeList, merges them per assembly, queues the tree update on the view's dispatcher and closes
 * the command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class AssemblyMergeCommand : MergeCommand
    {
        /// <summary>
        /// Created on first use and reused if InitControl runs again.
        /// </summary>
        private AssemblyMergePage mergePage;
        private SModel TopModel;
        /// <summary>
        /// Deepest leaf level found by GetSubModelLevel. It is never reset, so it holds the largest
        /// depth seen across all scans.
        /// </summary>
        private int Level;

        /// <summary>
        /// Models found at the requested level, filled by GetLevelModels and read by both the merge
        /// and the queued tree update.
        /// </summary>
        private ArrayList mergeList = new ArrayList();

        public AssemblyMergeCommand()
        {
            mergeList.Clear();
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            base.OnExecute();
            TopModel = sviewControl.GetTopModel();
            InitControl();
        }

        private void InitControl()
        {
            if (mergePage == null)
            {
                mergePage = new AssemblyMergePage();
            }
            GetSubModelLevel(TopModel, 0);
            mergePage.SetMergeLevel(Level);
            mergePage.ResultDelegate += PassResult;
            AddPageToPane(mergePage, "WorkshopsPage");
        }

        public override void Close()
        {
            base.Close();
            AddPageToPane(null, "WorkshopsPage");
        }

        private void PassResult(int status, MergeData data)
        {
            switch (status)
            {
                // Cancel closes the command without merging. Ok starts the merge and clears the
                // undo history right away, while the merge thread may still be running.
                case (int)ResultSatus.Cancel:
                    CancelCommand();
                    break;
                case (int)ResultSatus.Ok:
                    FinishCreate(data);
                    sviewControl.UnDoManager.Clear();
                    break;
            }
        }

        private void CancelCommand()
        {
            Close();
        }

        public void FinishCreate(MergeData data)
        {
            // With isShow set to true, GetProcessShow reports that progress is shown. The thread
            // is not joined, so FinishCreate returns at once.
            isShow = true;
            SetPaneVisibly("WorkshopsPage", false);
            thread = new Thread(MergeThread);
            thread.Start(data);
        }

        private void MergeThread(object threadArgument)
        {
            SetBlock();
            MergeData data = threadArgument as MergeData;

            sMerge.SetMergeBody(data.MergeBody);
            sMerge.SetMergeFace(data.MergeFace);
            sMerge.SetMergeLine(data.MergeLine);
            sMerge.SetExceptRefLine(data.ExceptRefLine);
            sMerge.SetExceptLineSet(data.ExceptLineSet);
            sMerge.SetExceptBorder(data.ExceptBorder);

            // Fills mergeList with the models at data.Level, counting the top model as level 1.
            GetLevelModels(TopModel, 0, data.Level);
            mergeCount = GetMergeCount(mergeList);
            ArrayList resultList = sMerge.MergeModelsByAssembly(mergeList);
            List<SModel> rmvModels = new List<SModel>();
            // When the top model itself was chosen (level 1), the children of every chosen model
            // are deleted. In that case the replacement branch below is skipped.
            if (mergeList.Contains(TopModel))
            {
                foreach (SModel model in mergeList)
                {
                    ArrayList children = model.GetChildren();
                    if (children != null)
                    {
                        foreach (SModel childModel in children)
                        {
                            rmvModels.Add(childModel);
                        }
                    }
                }
            }

            sviewControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                    {
                        if (rmvModels.Count > 0)
                        {
                            sviewControl.ModelManager.Delete(rmvModels);
                        }
                        else
                        {
                            if (mergeList.Count > 0)
                            {
                                SModel pModel = null;
                                List<SModel> modelList = new List<SModel>();
                                // Groups consecutive chosen models by parent and calls ReplaceWith
                                // on each parent with the merged results whose path matches the
                                // original models. A model with no matching result is left out of
                                // its group. For chosen models under P, P and Q this calls
                                // ReplaceWith(P, two results) and then ReplaceWith(Q, one result).
                                for (int i = 0; i < mergeList.Count; ++i)
                                {
                                    SModel model = mergeList[i] as SModel;
                                    if (model != null && model.GetParent() != null)
                                    {
                                        SModel parentModel = model.GetParent();
                                        SModel resultModel = GetSamePathModel(resultList, model.GetPath());
                                        if (pModel != null && parentModel != pModel)
                                        {
                                            sviewControl.ModelManager.ReplaceWith(pModel, modelList);
                                            modelList.Clear();
                                        }
                                        if (resultModel != null)
                                        {
                                            modelList.Add(resultModel);
                                        }
                                        pModel = parentModel;
                                    }
                                }

                                // Flushes the last group, which the loop itself never passes to
                                // ReplaceWith.
                                if (modelList.Count > 0)
                                {
                                    sviewControl.ModelManager.ReplaceWith(pModel, modelList);
                                    modelList.Clear();
                                }
                            }
                        }
                    }));

            // Closes the command from the worker thread once the update is queued, before the
            // dispatcher has run it.
            Close();
        }

        /// <summary>
        /// Linear search that returns the first non-null model whose path equals path, or null if
        /// none matches.
        /// </summary>
        private SModel GetSamePathModel(ArrayList list,string path)
        {
            foreach(SModel model in list)
            {
                if(model != null && model.GetPath() == path)
                {
                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first walk that increments level on entry, so the top model is level 1. A model at
        /// mergeLevel is collected and its subtree is not searched further. With mergeLevel 2 the
        /// top's direct children are collected. Branches shallower than mergeLevel, and a
        /// mergeLevel of 0 or below, add nothing.
        /// </summary>
        private void GetLevelModels(SModel model, int level, int mergeLevel)
        {
            if (model == null) return;
            level++;
            if (level == mergeLevel)
            {
                mergeList.Add(model);
                return;
            }

            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (SModel childModel in children)
                {
                    GetLevelModels(childModel, level, mergeLevel);
                }
            }
        }

        /// <summary>
        /// Stores in Level the depth of the deepest model whose children list is null, counting the
        /// top as 1; a top model with no children list gives 1. A model with an empty but non-null
        /// children list is neither descended into nor counted.
        /// </summary>
        private void GetSubModelLevel(SModel model, int level)
        {
            if (model == null) return;
            level++;

            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (SModel childModel in children)
                {
                    GetSubModelLevel(childModel, level);
                }
            }
            else
            {
                if (Level < level)
                {
                    Level = level;
                }
            }
        }
    }
}
