/*
 * Represents a named group of assembly nodes and link events that takes part in undo and redo.
 * Each new group takes an ID from a shared counter. The undo overrides record Name and visibility
 * as strings, then compare them after an edit and swap them back on restore. Undoing a create or a
 * delete removes the group from, or re-adds it to, an SGroupManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Group
{
    public class SGroup : CLIUnDoObject
    {
        public SGroup()
        {
            // Visibility is not set here, so a new group starts hidden and its Name stays null
            // until a caller sets them.
            IsSelected = false;
            LinkEventArray = new Dictionary<ulong, SLinkEvent>();
            AssemblyNodeArray = new Dictionary<ulong, SAssemblyNode>();

            AllotGroupID();
        }

        /// <summary>
        /// 分配一个组ID
        /// </summary>
        public void AllotGroupID()
        {
            // Interlocked.Increment stops concurrent constructors from getting the same counter
            // value, and the modulo keeps IDs in 0..65535. For example, a counter at 65535
            // increments to 65536 and gives ID 0, so IDs repeat after 65536 allocations.
            ID = Convert.ToUInt64(System.Threading.Interlocked.Increment(ref s_lastGroupID) % 65536);
        }

        //SGroupReader reads the ID as UInt16
        private static long s_lastGroupID = DateTime.Now.Ticks % 65536;

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool isVisible { get; set; }

        /// <summary>
        /// 组ID
        /// </summary>
        public ulong ID { get; set; }

        /// <summary>
        /// 组名
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 该组是否是高亮组
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 该组的事件列表
        /// </summary>
        public Dictionary<ulong, SLinkEvent> LinkEventArray { get; set; }

        /// <summary>
        /// 该组的装配节点列表
        /// </summary>
        public Dictionary<ulong, SAssemblyNode> AssemblyNodeArray { get; set; }

        /// <summary>
        /// 根据id获取装配节点
        /// </summary>
        /// <param name="id">节点id</param>
        /// <returns>装配节点</returns>
        public SAssemblyNode GetNodeById(ulong id)
        {
            SAssemblyNode node = null;

            // TryGetValue leaves node null when the id is absent, so a missing node yields null
            // instead of an exception.
            AssemblyNodeArray.TryGetValue(id, out node);

            return node;
        }

        public override void UnDoEditRestore(ref Dictionary<String, String> ChangedProperties)
        {
            if (ChangedProperties == null)
            {
                return;
            }
            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                // Each entry holds a previous value, which is swapped with the current one.
                // Afterwards the dictionary holds the values that reverse this restore, so the
                // same call serves both undo and redo.
                var record = ChangedProperties.ElementAt(i);
                String key = record.Key;
                String value = record.Value;

                if (key == "Name")
                {
                    String preName = value;
                    ChangedProperties[key] = this.Name;
                    this.Name = preName;
                }
                if (key == "Visible")
                {
                    String previsible = value;
                    ChangedProperties[key] = this.isVisible.ToString();
                    // Boolean.Parse accepts the True/False text written by bool.ToString in
                    // UnDoRecordPrePropertyValues; any other text throws FormatException.
                    this.isVisible = Boolean.Parse(previsible);
                }
            }

        }

        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            // Undoing a creation removes the group from the manager, which also raises its
            // deleteGroupHandler. Arguments of the wrong type make this a no-op.
            if (cliObject == null || !(cliObject is SGroup))
            {
                return;
            }

            if (cliParentObject == null || !(cliParentObject is SGroupManager))
            {
                return;
            }

            // 从组列表中移除该组
            ((SGroupManager)cliParentObject).EraseGroup((SGroup)cliObject);
        }

        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            // Undoing a deletion re-adds the group under its existing ID. If that ID is already
            // taken, AddGroup returns false and nothing changes.
            if (cliObject == null || !(cliObject is SGroup))
                return;

            if (cliParentObject == null || !(cliParentObject is SGroupManager))
                return;

            // 重新将组加入列表中
            ((SGroupManager)cliParentObject).AddGroup((SGroup)cliObject);
        }

        public override Dictionary<String, String> UnDoRecordPrePropertyValues()
        {
            Dictionary<String, String> prePropertyValues = new Dictionary<String, String>();

            prePropertyValues.Add("Name", Name);

            prePropertyValues.Add("Visible", isVisible.ToString());

            return prePropertyValues;
        }

        public override Dictionary<String, String> UnDoCheckChangedPropertyValues(Dictionary<String, String> prePropertyValues)
        {
            if (prePropertyValues == null)
            {
                return null;
            }
            Dictionary<String, String> changedPropertyValue = new Dictionary<string, string>();
            // Only entries whose recorded value differs from the current value are returned, with
            // the old value. For example, recorded Name "A" and current Name "B" gives {Name: A},
            // and no change gives an empty dictionary.
            foreach (KeyValuePair<String, String> item in prePropertyValues)
            {
                if (item.Key == "Name")
                {
                    if (item.Value != Name)
                    {
                        changedPropertyValue.Add(item.Key, item.Value);
                    }
                }
                else if (item.Key == "Visible")
                {
                    if (item.Value != isVisible.ToString())
                    {
                        changedPropertyValue.Add(item.Key, item.Value);
                    }
                }
            }
            return changedPropertyValue;
        }
    }
}
