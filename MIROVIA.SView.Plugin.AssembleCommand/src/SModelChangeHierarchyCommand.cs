using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class SModelChangeHierarchyCommand : SAsyncCommand
    {
        #region 成员变量

        private List<string> sourcePlcPaths;

        private string strDesPlcPath;

        private MIROVIA.SView.Base.SViewControl sviewControl;

        #endregion

        #region 成员属性
        /// <summary>
        /// 移动模型Plc路径，如果是复制，就是所选的所有模型，对于复制模型来说，最顶层的模型就是需要
        /// 复制的模型
        /// </summary>
        public List<string> SourcePlcPaths
        {
            get
            {
                return sourcePlcPaths;
            }
            set
            {
                sourcePlcPaths = value;
            }
        }
        /// <summary>
        /// 目标模型Plc路径
        /// </summary>
        public string DesPlcPath
        {
            get
            {
                return strDesPlcPath;
            }
            set
            {
                strDesPlcPath = value;
            }
        }
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            StopAnimation();
            ChangeModelHierarchy();
            Close();
        }

        private void ChangeModelHierarchy()
        {
            if (sourcePlcPaths.Contains("PATH|0"))
            {
                return;
            }
            List<SModel> listModels = new List<SModel>();
            FormatParameter(ref listModels);

            SModel task4ModelStructtask4 = null;
            if (sviewControl.GetTopModel().GetPath() == strDesPlcPath)
            {
                task4ModelStructtask4 = sviewControl.GetTopModel();
            }
            else
            {
                GetModel(sviewControl.GetTopModel(), ref strDesPlcPath, ref task4ModelStructtask4); 
            } 
            DeleteChildModel(ref listModels);
            string cmdName = "";
            if (listModels.Count == 1)
            {
                cmdName = listModels[0].GetName();
            }
            else if (listModels.Count > 1)
            {
                cmdName = listModels[0].GetName() + "...";
            }
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_MoveModel") + "-" + cmdName);
            for (int i = 0; i < listModels.Count; i++)
            {
                GetUnDoRecorder().MoveInstance(listModels[i], listModels[i].GetParent(), task4ModelStructtask4);
            } 
            CopyModel(listModels, task4ModelStructtask4);
            GetUnDoRecorder().EndRecord(true); 
        }

        private void CopyModel(List<SModel> listModel, SModel targetModel)
        {
            if (listModel.Count <= 0)
            {
                return;
            }
            if (targetModel == null)
            {
                return;
            }
            if (sviewControl == null || sviewControl.ModelManager == null)
            {
                return;
            }
            sviewControl.ModelManager.MoveTo(listModel, targetModel);
        }

        private bool IsCopyModel(SModel sourceModel, SModel targetModel)
        {
            bool isCopy = false;
            if (sourceModel == null || targetModel == null)
            {
                return isCopy;
            }
            isCopy = !IsChildModel(sourceModel, targetModel);
            if (isCopy)
            {
                isCopy = !IsChildModel(targetModel, sourceModel);
            }
            return isCopy;
        }

        private bool IsChildModel(SModel sourceModel, SModel targetModel)
        {
            bool isChild = false;
            if (sourceModel == null || targetModel == null)
            {
                return isChild;
            }
            if (sourceModel == targetModel)
            {
                return true;
            }
            System.Collections.ArrayList arrayList = targetModel.GetChildren();
            if (arrayList == null)
            {
                return isChild;
            }
            for (int i = 0; i < arrayList.Count; i++)
            {
                SModel model = arrayList[i] as SModel;
                if (model != null)
                {
                    isChild = IsChildModel(sourceModel, model);
                    if (isChild)
                    {
                        break;
                    }
                }
            }
            return isChild;
        }


        private void FormatParameter(ref List<SModel> listModels)
        {
            if (sviewControl == null || sourcePlcPaths == null || sourcePlcPaths.Count <= 0 || strDesPlcPath == null)
            {
                return;
            }
            for (int i = 0; i < sourcePlcPaths.Count(); i++)
            {
                if (sourcePlcPaths[i].Length > 9)
                {
                    if (sourcePlcPaths[i].Substring(0, 9) != "M3D|MAIN|")
                    {
                        sourcePlcPaths[i] = "M3D|MAIN|" + sourcePlcPaths[i];
                    }
                }
                else
                {
                    sourcePlcPaths[i] = "M3D|MAIN|" + sourcePlcPaths[i];
                }
            }
            if (strDesPlcPath.Length > 9)
            {
                if (strDesPlcPath.Substring(0, 9) != "M3D|MAIN|")
                {
                    strDesPlcPath = "M3D|MAIN|" + strDesPlcPath;
                }
            }
            else
            {
                strDesPlcPath = "M3D|MAIN|" + strDesPlcPath;
            }
            GetModels(sviewControl.GetTopModel(), ref sourcePlcPaths, ref listModels);
        }

        private void DeleteChildModel(ref List<SModel> listModels)
        {
            if (listModels.Count <= 0)
            {
                return;
            }
            List<SModel> childModels = new List<SModel>();
            for (int i = 0; i < listModels.Count; i++)
            {
                bool isChild = false;
                SModel tempModel = listModels[i];
                SModel parentModel = tempModel.GetParent();
                if (parentModel == null)
                {
                    continue;
                }
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (listModels[j] == parentModel)
                    {
                        isChild = true;
                        break;
                    }
                }
                if (isChild)
                {
                    childModels.Add(tempModel);
                }
            }
            for (int i = 0; i < childModels.Count; i++)
            {
                SModel deleteModel = childModels[i];
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (deleteModel == listModels[j])
                    {
                        listModels.Remove(deleteModel);
                        break;
                    }
                }
            }
        }


        private bool GetModel(SModel modelTree, ref string strPath, ref SModel retModel)
        {
            if (null == modelTree || null == strPath)
            {
                return false;
            }
            if (modelTree.GetChildren() == null)
            {
                return false;
            }
            foreach (SModel treeItem in modelTree.GetChildren())
            {
                if (strPath.Equals(treeItem.GetPath()))
                {
                    retModel = treeItem;
                    return true;
                }
            }
            foreach (SModel treeItem in modelTree.GetChildren())
            {
                if (GetModel(treeItem, ref strPath, ref retModel))
                {
                    return true;
                }

            }
            return false;

        }

        private void GetModels(SModel model, ref List<string> modelPaths, ref List<SModel> listModels)
        {
            if (model == null || modelPaths == null || modelPaths.Count <= 0)
            {
                return;
            }
            if (model.GetChildren() == null)
            {
                return;
            }
            if (listModels == null)
            {
                listModels = new List<SModel>();
            }
            foreach (SModel subModel in model.GetChildren())
            {
                if (modelPaths.IndexOf(subModel.GetPath()) != -1)
                {
                    listModels.Add(subModel);
                    modelPaths.Remove(subModel.GetPath());
                    if (modelPaths.Count <= 0)
                    {
                        return;
                    }
                }
            }
            foreach (SModel subModel in model.GetChildren())
            {
                GetModels(subModel, ref modelPaths, ref listModels);
                if (modelPaths.Count <= 0)
                {
                    return;
                }
            }
        }

        private void StopAnimation()
        {
            if (sviewControl == null)
            {
                return;
            }
            AnimationManager animationManager = sviewControl.GetAnimationManager();
            if (animationManager == null)
            {
                return;
            }
            animationManager.StopAnimation();
        }
    }
}
