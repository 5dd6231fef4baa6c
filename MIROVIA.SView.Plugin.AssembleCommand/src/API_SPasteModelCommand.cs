using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using System.Windows.Forms;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class API_SPasteModelCommand : SAsyncCommand
    {

        private SViewControl sviewControl;
        private string parentPlcPath;
        private List<string> newPlcPaths;

        public string ParentPlcPath
        {
            set
            {
                parentPlcPath = value;
            }
            get
            {
                return parentPlcPath;
            }
        }

        public List<string> NewPlcPaths
        {
            set
            {
                newPlcPaths = value;
            }
            get
            {
                return newPlcPaths;
            }
        }
           
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            if (parentPlcPath == null) 
            {
                this.Close();
                return;
            }

            sviewControl = this.GetManager().GetSView();
            PasteModels();
            this.Close();
        }


        private void PasteModels()
        {
            if (sviewControl == null) return;
            if ( parentPlcPath.Length <= 9 || parentPlcPath.Substring(0, 9) != "M3D|MAIN|")
            {
                parentPlcPath = "M3D|MAIN|" + parentPlcPath;
            }

            SModel parentModel = null;
            if (sviewControl.GetTopModel().GetPath() == parentPlcPath)
            {
                parentModel = sviewControl.GetTopModel();
            }
            else
            {
                GetModel(sviewControl.GetTopModel(), ref parentPlcPath, ref parentModel);
            }
            if (parentModel == null) return;

            List<SModel> modelLists = sviewControl.Clipboard.GetData("ModelsCopy") as List<SModel>;
            if (modelLists != null)
            {
                PasteModels_Copy(ref modelLists, parentModel);
            }
            else
            {
                modelLists = sviewControl.Clipboard.GetData("ModelsCut") as List<SModel>;
                if (modelLists != null)
                {
                    PasteModels_Cut(ref modelLists, parentModel);
                }
            }
        }

        private void PasteModels_Copy(ref List<SModel> modelLists, SModel parentModel)
        {
            if (modelLists == null || modelLists.Count <= 0 || parentModel == null) return;
            List<SModel> pastedModels = sviewControl.ModelManager.CopyTo(modelLists, parentModel);

            String strName = "";
            if (pastedModels.Count == 1)
            {
                strName = pastedModels[0].GetName();
            }
            else if (pastedModels.Count > 1)
            {
                strName = pastedModels[0].GetName() + "...";
            }
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CopyModel") + "-" + strName);
            for (int i = 0; i < pastedModels.Count; i++)
            {
               SModel childModel = pastedModels[i];
               if (childModel != null)
               {
                    GetUnDoRecorder().CreateInstance(childModel, parentModel);
               }
            }
            GetUnDoRecorder().EndRecord(true);

            if (newPlcPaths == null)
            {
                newPlcPaths = new List<string>();
            }
           SModel[] pastedModelArray =new SModel[pastedModels.Count];
            pastedModels.CopyTo(pastedModelArray);
            foreach (SModel newModel in pastedModelArray)
            {
                string strPath = newModel.GetPath();
                newPlcPaths.Add(strPath.Substring(9));
            }
        }

        private bool GetModel(SModel modelTree, ref string strPath, ref SModel retModel)
        {
            if (modelTree == null || strPath == null) return false;
            if (modelTree.GetChildren() == null) return false;

            foreach (SModel model in modelTree.GetChildren())
            {
                if (strPath.Equals(model.GetPath()))
                {
                    retModel = model;
                    return true;
                }
            }

            foreach (SModel model in modelTree.GetChildren())
            {
                bool bRet = GetModel(model, ref strPath, ref retModel);

                if (bRet)
                {
                    return bRet;
                }
            }
            return false;
        }

        private void PasteModels_Cut(ref List<SModel> modelLists, SModel parentModel)
        {
            if (modelLists == null || modelLists.Count <= 0 || parentModel == null) return;

            bool bHave = false;
            foreach (SModel model in modelLists)
            {
                if (model == parentModel)
                {
                    bHave = true;
                    break;
                }
            }
            if (bHave)
            {
                MessageBox.Show(ControlResource.FindString("PasteInfo"));
                return;
            }

            String strName = "";
            if (modelLists.Count == 1)
            {
                strName = modelLists[0].GetName();
            }
            else if (modelLists.Count > 1)
            {
                strName = modelLists[0].GetName() + "...";
            }
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CopyModel") + "-" + strName);
            for (int i = 0; i < modelLists.Count; i++)
            {
                SModel childModel = modelLists[i];
                if (childModel != null)
                {
                    GetUnDoRecorder().MoveInstance(childModel, childModel.GetParent(), parentModel);
                }
            }
            sviewControl.ModelManager.MoveTo(modelLists, parentModel);
            GetUnDoRecorder().EndRecord(true);
            sviewControl.Clipboard.SetData("ModelsCut", null);

            if (newPlcPaths == null)
            {
                newPlcPaths = new List<string>();
            }
            foreach (SModel newModel in modelLists.ToArray())
            {
                string strPath = newModel.GetPath();
                newPlcPaths.Add(strPath.Substring(9));
             }

            }
        }
    }
