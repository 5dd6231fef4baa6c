/*
 * Tracks the PMI data of the view's top model and keeps the view's NativeShapeManager cache in
 * step with that list. InitDefaultPMis loads and caches the model's PMIs, and the removal methods
 * uncache entries as they leave the list.
 */
using M3DCLI;
using System.Collections;
using System.Collections.Generic;

namespace MIROVIA.SView.Base.Extern
{
    public class SPMIManager
    {
        private SViewControl viewControl;
        private List<SPMIData> pmis = new List<SPMIData>();

        public SPMIManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                this.ViewControl = viewControl;
            }

        }

        public void InitDefaultPMis()
        {
            // Loads only when the list is empty, so repeated calls neither reload nor cache twice.
            if (pmis == null || pmis.Count == 0)
            {
                pmis = new List<SPMIData>();
                ArrayList list = viewControl.GetTopModel().GetPMIList();
                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        // ArrayList.ToArray(Type) throws if any element is not an SPMIData.
                        SPMIData[] temp = list.ToArray(typeof(SPMIData)) as SPMIData[];
                        this.pmis = new List<SPMIData>(temp);
                        foreach (SPMIData data in pmis)
                        {
                            ViewControl.NativeShapeManager.Cache(data, true);
                        }
                    }

                }
            }

        }

        public void RemoveAllPMIs()
        {
            // Uncaches every entry and clears the list, but the PMIs stay in the top model, unlike
            // with RemovePMI.
            foreach (SPMIData data in pmis)
            {
                ViewControl.NativeShapeManager.UnCache(data, true);
            }

            pmis.Clear();
        }

        public SPMIData CreatePMI()
        {
            return null;
        }

        public void RemovePMI(SPMIData pmiData)
        {
            if (pmiData != null)
            {
                // Removes the PMI from the model by ID and from the cache. The list removal below
                // runs even for null, where it changes nothing unless null is in the list.
                ViewControl.GetTopModel().RemoveModelPMI((int)pmiData.GetID());
                ViewControl.NativeShapeManager.UnCache(pmiData, true);
            }
            pmis.Remove(pmiData);
        }

        public void AddPMI(SPMIData pmiData)
        {
        }

        public SViewControl ViewControl
        {
            get { return viewControl; }
            set { viewControl = value; }
        }


        public List<SPMIData> Pmis
        {
            set { pmis = value; }
            get { return pmis; }
        }

    }
}
