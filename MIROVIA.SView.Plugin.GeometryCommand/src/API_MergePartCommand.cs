/*
 * Merges the models named in a semicolon-separated ModelPath into one model and places the result
 * in the model tree. OnExecute runs the base setup and saves the designer's default model
 * direction. MergePart then forces direction 2, copies the options into a MergeData and runs
 * MergeThread on a thread that it joins. The worker configures the shared merge engine, resolves
 * the paths, merges them and queues the tree changes on the view's dispatcher. Close restores the
 * saved direction and refreshes the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Windows.Threading;
using Color = SyriNex.Color;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class API_MergePartCommand : MergeCommand
    {
        public new string ModelPath { get; set; }
        public string Name { get; set; }
        public bool MergeBody { get; set; }
        public bool MergeFace { get; set; }
        public bool EliminateBorderLine { get; set; }
        public new bool Result { get; set; }

        /// <summary>
        /// Overwritten in OnExecute with the designer's current default direction, which Close
        /// restores.
        /// </summary>
        private int originVerticalAxis = 2;

        public API_MergePartCommand()
        {
            ModelPath = "";
            Name = "mergeName";
            MergeBody = true;
            MergeFace = true;
            Result = false;
            EliminateBorderLine = false;
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            base.OnExecute();
            // Must be read before MergePart sets direction 2; otherwise Close would restore 2
            // instead of the user's setting.
            originVerticalAxis = sviewControl.GetDesignerParameters().DefaultModelDirection;
            MergePart();
            Close();
        }

        private bool MergePart()
        {
            // An empty path returns before the direction is changed or any thread starts, and
            // Result stays false.
            if (ModelPath == "")
            {
                return false;
            }
            sviewControl.SetDefaultModelDirection(2);
            isShow = false;
            MergeData data = new MergeData();
            data.Name = Name;
            data.ModelPath = ModelPath;
            data.MergeBody = MergeBody;
            data.MergeFace = MergeFace;
            // MergeLine, ExceptRefLine and ExceptLineSet are not set here, so the worker passes on
            // whatever values MergeData holds by default.
            data.ExceptBorder = EliminateBorderLine;
            thread = new Thread(MergeThread);
            thread.Start(data);
            // Join makes MergePart wait for the worker, so the Close call in OnExecute runs only
            // after merging has finished and the tree update has been queued.
            thread.Join();
            return true;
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

            ArrayList models = new ArrayList();
            string[] paths = Regex.Split(data.ModelPath, ";", RegexOptions.IgnoreCase);
            foreach (string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string strTemp = PathToLower(path);
                    // Same path normalisation as the decompose command; entries that resolve to no
                    // model are skipped.
                    strTemp = "M3D|MAIN|" + strTemp;
                    SModel model = sviewControl.GetModelByPath(strTemp);
                    if (model != null)
                    {
                        models.Add(model);
                    }
                }
            }
            // Records the total number of leaf models among the inputs before merging.
            mergeCount = GetMergeCount(models);
            // A null return means no merged model was produced, which selects the cleanup branch
            // below.
            SModel resultModel = sMerge.MergeModels(models, false);   //合并零件

            SModel parentModel = null;
            List<SModel> rmvModels = new List<SModel>();
            if (resultModel != null)
            {
                // On success, the result goes under the parent model whose ID the engine reports,
                // and every resolved input is scheduled for removal.
                int nParentID = sMerge.GetParentModelID();
                parentModel = sviewControl.NativeShapeManager.GetShape((ulong)nParentID) as SModel;

                foreach (SModel model in models)
                {
                    if (model != null)
                    {
                        rmvModels.Add(model);
                    }
                }
            }
            else
            {
                // Without a result, the children of each input are collected for removal instead;
                // inputs whose children list is null contribute nothing.
                foreach (SModel model in models)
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
                        if (resultModel != null)
                        {
                            // With several inputs, all of them are deleted and the result is
                            // attached under the reported parent, then selected if that parent was
                            // found. A single input is swapped for the result in place and the
                            // result is selected.
                            if (rmvModels.Count > 1)
                            {
                                sviewControl.ModelManager.Delete(rmvModels);
                                if (parentModel != null)
                                {
                                    sviewControl.ModelManager.AddSmodelTo(resultModel, parentModel);
                                    sviewControl.Selector.AddShape(resultModel);
                                }
                            }
                            else
                            {
                                SModel model = rmvModels[0];
                                sviewControl.ModelManager.ReplaceWith(model, resultModel);
                                sviewControl.Selector.AddShape(resultModel);
                            }
                        }
                        else
                        {
                            // With no merged result, only the collected children are deleted.
                            sviewControl.ModelManager.Delete(rmvModels);
                        }
                    }));

            // True only when a merged model came back and at least one path resolved to a model.
            Result = resultModel != null && models.Count > 0;
        }

        public static string PathToLower(string strPath)
        {
            string result = "";
            int nStart = strPath.IndexOf("PATH");
            if (nStart == -1)
            {
                return result;
            }
            result = strPath.Substring(0, nStart + 5);
            string strTemp = strPath.Substring(nStart + 5).ToLower();
            result += strTemp;
            return result;
        }

        /// <summary>
        /// Runs the base close first, then restores the default direction saved in OnExecute and
        /// redraws the view.
        /// </summary>
        public override void Close()
        {
            base.Close();
            sviewControl.SetDefaultModelDirection(originVerticalAxis);
            sviewControl.Refresh();
        }
    }
}
