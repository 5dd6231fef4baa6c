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
    class SModelCreateGroupCommand : SAsyncCommand
    {
        private MIROVIA.SView.Base.SViewControl sviewControl;
        private bool _createNullGroup;

        /// <summary>
        /// 组是否为空组还是跟随选择集的组，true为空组，false为选择集
        /// </summary>
        public bool CreateGroupType
        {
            get
            {
                return _createNullGroup;
            }
            set
            {
                _createNullGroup = value;
            }
        }
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            StopAnimation();

            ModelCreateGroup();

            Close();
        }

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager() != null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        //组点击操作
        private void ModelCreateGroup()
        {
            if (sviewControl == null || sviewControl.GroupManager == null)
            {
                return;
            }
            Selector selector = sviewControl.Selector;
            if (selector == null || selector.GetModels().Count() < 0)
            {
                return;
            }
            //创建组
            SGroup group = new SGroup();
            group.isVisible = true;
            int nCount = sviewControl.GroupManager.GroupArray.Count;
            nCount = nCount + 1;
            group.Name = MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Group") + nCount.ToString();
            if (!_createNullGroup && selector.GetModels().Count() > 0)//根据选择集创建组是，空组不需加入结点
            {
                List<M3DCLI.SModel> listModels = selector.GetModels();
                DeleteParentModel(ref listModels);

                for (int i = 0; i < listModels.Count(); i++)
                {
                    SModel tempModels = listModels[i];
                    if (tempModels != null)
                    {
                        //加入结点
                        SAssemblyNode node = new SAssemblyNode();
                        node.NodeID = (ulong)tempModels.GetSVLId();
                        node.NodeName = tempModels.GetName();
                        group.AssemblyNodeArray.Add(node.NodeID, node);
                    }
                }
            }

            sviewControl.GroupManager.AddGroup(group);


            EditObjectToPane(
                        "GroupPage",
                        MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Group"),
                        "",
                        group,
                        1,
                        true);
            selector.Clear();
            CLIUnDoRecorder unDoRecorder = sviewControl.GetUnDoRecorder();
            unDoRecorder.BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("Seletion_create"));
            unDoRecorder.CreateObject(group, sviewControl.GroupManager);
            unDoRecorder.EndRecord(true);

            Close();
        }
        private void DeleteParentModel(ref List<SModel> listModels)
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
    }
}
