/*
 * Keeps the document's pivots in a dictionary keyed by pivot ID, each pivot holding its assembly
 * nodes keyed by node ID, plus one selected pivot. GetPivotManager hands out a lazily created
 * shared instance, while the public constructor can still make separate ones. Pivots are created
 * from models or added whole, as SPivotReader does, then filled, emptied, renamed, erased or found
 * by their node IDs. Most methods catch any exception and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIROVIA.SView.SViewExtension.Pivot
{
    //*@brief:SViewPivotManager-...
    //*@functions:...
    //*@version:2.0.0.0.0
    public class SPivotManager
    {
        #region CONSTRUCTOR

        //@brief:Initializing methods.
        public SPivotManager()
        {
            //1.Settings members...
            PivotArray = new Dictionary<UInt64, SPivot>();
        }


        #endregion


        #region PROPERTIES

        //2.Properties...
        public string SVersion { get; set; }
        /// <summary>
        /// Entries are keyed by the pivot's ID, which ReNamePivot and ErasePivot(SPivot) use for
        /// lookup.
        /// </summary>
        public Dictionary<UInt64,SPivot> PivotArray{ get; set; }


        #endregion


        #region VARIABLES

        //3.Private members...
        //Define singleton pivotManager...
        private static SPivotManager _pivotManager = null;
        /// <summary>
        /// Set by SetCurrentPivot; it is not checked against PivotArray and stays set after the
        /// pivot is erased.
        /// </summary>
        private SPivot _curPivot; 


        #endregion

        #region METHODS

        //@brief:GetPivotManager method...
        public static SPivotManager GetPivotManager()
        {
            // Created on the first call; later calls return the same instance.
            if( _pivotManager == null)
            {
                _pivotManager = new SPivotManager();
            }
            return _pivotManager;

        }//end GetPivotManager method...


        /// <summary>
        /// Rename pivotName.
        /// </summary>
        public bool ReNamePivot(SPivot pivot)
        {
            try
            {
                // Copies only the name onto the stored pivot with the same ID; an unknown ID
                // throws KeyNotFoundException and yields false.
                PivotArray[pivot.ID].Name = pivot.Name;
            }
            catch(Exception)
            {
                return false;
            }
            return true;            
        }


        //@brief:AddPivot method...
        //@descriptions:AddPivot()
        //1.Proxy bool AddPivot(&pivot,list<SModel>)
        //2.Proxy bool AddPivot(&pivot,list<SModel>,string)
        //3.Proxy bool AddPivot(pivot)...
        public bool AddPivot(ref SPivot retPivot, List<M3DCLI.SModel> models,string pivotName)
        {
            try
            {   //1.Define...
                SPivot pivot = new SPivot();
                //2.
                pivot.IsVisible = true;
                // Running number from the count before adding: base name "Pivot" with two pivots
                // stored gives "Pivot3"; after an erase the number can repeat an existing name.
                pivot.Name = pivotName + (getPivotSize() + 1).ToString();

                //3.
                foreach (var model in models)
                {
                    SAssemblyNode node = new SAssemblyNode(model);
                    // A duplicate NodeID among the models, or a pivot ID already present, throws
                    // before retPivot is assigned, so the method returns false and the caller's
                    // variable keeps its old value.
                    pivot.AssemblyNodeArray.Add(node.NodeID, node);
                }
                //4.
                PivotArray.Add(pivot.ID, pivot);
                retPivot = pivot;

            }
            catch (Exception)
            {
                return false;
            }//try-catch...
            return true;
        }//AddPivot1-


        /// <param name="matrix">
        /// struct e.g 19602;77.0000 -2584.6667 0.0000;1.0 1.0 1.0
        /// </param>
        public bool AddPivot(ref SPivot retPivot, List<M3DCLI.SModel> models, string matrix,
                             string pivotName)
        {
            try
            {   //1.Define...
                SPivot pivot = new SPivot();
                // Same steps as the first overload, except that the matrix text is stored on the
                // pivot unchanged.
                pivot.Matrix = matrix;
                //2.
                pivot.IsVisible = true;
                pivot.Name = pivotName + (getPivotSize() + 1).ToString();
                //3.
                foreach (var model in models)
                {
                    SAssemblyNode node = new SAssemblyNode(model);
                    pivot.AssemblyNodeArray.Add(node.NodeID, node);
                }
                //4.
                PivotArray.Add(pivot.ID, pivot);
                retPivot = pivot;
            }
            catch (Exception)
            {
                return false;
            }//try-catch...

            return true;
        } //AddPivot3-



        public bool AddPivot(SPivot pivot)
        {
            try
            {   //1.
                UInt64 ulPivotKey = pivot.ID;
                // Dictionary.Add throws on an existing ID, so a duplicate is rejected with false
                // and the stored pivot is kept.
                PivotArray.Add(ulPivotKey, pivot);
            }
            catch (Exception)
            {
                return false;
            }//try-catch...
            return true;
        }//AddPivot2-



        //@brief:ErasePivot method...
        public bool ErasePivot(UInt64 pivotID)
        {
            try
            {   //1.
                // Dictionary.Remove does not throw on an unknown key, so this returns true even
                // when nothing was removed.
                PivotArray.Remove(pivotID);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }//ErasePivot1-

        public bool ErasePivot(SPivot pivot)
        {
            try
            {   //1.Remove node from map...
                // Removes by the pivot's ID, not by reference; a null pivot throws and yields
                // false.
                PivotArray.Remove(pivot.ID);
            }
            catch (Exception)
            {
                return false;
            }//try-catch...
            return true;
        }//ErasePivot2- 



        public bool ClearPivotArray()
        {
           try{
               PivotArray.Clear();
           }
           catch(Exception ex)
           {
               return false;
           }
           return true;
        }



        public bool AddNodeToPivot( UInt64 sID, SAssemblyNode node)
        {
            try
            {
                // Indexer assignment replaces a node with the same NodeID instead of failing; an
                // unknown pivot ID throws and yields false with ParentID untouched.
                PivotArray[sID].AssemblyNodeArray[node.NodeID] = node ;
                node.ParentID = sID;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }//AddNodeToPSet1-

        public bool AddNodeToPivot(UInt64 sID, List<SAssemblyNode> nodeArray)
        {
            try
            {
                // Stops at the first failure; nodes added before it stay in the pivot.
                foreach (SAssemblyNode node in nodeArray)
                {
                    if (!AddNodeToPivot(sID, node))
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
        }//AddNodeToPSet2-

        /// <summary>
        /// An unknown pivot ID gives false; an unknown node ID is ignored and still gives true.
        /// </summary>
        public bool EraseNodeToPivot(UInt64 sID, UInt64 nodeID)
        {
            try
            {   //Find target set...
                //Erase exchange pivot in the target set...
                PivotArray[sID].AssemblyNodeArray.Remove(nodeID);

            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }//EraseNodeToPivot-1

        public bool EraseNodeToPivot(UInt64 sID, List<UInt64> nodeIDArray)
        {
            try
            {
                // Stops at the first failure, keeping removals already made.
                foreach (UInt64 nodeId in nodeIDArray)
                {
                    //Find target set...
                    //Erase exchange pivot in the target set...
                    if (!EraseNodeToPivot(sID, nodeId))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }//EraseNodeToPivot-2


        public int getPivotSize()
        {
            return PivotArray.Count();

        }//end getPivotSize method...

        public Dictionary<UInt64,SPivot> getPivotArray()
        {
            // Returns the live dictionary, so callers' changes act on the manager directly.
            return PivotArray;

        }//end getPivotArray method...


        //@brief:SetCurrentPivot method...
        public void SetCurrentPivot(SPivot pivot)
        {
            _curPivot = pivot;

        }//end SetCurrentPivot method...


        //@brief:GetCurrentPivot method...
        public SPivot GetCurrentPivot()
        {
            return _curPivot;

        }//end GetCurrentPivot method...

        //@brief:GetPivotByNodeID method...
        public SPivot GetPivotByNodeID(string strObjNodeID)
        {
            SPivot foundPivot = null;
            // Keys are copied once so each pivot can be read by index in the dictionary's
            // enumeration order.
            List<UInt64> keyList = new List<UInt64>(PivotArray.Keys);
            for (int i = 0; i < PivotArray.Count; i++)
            {
                string nodeIDs = "";
                SPivot pivot = PivotArray[keyList[i]];
                Dictionary<UInt64, SAssemblyNode> nodeArray = pivot.AssemblyNodeArray;
                List<UInt64> nodeKeyList = new List<UInt64>(nodeArray.Keys);
                for (int j = 0; j < nodeArray.Count; j++)
                {
                    SAssemblyNode node = nodeArray[nodeKeyList[j]];
                    // Joins node IDs with commas in enumeration order: nodes 5 then 9 give "5,9",
                    // which matches only the exact argument "5,9", not "9,5" or "5, 9". A pivot
                    // without nodes gives "", matching an empty argument.
                    if (j != nodeArray.Count - 1)
                    {
                        nodeIDs += node.NodeID + ",";
                    }
                    else
                    {
                        nodeIDs += node.NodeID;
                        break;
                    }
                }//inner for...

                // The first pivot whose joined IDs equal the argument is returned; null when none
                // does.
                if (nodeIDs == strObjNodeID)
                {
                    foundPivot = pivot;
                    break;
                }
            }//outer for...
            return foundPivot;
        }//end GetPivotByNodeID method...


        #endregion
    }
}
