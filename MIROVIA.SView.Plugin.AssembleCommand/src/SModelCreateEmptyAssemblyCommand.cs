using System;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Forms;
using System.Windows.Controls;
using MIROVIA.SView.SViewExtension.Group;
using UnDoCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
	class SModelCreateEmptyAssemblyCommand : SAsyncCommand
	{


		#region 成员变量

		private MIROVIA.SView.Base.SViewControl sviewControl;
        string strModelName;
        string strParentPath;
        string strNewModelPath;
        #endregion
        #region  属性
        /// <summary>
        /// 新模型的名称
        /// </summary>
        public string ModelName
        {
            get
            {
                return strModelName;
            }
            set
            {
                strModelName = value;
            }
        }
        /// <summary>
        /// 父节点的路径
        /// </summary>
        public string ParentPath
        {
            get
            {
                return strParentPath;
            }
            set
            {
                strParentPath = value;
            }
        }
        /// <summary>
        /// 创建后模型的路径
        /// </summary>
        public string NewModelPath
        {
            get
            {
                return strNewModelPath;
            }
            set
            {
                strNewModelPath = value;
            }
        }
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (strParentPath.Length > 9)
            {
                if (strParentPath.Substring(0, 9) != "M3D|MAIN|")
                {
                    strParentPath = "M3D|MAIN|" + strParentPath;
                }
            }
            else
            {
                strParentPath = "M3D|MAIN|" + strParentPath;
            }
            StopAnimation();

            SModel parentModel = null;
            if (sviewControl.GetTopModel().GetPath() == strParentPath)
            {
                parentModel = sviewControl.GetTopModel();
            }
            else
            {
                GetModel(sviewControl.GetTopModel(), ref strParentPath, ref parentModel); 
            }
            CreateModel(ref parentModel);
            Close();
        }

        private void CreateModel(ref SModel parentModel)
        {
            if (null == parentModel)
            {
                return;
            }

            //创建新模型
            SModel model = sviewControl.ModelManager.CreateModel();
            if (null == model)
            {
                return;
            }

            model.SetName(strModelName);
            model.SetMaterial(sviewControl.ResourceManager.DefaultMaterial as SMaterial);

            //添加相同集合
            sviewControl.ModelManager.AddTo(model, parentModel);

            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CreateModel") + "-" + model.GetName());
            GetUnDoRecorder().CreateInstance(model, parentModel);
            GetUnDoRecorder().EndRecord(true);

            string strPath = model.GetPath();
            strNewModelPath = strPath.Substring(9);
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

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager()!=null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }
    }
}
