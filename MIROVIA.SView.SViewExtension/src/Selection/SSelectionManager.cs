/*
 * Keeps the selections keyed by ID, normally reached through one lazily created shared instance.
 * It offers add, rename, erase and node-membership operations that report failure as false instead
 * of throwing. Removing a selection raises deleteSelectionHandler before the entry is dropped, so
 * subscribers can still look it up, while clearing the whole collection raises nothing. It also
 * stores the version text read from a selection file and a current-selection reference set by
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using M3DCLI;
using SyriNex;
using UnDoCLI;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Selection
{
    public class SSelectionManager
    {
        /// <summary>
        /// Backing field for GetSelectionManager; instances made through the public constructor do
        /// not share it.
        /// </summary>
        private static SSelectionManager _selectionManager;
        public Dictionary<UInt64, SSelection> SelectionArray
        {
            get;
            set;
        }
        public SSelectionManager()
        {
            SelectionArray = new Dictionary<ulong, SSelection>();
        }
        /// <summary>
        /// Set by SSelectionReader from the file's version field.
        /// </summary>
        public string SVersion
        {
            get;
            set;
        }
        private SSelection _curSelection;
        public event DeleteSelectionHandler deleteSelectionHandler;

        /// <summary>
        /// ªÒ»°Ω‰ ŒπÐ¿Ìµ•º˛
        /// </summary>
        /// <returns></returns>
        public static SSelectionManager GetSelectionManager()
        {
            // Created on the first call and returned on every later one.
            if (_selectionManager == null)
            {
                _selectionManager = new SSelectionManager();
            }
            return _selectionManager;
        }

        public bool ReNameSelection(SSelection selection)
        {
            try
            {
                // Only the name is copied onto the stored selection with the same ID; an unknown
                // ID throws KeyNotFoundException and yields false.
                this.SelectionArray[selection.ID].Name = selection.Name;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool AddSelection(List<SModel> models ,string selectionName)
        {
            try
            {
                SSelection selection = new SSelection();
                selection.isVisible = true;
                // The suffix is the current count plus one: with two selections and "Sel" the name
                // is "Sel3". After an erase, a new name can match an existing one.
                selection.Name = selectionName + (this.getSelectionSize()+1).ToString();
                foreach (SModel model in models)
                {
                    SAssemblyNode node = new SAssemblyNode(model);
                    // A duplicate NodeID makes Add throw, so false is returned before the
                    // selection is stored.
                    selection.AssemblyNodeArray.Add(node.NodeID, node);
                }
                // Stored last, so a failure above leaves the collection unchanged; an ID already
                // in use also returns false.
                this.SelectionArray.Add(selection.ID, selection);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool AddSelection(SSelection selection)
        {
            try
            {
                ulong selectionID = selection.ID;
                // Used by the reader and by undo of a delete. An existing ID makes Dictionary.Add
                // throw, so the old entry is kept and false is returned.
                this.SelectionArray.Add(selectionID, selection);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        public bool EraseSelection(ulong selectionID)
        {
            try
            {
                // The handler runs only for IDs that exist, and before removal; an absent ID still
                // returns true.
                if (SelectionArray.ContainsKey(selectionID))
                {
                    deleteSelectionHandler?.Invoke(selectionID);
                }
                this.SelectionArray.Remove(selectionID);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool EraseSelection(SSelection selection)
        {
            try
            {
                // This overload raises the event without checking membership. If a subscriber
                // throws, the entry is not removed and false is returned.
                deleteSelectionHandler?.Invoke(selection.ID);
                this.SelectionArray.Remove(selection.ID);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool ClearSelectionArray()
        {
            try
            {
                // No deleteSelectionHandler call is made for the selections cleared here.
                this.SelectionArray.Clear();
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool AddNodeToSelection(ulong sID, SAssemblyNode node)
        {
            try
            {
                // The indexer replaces a node with the same NodeID instead of failing. An unknown
                // sID throws and gives false before ParentID is set.
                this.SelectionArray[sID].AssemblyNodeArray[node.NodeID] = node;
                node.ParentID = sID;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool AddNodeToSelection(ulong sID, List<SAssemblyNode> nodeArray)
        {
            try
            {
                foreach (SAssemblyNode node in nodeArray)
                {
                    // Stops at the first failure; nodes already added stay in the selection.
                    if (!AddNodeToSelection(sID, node))
                    {
                        return false;
                    }
                    node.ParentID = sID;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool EraseNodeToSelection(ulong sID, ulong nodeID)
        {
            try
            {
                this.SelectionArray[sID].AssemblyNodeArray.Remove(nodeID);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        public bool EraseNodeToSelection(ulong sID, List<ulong> nodeIDArray)
        {
            try
            {
                foreach (ulong nodeId in nodeIDArray)
                {
                    // Each inner call catches its own errors, so this overload returns true even
                    // when sID is unknown.
                    EraseNodeToSelection(sID, nodeId);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        public int getSelectionSize()
        {
            return this.SelectionArray.Count();
        }

        public Dictionary<ulong, SSelection> getSelectionArray()
        {
            // Returns the live dictionary, so a caller's changes act on the manager directly.
            return this.SelectionArray;
        }

        public SSelection GetSelection(ulong id)
        {
            SSelection sel = null;
            SelectionArray.TryGetValue(id, out sel);
            return sel;
        }

        public void SetCurrentSelection(SSelection selection)
        {
            // Any reference is accepted, including null or a selection not in SelectionArray.
            _curSelection = selection;
        }

        public SSelection GetCurrentSelection()
        {
            return _curSelection;
        }
    }
}
