/*
 * Holds one pivot record: a name, a matrix string, visibility and selection flags, and a map of
 * assembly nodes keyed by node ID. It takes part in undo through the CLIUnDoObject overrides in
 * three steps. UnDoRecordPrePropertyValues captures Name and Matrix,
 * UnDoCheckChangedPropertyValues keeps the entries that differ afterwards, and UnDoEditRestore
 * swaps those stored values with the current ones. Undoing a create or a delete removes the pivot
 * from, or re-adds it to, the SPivotManager passed in as the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using M3DCLI;
using SyriNex;
using UnDoCLI;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Pivot
{
    public class SPivot : CLIUnDoObject
    {
        /// <summary>
        /// Each new pivot starts unselected with an empty node map and draws its ID from the shared
        /// static counter.
        /// </summary>
        public SPivot()
        {
            IsSelected = false;
            AssemblyNodeArray = new Dictionary<UInt64, SAssemblyNode>();
            AllotPivotID();
        }

        /// <summary>
        /// …˙≥…ID
        /// </summary>
        public void AllotPivotID()
        {
            // Interlocked.Increment bumps the shared counter atomically, and only the result is
            // reduced modulo 65536. IDs therefore stay in 0..65535 while the counter itself keeps
            // growing. For example, a counter at 65535 becomes 65536 and yields ID 0, so IDs
            // repeat after 65536 allocations.
            ID = Convert.ToUInt64(System.Threading.Interlocked.Increment(ref s_lastPivotID) % 65536);
        }

        //SPivotReader reads the ID as UInt16
        private static long s_lastPivotID = DateTime.Now.Ticks % 65536;


        public bool IsVisible
        {
            get;
            set;
        }
        public UInt64 ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Matrix
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public Dictionary<UInt64, SAssemblyNode> AssemblyNodeArray
        {
            get;
            set;
        }

        /// <summary>
        /// ∏˘æ›ID∑µªÿƒ≥¥˙<pre>SAssemblyNode</pre> π‘™
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SAssemblyNode GetNodeById(UInt64 id)
        {
            SAssemblyNode node = null;
            // TryGetValue leaves node null when the ID is absent, so callers get null rather than
            // an exception.
            AssemblyNodeArray.TryGetValue(id, out node);
            return node;
        }

        /// <summary>
        /// Undo-Redo‖ÿ–¥∫Ø ˝Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <param name="ChangedProperties"></param>
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            if (ChangedProperties == null) return;
            // Each pass fetches a pair by position and writes the current property value back
            // under the same key. After the loop the dictionary holds the values just replaced, so
            // passing it in again reverses the step.
            for (int i = 0; i < ChangedProperties.Count; ++i)
            {
                KeyValuePair<string, string> pair = ChangedProperties.ElementAt(i);
                string key = pair.Key, value = pair.Value;
                if (key == "Name")
                {
                    // Example: Name is "B" and the dictionary holds "Name"="A"; afterwards Name is
                    // "A" and the dictionary holds "B". Keys other than Name and Matrix are left
                    // untouched.
                    ChangedProperties[key] = this.Name;
                    this.Name = value;
                }
                if(key == "Matrix")
                {
                    ChangedProperties[key] = this.Matrix;
                    this.Matrix = value;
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
            // Anything other than an SPivot with an SPivotManager parent is ignored.
            if (cliObject == null) return;
            if (!(cliObject is SPivot)) return;
            if (cliParentObject == null) return;
            if (!(cliParentObject is SPivotManager)) return;
            SPivot pivot = (SPivot)cliObject;
            SPivotManager pivotManager = (SPivotManager)cliParentObject;
            pivotManager.ErasePivot(pivot);
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏(…æ≥˝) ˝Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null) return;
            if (!(cliObject is SPivot)) return;
            if (cliParentObject == null) return;
            if (!(cliParentObject is SPivotManager)) return;
            SPivot pivot = (SPivot)cliObject;
            SPivotManager pivotManager = (SPivotManager)cliParentObject;
            // The same pivot object, with its existing ID, is put back into the manager.
            pivotManager.AddPivot(pivot);
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏¬ºœ÷–Ë“™µΩ ˝æ›Õ¨≤Ω£¨±∏∑›
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // Only Name and Matrix are snapshotted; visibility, selection state and nodes are
            // outside undo.
            return new Dictionary<string, string>() { 
                    {"Name",this.Name}, 
                    {"Matrix",this.Matrix},
                                            };
        }
        /// <summary>
        /// Undo-Redo∑¥…Ë±∏±»Ωœ ˝æ›–Ë“™±‰ªØµƒ Ù–‘£¨±∏∑›
        /// </summary>
        /// <param name="prePropertyValues"></param>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // A null snapshot gives null, and an empty dictionary means nothing changed. Each kept
            // entry carries the old value, ready for UnDoEditRestore.
            if (prePropertyValues == null) return null;
            Dictionary<string, string> changedPairs = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in prePropertyValues)
            {
                if (pair.Key == "Name")
                {
                    if (pair.Value != Name)// «∑Ò∏¸Ãÿ
                    {
                        changedPairs.Add(pair.Key, pair.Value);
                    }
                }
                else if (pair.Key == "Matrix")
                {
                    if (pair.Value != Matrix)// «∑Ò∏¸Ãÿ
                    {
                        changedPairs.Add(pair.Key, pair.Value);
                    }
                }
            }
            return changedPairs;
        }
    }
}
