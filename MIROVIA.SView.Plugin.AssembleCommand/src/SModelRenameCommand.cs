/*
 * Renames the model at a given placement path. The caller sets PlcPath and NewName. OnExecute
 * prefixes the path with M3D|MAIN| when it lacks that prefix, searches the tree under the top
 * model with GetModelByPlcPath and passes the match to ModelManager.ReName. A null path or name, a
 * missing top model or no match leaves everything unchanged.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using UnDoCLI;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Utils;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class SModelRenameCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private string strPlcPath;
        private string strNewName;
        public string PlcPath
        {
            get { return strPlcPath; }
            set { strPlcPath = value; }
        }

        public string NewName
        {
            get { return strNewName; }
            set { strNewName = value; }
        }
        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        /// <summary>
        /// At each level, compares all direct children of parentModel by exact, case-sensitive path
        /// before recursing into each child in order, and returns the first match. The model passed
        /// in is never compared itself, so the top model cannot be found.
        /// </summary>
        private SModel GetModelByPlcPath(SModel parentModel,string strPlcPath)
        {
            SModel foundModel = null;
            if (parentModel == null || parentModel.GetChildren() == null || strPlcPath == null)
	        {
		        return foundModel;
            }
            if (parentModel != null && parentModel.GetChildren() != null && strPlcPath != null)
            {
                foreach (SModel item in parentModel.GetChildren().ToArray())
                {
                    if (item.GetPath() == strPlcPath)
                    {
                        foundModel = item;
                        break;
                    }
                }
            }
            if (foundModel != null)
            {
                return foundModel;
            }
            foreach (SModel item in parentModel.GetChildren().ToArray())
            {
                foundModel = GetModelByPlcPath(item, strPlcPath);
                if (foundModel != null)
                {
                    break;
                }
            }

            return foundModel;
        }
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            RenameModel();
            this.Close();
        }

        private void RenameModel()
        {
            if (strPlcPath==null||strNewName==null)
            {
                return;
            }
            // The check is case-sensitive, and the prefixed path is stored back into the field, so
            // a later run sees it already prefixed.
            if (!(strPlcPath.Length > 9 && strPlcPath.Substring(0, 9) == "M3D|MAIN|"))
            {
                strPlcPath = "M3D|MAIN|" + strPlcPath;
            }
            SModel rootModel = sviewControl.GetTopModel();
            if (rootModel == null)
            {
                return;
            }
            SModel renameModel = GetModelByPlcPath(rootModel, strPlcPath);
            if (renameModel == null)
            {
                return;
            }
            sviewControl.ModelManager.ReName(renameModel,strNewName);
        }
    }
}
