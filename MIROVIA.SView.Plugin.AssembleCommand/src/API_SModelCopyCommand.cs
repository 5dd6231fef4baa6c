using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;


namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class API_SModelCopyCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private bool bOCXAPI;
        private List<string> modelPaths;
        private bool bResult;

        public bool OCXAPI
        {
            set
            {
                bOCXAPI = value;
            }
            get
            {
                return bOCXAPI;
            }
        }
        public List<string> ModelPaths
        {
            set
            {
                modelPaths = value;
            }
            get
            {
                return modelPaths;
            }
        }
        public bool Result
        {
            set
            {
                bResult = value;
            }
            get
            {
                return bResult;
            }
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            CopyToClipboard();
            this.Close();
        }

        private void CopyToClipboard()
        {
            List<SModel> modelLists = null;

            if (!bOCXAPI)
            {
                Selector selection = sviewControl.Selector;
                if (selection == null) return;
                modelLists = selection.GetModels();
            }
            else
            {
                if (modelPaths == null || modelPaths.Count <= 0) return;
                for (int i = 0; i < modelPaths.Count; i++)
                {
                    if ( modelPaths[i].Length <= 9 || modelPaths[i].Substring(0, 9) != "M3D|MAIN|")
                    {
                        modelPaths[i] = "M3D|MAIN|" + modelPaths[i];
                    }
                }

                GetModels(sviewControl.GetTopModel(), ref modelPaths, ref modelLists);
            }

            if (modelLists == null || modelLists.Count <= 0) return;

            DeleteChildModel(ref modelLists);

            sviewControl.Clipboard.SetData("ModelsCopy", modelLists);

            bResult = true;
        }

        private void GetModels(SModel model, ref List<string> modelPaths, ref List<SModel> listModels)
        {
            if (model == null || modelPaths == null || modelPaths.Count <= 0) return;
            if (model.GetChildren() == null) return;

            if (listModels == null)
            {
                listModels = new List<SModel>();
            }

            foreach (SModel childModel in model.GetChildren())
            {
                if (modelPaths.IndexOf(childModel.GetPath()) != -1)
                {
                    listModels.Add(childModel);
                    modelPaths.Remove(childModel.GetPath());
                    if (modelPaths.Count <= 0) return;
                }
            }

            foreach (SModel childModel in model.GetChildren())
            {
                GetModels(childModel, ref modelPaths, ref listModels);

                if (modelPaths.Count <= 0) return;
            }
        }

        private void DeleteChildModel(ref List<SModel> listModels)
        {
            if (listModels.Count <= 0) return;
            List<SModel> childModels = new List<SModel>();

            for (int i = 0; i < listModels.Count; i++ )
            {
                bool isChild = false;
                SModel model = listModels[i];
                SModel modelParent = model.GetParent();
                if (modelParent != null)
                {
                    for (int j = 0; j < listModels.Count; j++ )
                    {
                        if ( listModels[j] == modelParent )
                        {
                            isChild = true;
                            break;
                        }
                    }

                    if (isChild) childModels.Add(model);
                }   
            }

            for( int i = 0; i < childModels.Count; i ++ )
            {
                SModel model = childModels[i];
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (model == listModels[j])
                    {
                        listModels.Remove(model);
                        break;
                    }
                }
            }
        }
    }
}
