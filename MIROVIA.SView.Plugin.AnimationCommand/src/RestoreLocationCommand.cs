/*
 * A command that calls Restore(true) on models picked in one of two modes, then refreshes the view
 * and closes. If ModelPaths was never set, it works on the selected SModel shapes, or on the top
 * model when nothing is selected. If ModelPaths was set, "PATH|0" targets the top model; any other
 * path is given the "M3D|MAIN|" prefix and looked up in the model tree by GetModels. ModelPaths
 * must be assigned before OnExecute to use path mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using MIROVIA.SView.Base;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Forms;


using SyriNex;

using MessageBox = System.Windows.MessageBox;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Ink;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
	class RestoreLocationCommand : SAsyncCommand
	{
        /// <summary>
        /// Null selects selection mode. The setter keeps the caller's list itself, so prefixing and
        /// lookup change that list.
        /// </summary>
        private List<string> modelPaths = null;

        public List<string> ModelPaths
        {
            set {  this.modelPaths = value; }
        }
		
		/// <summary>
		/// Does nothing; all work happens in OnExecute.
		/// </summary>
		protected override void OnAsyncExecute(String[] args)
		{
			
		}
		
		public override void OnExecute()
		{
            SViewControl sviewControl = GetManager().GetSView();
            if (sviewControl == null)
                return;

            if (modelPaths == null)
            {
                List<SShape> shapes = sviewControl.Selector.GetShapes();
                int count = shapes.Count;
                // With nothing selected, the whole top model is restored.
                if (count <= 0)
                {
                    SModel topModel = sviewControl.GetTopModel();
                    if (topModel != null)
                    {
                        topModel.Restore(true);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (shapes[i] is SModel)
                        {
                            SModel model = (SModel)shapes[i];
                            if (model != null)
                            {
                                model.Restore(true);
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty path list closes the command without refreshing or clearing the
                // selection.
                if (modelPaths == null || modelPaths.Count <= 0)
                {
                    this.Close();
                    return;
                }

                if (modelPaths.Contains("PATH|0"))
                {
                    SModel topModel = sviewControl.GetTopModel();
                    if (topModel != null)
                    {
                        topModel.Restore(true);
                    }
                }
                else
                {
                    for (int i = 0; i < modelPaths.Count; i++)
                    {
                        // A path such as "1|2" becomes "M3D|MAIN|1|2". A path exactly equal to the
                        // prefix is also prefixed, because the length check is strict.
                        if (!(modelPaths[i].Length > "M3D|MAIN|".Length && modelPaths[i].Substring(0, "M3D|MAIN|".Length) == "M3D|MAIN|"))
                        {
                            modelPaths[i] = "M3D|MAIN|" + modelPaths[i];
                        }
                    }

                    List<SModel> models = new List<SModel>();

                    //查找模型
                    GetModels(sviewControl.GetTopModel(), ref modelPaths, ref models);
                    for (int k = 0; k < models.Count; k++)
                    {
                        SModel model = models[k];
                        if (model != null)
                        {
                            model.Restore(true);
                        }
                    }
                }
            }

            sviewControl.updateScreenBox();
            sviewControl.Refresh();
            sviewControl.Selector.Clear();

            this.Close();
		}

        /// <summary>
        /// Checks all direct children before recursing, so shallower matches are found first. Each
        /// matched path is removed from modelPaths, which stops the search once every path is
        /// found. If a path appears twice, one copy stays in the list, so the search keeps going
        /// through the rest of the tree.
        /// </summary>
        private void GetModels(SModel model, ref List<String> modelPaths, ref List<SModel> listModels)
        {
            if (model == null || modelPaths == null || modelPaths.Count <= 0)
                return;

            if (model.GetChildren() == null)
                return;

            if (listModels == null)
                listModels = new List<SModel>();

            foreach (SModel child in model.GetChildren())
            {
                if (modelPaths.IndexOf(child.GetPath()) != -1)
                {
                    listModels.Add(child);
                    modelPaths.Remove(child.GetPath());
                    if (modelPaths.Count <= 0)
                        return;
                }
            }

            foreach (SModel child in model.GetChildren())
            {
                GetModels(child, ref modelPaths, ref listModels);
                if (modelPaths.Count <= 0)
                    return;
            }
        }
	}
}
