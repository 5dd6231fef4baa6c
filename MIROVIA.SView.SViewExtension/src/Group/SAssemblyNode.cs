/*
 * Wraps a model's ID and name as an assembly tree node and plugs it into the undo framework
 * through the CLIUnDoObject overrides. Before an edit the node snapshots Name and Visible as
 * strings. Afterwards it reports which of them differ, keeping their old values. On restore it
 * swaps those stored values with the current ones, so the same dictionary can drive the opposite
 * step. Undoing a create or a delete removes or re-adds the node in an SGroupManager, keyed by its
 * ParentID.
 */
using System.Collections.Generic;
using System.Linq;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Group
{
    /// <summary>
    /// 装配树节点
    /// </summary>
    public class SAssemblyNode : CLIUnDoObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model">M3D模型指针</param>
        public SAssemblyNode(SModel model)
        {
            // ParentID is not set here, so it stays 0 until a caller assigns it.
            NodeID = (ulong)model.GetSVLId();
            NodeName = model.GetName();
            IsBaseModel = false;
            IsVisible = true;
            IsSelected = false;
        }
        public SAssemblyNode()
        { }

        /// <summary>
        /// 模型ID
        /// </summary>
        public ulong NodeID
        {
            get;
            set;
        }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string NodeName
        {
            get;
            set;
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// 是否为基准件
        /// </summary>
        public bool IsBaseModel
        {
            get;
            set;
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// 父模型ID
        /// </summary>
        public ulong ParentID
        {
            get;
            set;
        }

        #region 撤销恢复
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            if (ChangedProperties == null)
                return;
            // Entries are read by index through ElementAt instead of foreach because the loop
            // overwrites dictionary values, which could invalidate a live enumerator.
            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                var item = ChangedProperties.ElementAt(i);
                string propertyName = item.Key;
                string propertyValue = item.Value;
                //Name属性修改
                if (propertyName == "Name")
                {
                    // Swap step: with {"Name":"A"} and NodeName "B", the node becomes "A" and the
                    // entry becomes "B". A second call therefore reverses the first.
                    ChangedProperties[propertyName] = NodeName;//保存替换掉的数据
                    NodeName = propertyValue;
                }
                //Visible属性修改
                if (propertyName == "Visible")
                {
                    ChangedProperties[propertyName] = IsVisible.ToString();//保存替换掉的数据
                    // Values come from bool.ToString, so they are "True" or "False"; any other
                    // string makes bool.Parse throw a FormatException.
                    IsVisible = bool.Parse(propertyValue);
                }
            }
        }

        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || !(cliObject is SAssemblyNode))
                return;
            if (cliParentObject == null || !(cliParentObject is SGroupManager))
                return;
            SAssemblyNode node = (SAssemblyNode)cliObject;
            SGroupManager manager = (SGroupManager)cliParentObject;
            // Undoing a creation takes the node back out of its parent group.
            manager.EraseNodeToGroup(node.ParentID, node.NodeID);
        }

        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || !(cliObject is SAssemblyNode))
                return;
            if (cliParentObject == null || !(cliParentObject is SGroupManager))
                return;
            SAssemblyNode node = (SAssemblyNode)cliObject;
            SGroupManager manager = (SGroupManager)cliParentObject;
            // Undoing a deletion puts the same node object back under its recorded ParentID.
            manager.AddNodeToGroup(node.ParentID, node);
        }

        /// <summary>
        /// Keys must match the names that UnDoEditRestore and UnDoCheckChangedPropertyValues test
        /// for.
        /// </summary>
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            Dictionary<string, string> preVals = new Dictionary<string, string>()
            {
                {"Name",NodeName},
                {"Visible",IsVisible.ToString()},
            };
            return preVals;
        }

        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            if (prePropertyValues == null)
                return null;
            Dictionary<string, string> changedVals = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> item in prePropertyValues)
            {
                // Only changed keys are kept, holding their pre-edit values; unknown keys are
                // ignored. For example, pre {"Visible":"True"} with IsVisible now false yields
                // {"Visible":"True"}. If nothing changed, an empty dictionary is returned.
                if (item.Key == "Name" && item.Value != this.NodeName)
                {
                    changedVals.Add(item.Key, item.Value);
                }
                else if (item.Key == "Visible")
                {
                    if (item.Value != this.IsVisible.ToString())
                    {
                        changedVals.Add(item.Key, item.Value);
                    }
                }
            }
            return changedVals;
        } 
        #endregion
    }
}
