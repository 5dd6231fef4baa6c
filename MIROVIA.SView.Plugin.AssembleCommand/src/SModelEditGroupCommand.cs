/*
 * Applies one group edit, chosen by the edit type set before execution: erasing groups, renaming
 * one, removing a node from a group, adding the selected models to a group, erasing a group
 * together with its member models, or toggling group visibility. The caller fills AssemblyNode,
 * EditeType, NewName and GroupList. OnExecute then reads them, wraps the change in an undo record,
 * mirrors it into the group page through EditObjectToPane and closes the command. Erasing members
 * goes through DeleteAllRolo, which maps group node IDs to live models by SVL id and uses
 * DeleteChildModel to drop any model whose parent is also listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using UnDoCLI;
using AnimationDesignerCLI;
using Ionic.Zip;
using SyriNex;
using System.Windows.Controls;
using MIROVIA.SView.SViewExtension.Group;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 编辑组
    /// </summary>
    class SModelEditGroupCommand : SAsyncCommand
    {
        /// <summary>
        /// Set at the start of OnExecute; the private helpers read it, so they only work after that
        /// assignment.
        /// </summary>
        private SViewControl sviewControl;
        
        // 删除
        public static int ERASE_SELECTION = 1;//删除当前组
        // 重命名
        public static int RENAME_SELECTION = 2;//重命名当前组
        // 添加 选定模型
        public static int ADD_SELECTION = 3;
        // 清除当前选定ROLO组中指定的模型
        public static int ERASE_SELECTION_ROLO = 4;//清除当前选定模型
        // 添加选定模型到一个ROLO组中
        public static int ADD_SELECTION_ROLO = 5;//降当前选定模型添加到某个组
        // 清空当前选定ROLO组,只剩余空壳子
        public static int CLEAN_SELECTION_ROLO = 6;
        //显示隐藏
        public static int SHOWHIDE_SELECTION = 7;
        private SAssemblyNode _assemblyNode = null;    //清除当前选定模型时使用
        private int _editType = 0;      //编辑类型  1:删除组  2:重命名组 3：添加选定模型至组 4:清除当前选定模型 5:降当前选定模型添加到某个组
        private string _newName = "";   //编辑重命名时保存的新名称

        /// <summary>
        /// Most edit types act only on the first entry, while erase (1) and show/hide (7) walk the
        /// whole list. For edit type 5, a null list is filled by OnExecute with the group manager's
        /// current group.
        /// </summary>
        private List<SGroup> _groupList = null;  //要编辑的组
        /// <summary>
        /// 3Droot/Main/Node/...
        /// </summary>
        public SAssemblyNode AssemblyNode
        {
            // Write-only; the node is read only by edit type 4 (ERASE_SELECTION_ROLO), which
            // removes it from the first group.
            set { _assemblyNode = value; }
        }

        /// <summary>
        /// Holds one of the static codes above. A value matching none of them makes OnExecute fetch
        /// the undo recorder and close without changing anything.
        /// </summary>
        public int EditeType
        {
            get { return _editType; }
            set { _editType = value; }
        }

        public string NewName
        {
            get { return _newName; }
            set { _newName = value; }
        }

        public List<SGroup> GroupList
        {
            get { return _groupList; }
            set
            {
                _groupList = value;
            }
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            // With no view or no groups the command closes at once. The one exception is edit type
            // 5 (ADD_SELECTION_ROLO) with a null list, which falls back to the current group; an
            // empty but non-null list still closes, even for type 5.
            if (sviewControl == null || _groupList == null|| _groupList.Count <= 0)
            {
                if (sviewControl != null && this._editType == SModelEditGroupCommand.ADD_SELECTION_ROLO && this._groupList == null)
                {
                    _groupList = new List<SGroup>();
                    SGroup currentGroup = sviewControl.GroupManager.GetCurrentGroup();
                    // The current group may be null; the add branch checks targetGroup before
                    // using it.
                    _groupList.Add(currentGroup);
                }
                else
                {
                    this.Close();
                    return;
                }
            }
            CLIUnDoRecorder rec = sviewControl.GetUnDoRecorder();
            // 删除组
            if (this._editType == SModelEditGroupCommand.ERASE_SELECTION)
            {                
                // Every group is handed to the recorder inside one record before any EraseGroup
                // call, so a single undo step covers the whole list.
                rec.BeginRecord(ControlResource.FindString("Seletion_delete"));
                foreach (SGroup group in _groupList)
                {
                    rec.DeleteObject(group, sviewControl.GroupManager);
                }                
                rec.EndRecord(true);                
                foreach (SGroup group in _groupList)
                {
                    sviewControl.GroupManager.EraseGroup(group.ID);
                    // Each erase is mirrored into the group page under the localized Model_Group
                    // heading.
                    this.EditObjectToPane("GroupPage", ControlResource.FindString("Model_Group"), "", group, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                }                                     
            }
            #region 重命名选定组
            else if (this._editType == SModelEditGroupCommand.RENAME_SELECTION)
            {
                SGroup groupTemp = _groupList[0];                
                rec.BeginRecord(ControlResource.FindString("Seletion_rename"));
                // EditObject is called inside the record before Name changes, so the recorder sees
                // the group as it was before the rename.
                rec.EditObject(groupTemp);
                groupTemp.Name = NewName;
                rec.EndRecord(true);
                sviewControl.GroupManager.ReNameGroup(groupTemp);
                this.EditObjectToPane("GroupPage", ControlResource.FindString("Model_Group"), "", groupTemp, 2, true);                
            }
            #endregion
            // 删除当前选定组中指定的模型
            else if (this._editType == SModelEditGroupCommand.ERASE_SELECTION_ROLO)
            {
                SGroup selectedGroup = _groupList[0];
                rec.BeginRecord(ControlResource.FindString("Remove_Seletion_Rolo"));
                // _assemblyNode is not checked for null here, so the caller must set AssemblyNode
                // before running type 4.
                rec.DeleteObject(_assemblyNode, sviewControl.GroupManager);
                rec.EndRecord(true);
                sviewControl.GroupManager.EraseNodeToGroup(selectedGroup.ID, _assemblyNode.NodeID);
                // The selection is cleared only after the node has left the group and the pane.
                sviewControl.Selector.Clear();                
                this.EditObjectToPane("GroupPage", selectedGroup.Name, "", _assemblyNode, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
            }
            #region 添加选定模型到当前组
            // 添加当前选定模型到当前选定组
            else if (this._editType == SModelEditGroupCommand.ADD_SELECTION_ROLO)
            {
                SGroup targetGroup = _groupList[0];
                if (targetGroup != null)
                {                        
                    SModel[] selectedModels = sviewControl.Selector.GetModels().ToArray();
                    // An empty selection shows a message and closes without opening an undo
                    // record.
                    if (selectedModels.Count() == 0)
                    {
                        MessageBox.Show(ControlResource.FindString("Seletion_rolo_null"));
                        this.Close();
                        return;
                    }
                    rec.BeginRecord(ControlResource.FindString("Add_Seletion_rolo"));
                    foreach (SModel model in selectedModels)
                    {
                        // Models whose SVL id is already a node of the group are skipped, so
                        // repeating the add creates no duplicates. For example, selecting ids 7
                        // and 9 when 7 is present adds only 9.
                        if (targetGroup.GetNodeById((ulong)model.GetSVLId()) == null)
                        {                            
                            SAssemblyNode newNode = new SAssemblyNode(model);
                            sviewControl.GroupManager.AddNodeToGroup(targetGroup.ID, newNode);
                            this.EditObjectToPane("GroupPage", targetGroup.Name, "", newNode, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
                            rec.CreateObject(newNode, sviewControl.GroupManager);
                        }

                    }
                    // The record is ended even when every selected model was already in the group.
                    rec.EndRecord(true);
                    
                }
            }
            #endregion
            #region 清除所有模型
            //删除当前选定组中所有模型
            else if (this._editType == SModelEditGroupCommand.CLEAN_SELECTION_ROLO)
            {
                SGroup selectedGroup = _groupList[0];
                //删除之前需要停止动画
                StopAnimation();

                rec.BeginRecord(ControlResource.FindString("Delete_Seletion_rolo"));
                // The first group is recorded as deleted; the loop below then erases every listed
                // group from the manager and from the pane.
                rec.DeleteObject(selectedGroup, sviewControl.GroupManager);
                foreach (SGroup group in _groupList)
                {
                    sviewControl.GroupManager.EraseGroup(group.ID);
                    this.EditObjectToPane("GroupPage", ControlResource.FindString("Model_Group"), "", group, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                }
                // DeleteAllRolo still reads the node array from the selectedGroup object held
                // here, and it logs its instance deletions through GetUnDoRecorder before this
                // record is ended.
                DeleteAllRolo(selectedGroup);
                rec.EndRecord(true);                
            }
            #endregion
            #region 隐藏显示
            else if (this._editType == SModelEditGroupCommand.SHOWHIDE_SELECTION)
            {
                rec.BeginRecord(ControlResource.FindString("Seletion_showhide"));
                // The new state is the inverse of the first group's flag and is applied to every
                // group. For example, if the first group is hidden and the second visible, both
                // end up visible.
                bool isShowHide = !_groupList[0].isVisible;
                foreach (SGroup group in _groupList)
                {
                    if (group != null)
                    {
                        rec.EditObject(group);
                        // The id map is rebuilt for each group; Dictionary.Add throws if two
                        // models report the same SVL id.
                        Dictionary<ulong, SModel> dicmodel = new Dictionary<ulong, SModel>();
                        List<SModel> list = sviewControl.ModelManager.GetAllModels();
                        for (int i = 0; i < list.Count; i++)
                        {
                            dicmodel.Add((ulong)list[i].GetSVLId(), list[i]);
                        }

                        Dictionary<ulong, SAssemblyNode> hash = group.AssemblyNodeArray;
                        group.isVisible = isShowHide;

                        foreach (KeyValuePair<ulong, SAssemblyNode> item in hash)
                        {
                            SModel sModel = null;
                            // Nodes with no live model under their id are skipped, but the group
                            // flag has already been set.
                            dicmodel.TryGetValue(item.Key, out sModel);
                            if (sModel != null)
                            {
                                sModel.SetVisible(isShowHide);
                            }
                        }
                        sviewControl.Refresh();  
                    }
                }
                rec.EndRecord(true);
            }
            #endregion
            this.Close();
        }

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager() != null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }
        /// <summary>
        /// Deletes the models behind a group's nodes. Nodes are matched to models through a map
        /// keyed by SVL id, and nested models are pruned by DeleteChildModel. If any remaining
        /// model has no parent, a message is shown and nothing is deleted. Otherwise each deletion
        /// is logged with its parent before ModelManager.Delete removes the whole list.
        /// </summary>
        private void DeleteAllRolo(SGroup group)
        {
            if (sviewControl == null || sviewControl.ModelManager == null) return;
            List<SModel> modelList = sviewControl.ModelManager.GetAllModels();
            Dictionary<ulong, SModel> dicmodel = new Dictionary<ulong, SModel>();
            for (int i = 0; i < modelList.Count; i++)
            {
                dicmodel.Add((ulong)modelList[i].GetSVLId(), modelList[i]);
            }
            List<SModel> groupModels = new List<SModel>();
            foreach (SAssemblyNode node in group.AssemblyNodeArray.Values)
            {
                SModel sModel = null;
                dicmodel.TryGetValue(node.NodeID, out sModel);
                if (sModel != null)
                {
                    groupModels.Add(sModel);
                }

            }
            // Dropping children whose parent is also listed leaves one delete per subtree; a
            // parent P with its child C becomes just P.
            DeleteChildModel(ref groupModels);

            for (int i = 0; i < groupModels.Count; i++)//检测是否有顶层结构
            {
                SModel selectModel = groupModels[i];
                // A parentless model is the tree root, and one such model blocks the whole
                // deletion.
                if (selectModel != null && selectModel.GetParent() == null)
                {
                    MessageBox.Show(ControlResource.FindString("Model_TopDeleteInfo"));
                    return;
                }
            }
            for (int i = 0; i < groupModels.Count; i++)
            {
                //记录日志
                this.GetUnDoRecorder().DeleteInstance(groupModels[i], groupModels[i].GetParent());
            }
             sviewControl.ModelManager.Delete(groupModels);

        }
        /// <summary>
        /// Removes, in place, each model whose direct parent is also in the list. The first pass
        /// gathers the candidates so the scan sees the full list; the second pass removes them.
        /// Only the direct parent is compared, so a grandparent G and grandchild K both stay when
        /// the model between them is absent.
        /// </summary>
        private void DeleteChildModel(ref List<SModel> listModels)
        {
            if (listModels.Count <= 0) return;

            List<SModel> modelsWithListedParent = new List<SModel>();//需要删除的点

            for (int i = 0; i < listModels.Count; i++)
            {
                bool bExist = false; //是否已经存在

                SModel modelTemp = listModels[i];

                SModel model = modelTemp.GetParent();

                if (model != null)
                {
                    for (int j = 0; j < listModels.Count; j++)
                    {
                        if (listModels[j] == model)
                        {
                            bExist = true;
                            break;
                        }
                    }
                    if (bExist)
                    {
                        modelsWithListedParent.Add(modelTemp);
                    }
                }
            }
            //处理删除的结点
            for (int i = 0; i < modelsWithListedParent.Count; i++)
            {
                SModel deleteModel = modelsWithListedParent[i];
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
