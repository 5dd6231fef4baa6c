/*
 * Splits merged models back into separate parts. Callers set ModelPath to one or more
 * semicolon-separated model paths. OnExecute runs the base setup, then DecomposePart starts
 * SeparateThread and joins it, so execution blocks until separation ends. The worker resolves each
 * path to a model, asks the shared merge engine to separate them, and queues the model-tree
 * replacement on the view's dispatcher. Result records whether separation produced output, and the
 * worker sets it before the queued tree update has run.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Threading;
using System.Windows;
using System.Collections;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class API_DecomposePartCommand: MergeCommand
    {

        public new string ModelPath { get; set; }
        public new bool Result { get; set; }
        public bool bSeparate = true;
        
        public API_DecomposePartCommand()
        {
            ModelPath = "";
            Result = false;
        }

        public override void OnExecute()
        {
            base.OnExecute();
            DecomposePart();
            Close();
        }

        private bool DecomposePart()
        {
            // An empty path string returns before any thread starts, leaving Result at its
            // constructor value of false.
            if (ModelPath.Equals(""))
            {
                return false;
            }

            thread = new Thread(SeparateThread);
            thread.Start();
            thread.Join();
            return true;
        }

        /// <summary>
        /// Keeps everything up to and including the character after the first "PATH" and
        /// lower-cases the rest. For "PATH|AB" the index is 0, the kept prefix is "PATH|", and the
        /// result is "PATH|ab". Returns an empty string when "PATH" is absent.
        /// </summary>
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

        private void SeparateThread()
        {
            // GetProcessShow reports false for this scripted run.
            isShow = false;
            SetBlock();
            ArrayList models = new ArrayList();
            string[] paths = Regex.Split(ModelPath, ";", RegexOptions.IgnoreCase);
            foreach(string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string strTemp = PathToLower(path);
                    // Each entry is normalised and prefixed with "M3D|MAIN|" before lookup;
                    // entries that resolve to no model are dropped without notice.
                    strTemp = "M3D|MAIN|" + strTemp;
                    SModel model = sviewControl.GetModelByPath(strTemp);
                    if (model != null)
                    {
                        models.Add(model);
                    }
                }
            }

            // Records the total number of leaf models among the inputs before separation starts.
            mergeCount = GetMergeCount(models);
            ArrayList resultList = sMerge.SeparateModels(models);

            // A null or empty output sets Result to false and skips the tree update entirely.
            if (resultList == null || resultList.Count <= 0)
            {
                Result = false;
                return;
            }
 
            // Tree edits are queued to the view's dispatcher thread rather than done on this
            // worker thread.
            sviewControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                    {
                        if (resultList != null)
                        {
                            SModel previousParentModel = null;
                            List<SModel> modelList = new List<SModel>();
                            for (int i = 0; i < resultList.Count; ++i)
                            {
                                SModel model = resultList[i] as SModel;
                                if (model != null && model.GetPath() != null)
                                {
                                    string path = model.GetPath();
                                    // Groups consecutive results by parent path (the path minus
                                    // its last "|" segment). When the parent changes, it calls
                                    // ReplaceWith on the previous parent with the collected group.
                                    // For results A|x, A|y, B|z this calls ReplaceWith(A,[x,y])
                                    // and then ReplaceWith(B,[z]). A parent that recurs later in
                                    // the list gets a second call with the later group.
                                    int index = path.LastIndexOf("|");
                                    if (index > 0)
                                    {
                                        path = path.Remove(index);
                                        SModel parentModel = sviewControl.GetModelByPath(path);
                                        if (previousParentModel != null && parentModel != previousParentModel)
                                        {
                                            sviewControl.ModelManager.ReplaceWith(previousParentModel, modelList);
                                            modelList.Clear();
                                        }
                                        modelList.Add(model);
                                        previousParentModel = parentModel;
                                    }
                                }
                            }

                            // Flushes the final group, which the loop itself never passes to
                            // ReplaceWith.
                            if (modelList.Count > 0)
                            {
                                sviewControl.ModelManager.ReplaceWith(previousParentModel, modelList);
                                modelList.Clear();
                            }
                        }
                    }));

            // Set as soon as the update is queued, before the dispatcher has run it.
            Result = true;
        }
    }
}
