/*
 * Wraps a model as a pivot tree node and plugs it into the undo framework through the
 * CLIUnDoObject overrides. A snapshot from UnDoRecordPrePropertyValues is compared with the
 * current state by UnDoCheckChangedPropertyValues. The difference is then replayed by
 * UnDoEditRestore, which swaps old and current values. Undoing a creation or a deletion removes or
 * re-adds the node in an SPivotManager under its ParentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using M3DCLI;
using SyriNex;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Pivot
{
    public class SAssemblyNode : CLIUnDoObject
    {
        /// <summary>
        /// Starts the node selected and visible; ParentID stays 0 until a caller sets it.
        /// </summary>
        public SAssemblyNode(SModel model)
        {
            NodeID = (UInt64)model.GetSVLId();
            NodeName = model.GetName();
            IsSelected = true;
            IsVisible = true;
        }

        public SAssemblyNode()
        {
        }

        public UInt64 NodeID
        {
            get;
            set;
        }

        public string NodeName
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get;
            set;
        }

        public UInt64 ParentID
        {
            get;
            set;
        }

        /// <summary>
        /// Undo-Redo‖ÿ–¥∫Ø ˝Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <param name="ChangedProperties"></param>
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            if (ChangedProperties == null) return;
            // Rewrites values in place by index, so afterwards the dictionary holds the values
            // just replaced and the same call can reverse the step again.
            for (int i = 0; i < ChangedProperties.Count; ++i)
            {
                KeyValuePair<string, string> pair = ChangedProperties.ElementAt(i);
                string key = pair.Key, value = pair.Value;
                if (key == "Name")
                {
                    // The current name goes into the dictionary and the stored name becomes
                    // current; other keys are left untouched.
                    ChangedProperties[key] = this.NodeName;
                    this.NodeName = value;
                }
            }
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏(¥¥Ω®) ˝Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            // Acts on the node passed in, not on this, and does nothing unless both arguments have
            // the expected types.
            if (cliObject == null) return;
            if (!(cliObject is SAssemblyNode)) return;
            if (cliParentObject == null) return;
            if (!(cliParentObject is SPivotManager)) return;
            SAssemblyNode node = (SAssemblyNode)cliObject;
            SPivotManager pivotManager = (SPivotManager)cliParentObject;
            pivotManager.EraseNodeToPivot(node.ParentID, node.NodeID);
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏(…æ≥˝) ˝Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            // Same type checks as above; the same node object goes back under its recorded parent.
            if (cliObject == null) return;
            if (!(cliObject is SAssemblyNode)) return;
            if (cliParentObject == null) return;
            if (!(cliParentObject is SPivotManager)) return;
            SAssemblyNode node = (SAssemblyNode)cliObject;
            SPivotManager pivotManager = (SPivotManager)cliParentObject;
            pivotManager.AddNodeToPivot(node.ParentID, node);
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏¬ºœ÷–Ë“™µΩ ˝æ›Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // The Name key must match the string tested in the compare and restore methods.
            return new Dictionary<string, string>() { 
                    {"Name",this.NodeName},
                                            };
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏±»Ωœ ˝æ›–Ë“™±‰ªØµƒ Ù–‘£¨±∏∑›
        /// </summary>
        /// <param name="prePropertyValues"></param>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // Returns the pre-edit value of each property that now differs: pre {Name: A} with
            // NodeName B gives {Name: A}, which UnDoEditRestore sets back while storing B. An
            // unchanged name gives an empty dictionary, and null input gives null.
            if (prePropertyValues == null) return null;
            Dictionary<string, string> changedPairs = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in prePropertyValues)
            {
                if (pair.Key == "Name")
                {
                    if (pair.Value != NodeName)// «∑Ò∏¸Ãÿ
                    {
                        changedPairs.Add(pair.Key, pair.Value);
                    }
                }
            }
            return changedPairs;
        }
    }
}
