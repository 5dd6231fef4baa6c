using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Forms;
using System.Windows.Controls;
using UnDoCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.Group;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class SModelDragCommand : SAsyncCommand
    {
        #region 成员变量
        private MIROVIA.SView.Base.SViewControl sviewControl;
        private List<SModel> listSourceModels;
        private SModel targetModel;
        private List<SModel> listDragModels;
        #endregion
        #region 构造函数
        public SModelDragCommand()
        {
            this.listDragModels = new List<SModel>();
        }
        #endregion
        #region 公共属性
        /// <summary>
        /// 获取或设置SourceModels
        /// </summary>
        public List<SModel> SourceModels
        {
            get
            {
                return this.listSourceModels;
            }
            set
            {
                this.listSourceModels = value;
            }
        }

        /// <summary>
        /// 获取或设置TargetModel
        /// </summary>
        public SModel TargetModel
        {
            get
            {
                return this.targetModel;
            }
            set
            {
                this.targetModel = value;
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
            ModelDrag();
            Close();
        }

        private void ModelDrag()
        {
            DeleteChildModel(ref listSourceModels);
            string cmdName = "";
            if (listSourceModels.Count == 1)
            {
                cmdName = listSourceModels[0].GetName();
            }
            else if (listSourceModels.Count > 1)
            {
                cmdName = listSourceModels[0].GetName() + "...";
            }
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_MoveModel") + "-" + cmdName);
            for (int i = 0; i < listSourceModels.Count; i++)
            {
                if (IsCopyModel(listSourceModels[i], targetModel))
                {
                    listDragModels.Add(listSourceModels[i]);
                    GetUnDoRecorder().MoveInstance(listSourceModels[i], listSourceModels[i].GetParent(), targetModel);
                }
                
            } 
            CopyModel(listDragModels, targetModel);
            GetUnDoRecorder().EndRecord(true); 
        }

        private void   DeleteChildModel(ref List<SModel> listModels)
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

        #region  模型相关性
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

        private void CopyModel(SModel sourceModel, SModel targetModel)
        {
            if (sourceModel == null)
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
            sviewControl.ModelManager.MoveTo(sourceModel, targetModel);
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
                M3DCLI.SModel model = arrayList[i] as M3DCLI.SModel;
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
        #endregion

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
