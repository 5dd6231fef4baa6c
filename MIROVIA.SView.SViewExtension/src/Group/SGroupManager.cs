/*
 * Holds groups keyed by group ID and edits them: it creates groups from models, adds or removes
 * existing groups, and moves assembly nodes in and out of a group. A shared instance is available
 * through GetGroupManager, and the reader and writer work on whichever manager they are given.
 * Removing a group through either EraseGroup raises deleteGroupHandler before the entry is
 * removed, so subscribers still find the group in GroupArray; ClearGroupArray raises nothing. Most
 * methods catch every exception and report failure as false.
 */
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIROVIA.SView.SViewExtension.Group
{
    /// <summary>
    /// 组删除响应回调
    /// </summary>
    /// <param name="groupID">组ID</param>
    public delegate void DeleteGroupHandler(ulong groupID);
    public class SGroupManager
    {
        /// <summary>
        /// GetGroupManager creates this on its first call and reuses it afterwards; the public
        /// constructor still allows separate instances.
        /// </summary>
        private static SGroupManager _groupManager;

        public SGroupManager()
        {
            GroupArray = new Dictionary<ulong, SGroup>();
        }
        /// <summary>
        /// SView 版本
        /// </summary>
        public string SVersion { get; set; }

        /// <summary>
        /// 组列表
        /// </summary>
        public Dictionary<ulong, SGroup> GroupArray { get; set; }

        /// <summary>
        /// 组删除响应回调
        /// </summary>
        public event DeleteGroupHandler deleteGroupHandler;

        public static SGroupManager GetGroupManager()
        {
            if (_groupManager == null)
            {
                _groupManager = new SGroupManager();
            }

            return _groupManager;
        }

        /// <summary>
        /// A plain reference kept apart from GroupArray, so erasing or clearing groups does not
        /// reset it.
        /// </summary>
        private SGroup _curGroup;

        /// <summary>
        /// 修改组名
        /// </summary>
        public bool ReNameGroup(SGroup group)
        {
            try
            {
                // Only the name is copied onto the stored group with the same ID. An unknown ID or
                // a null group throws, and either is reported as false.
                GroupArray[group.ID].Name = group.Name;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建组
        /// </summary>
        /// <param name="models">组内物体</param>
        /// <param name="groupName">组名</param>
        /// <returns>成功与否</returns>
        public bool AddGroup(List<M3DCLI.SModel> models, String groupName)
        {
            try
            {
                SGroup group = new SGroup();
                group.isVisible = true;
                // The suffix is the current count plus one: with two groups and groupName "Group",
                // the new name is "Group3". After deletions the suffix can repeat an existing
                // name.
                group.Name = groupName + (getGroupSize() + 1).ToString();
                foreach (var model in models)
                {
                    SAssemblyNode node = new SAssemblyNode(model);
                    // Two models with the same NodeID make Add throw. Since the group is stored
                    // only after this loop, nothing is added in that case.
                    group.AssemblyNodeArray.Add(node.NodeID, node);
                }

                // Add throws on a duplicate ID, which can occur because IDs wrap at 65536, and the
                // method then returns false.
                GroupArray.Add(group.ID, group);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 添加组
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public bool AddGroup(SGroup group)
        {
            try
            {
                ulong id = group.ID;
                // An ID already present is rejected with false, and the existing entry is kept.
                GroupArray.Add(id, group);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="groupID">组ID</param>
        /// <returns>成功与否</returns>
        public bool EraseGroup(ulong groupID)
        {
            try
            {
                // The handler fires only for a present ID. Remove on an absent ID is not an error,
                // so the method still returns true. If a handler throws, the group is not removed
                // and false is returned.
                if (GroupArray.ContainsKey(groupID))
                {
                    if (deleteGroupHandler != null)
                        deleteGroupHandler(groupID);
                }
                GroupArray.Remove(groupID);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="group">组</param>
        /// <returns>成功与否</returns>
        public bool EraseGroup(SGroup group)
        {
            try
            {
                // Unlike the ID overload, this fires the handler whether or not the group is in
                // GroupArray.
                if (deleteGroupHandler != null)
                    deleteGroupHandler(group.ID);
                GroupArray.Remove(group.ID);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 清空组列表
        /// </summary>
        /// <returns>成功与否</returns>
        public bool ClearGroupArray()
        {
            try
            {
                // Subscribers of deleteGroupHandler are not notified for cleared groups.
                GroupArray.Clear();
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将装配节点加入某组
        /// </summary>
        /// <param name="sID">组ID</param>
        /// <param name="node">装配节点</param>
        /// <returns>成功与否</returns>
        public bool AddNodeToGroup(ulong sID, SAssemblyNode node)
        {
            try
            {
                // The indexer replaces any node already stored under the same NodeID instead of
                // failing. A missing group ID throws before ParentID is changed.
                GroupArray[sID].AssemblyNodeArray[node.NodeID] = node;
                node.ParentID = sID;
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将装配节点加入某组
        /// </summary>
        /// <param name="sID">组ID</param>
        /// <param name="nodeArray">装配节点列表</param>
        /// <returns>成功与否</returns>
        public bool AddNodeToGroup(ulong sID, List<SAssemblyNode> nodeArray)
        {
            try
            {
                foreach (SAssemblyNode item in nodeArray)
                {
                    // Processing stops at the first failure, and nodes added before it stay in the
                    // group.
                    if (!AddNodeToGroup(sID, item))
                        return false;
                    item.ParentID = sID;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将装配节点移出组外
        /// </summary>
        /// <param name="sID">组ID</param>
        /// <param name="nodeID">装配节点ID</param>
        /// <returns>成功与否</returns>
        public bool EraseNodeToGroup(ulong sID, ulong nodeID)
        {
            try
            {
                // Removing a node ID that is not in the group is not an error; only a missing
                // group ID returns false.
                GroupArray[sID].AssemblyNodeArray.Remove(nodeID);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将装配节点移出组外
        /// </summary>
        /// <param name="sID">组ID</param>
        /// <param name="nodeIDArray">装配节点ID列表</param>
        /// <returns>成功与否</returns>
        public bool EraseNodeToGroup(ulong sID, List<ulong> nodeIDArray)
        {
            try
            {
                foreach (ulong item in nodeIDArray)
                {
                    // Results of single removals are not checked, so this returns true even for an
                    // unknown group ID. False comes only from an exception such as a null list.
                    EraseNodeToGroup(sID, item);
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 计算组的个数
        /// </summary>
        /// <returns>组的个数</returns>
        public int getGroupSize()
        {
            return GroupArray.Count();
        }

        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <returns>组列表</returns>
        public Dictionary<ulong, SGroup> getGroupArray()
        {
            // Returns the live dictionary, not a copy, so callers such as the writer read and
            // change the manager's groups directly.
            return GroupArray;
        }

        /// <summary>
        /// 根据ID获取组
        /// </summary>
        /// <param name="id">组ID</param>
        /// <returns>组</returns>
        public SGroup GetGroup(ulong id)
        {
            SGroup group = null;

            GroupArray.TryGetValue(id, out group);

            return group;
        }

        /// <summary>
        /// 设置当前组
        /// </summary>
        /// <param name="group">组</param>
        public void SetCurrentGroup(SGroup group)
        {
            _curGroup = group;
        }

        /// <summary>
        /// 获取当前组
        /// </summary>
        /// <returns>当前组</returns>
        public SGroup GetCurrentGroup()
        {
            return _curGroup;
        }
    }
}
