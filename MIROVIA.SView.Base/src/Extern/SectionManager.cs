/*
 * Wraps the native section-plane manager for one view and keeps a managed list of the planes it
 * has accepted. A plane goes to the native manager first, and only on success is it cached with
 * the view's NativeShapeManager and listed. Removal undoes selection, cache and native
 * registration. Toggle properties store a local flag, push it to the native manager and refresh
 * the view, while the three-plane and dragger commands forward directly. The constructor's view
 * control supplies both the native viewer and the shape cache, so it must be non-null before most
 * members are used.
 */
namespace MIROVIA.SView.Base.Extern
{
    using M3DCLI;
    using System;
    using System.Collections.Generic;

    public class SectionManager
    {
        /// <summary>
        /// Created only when the constructor receives a view control; it stays null otherwise.
        /// </summary>
        private CLISectionManager cliModelManager;
        private int _setionNameNumber = 1;
        /// <summary>
        /// These flags start true locally, and the constructor does not send them to the native
        /// manager, so each getter reports its local value until its setter has run.
        /// </summary>
        private bool _enableXY = true;
        private bool _enableXZ = true;
        private bool _enableYZ = true;
        private bool _ShowPlaneRect = true;
        private bool _ShowClipPlane = true;
        private bool _ShowCappingPlane = true;
        private bool _ReverseClipPlane = true;
        private SViewControl viewControl;
        /// <summary>
        /// Planes accepted by AddPlane, without duplicates; Clear and RemovePlane keep it in step
        /// with the native manager.
        /// </summary>
        private List<SSectionPlane> sectionPlanes = new List<SSectionPlane>();

        public SectionManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                this.cliModelManager = new CLISectionManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
            }
        }

        /// <summary>
        /// The native add decides the outcome, and on failure nothing is cached or listed. Contains
        /// prevents a second list entry for the same plane, although the cache call still runs
        /// again.
        /// </summary>
        public bool AddPlane(SSectionPlane plane)
        {
            bool added = this.cliModelManager.AddPlane(plane);
            if (added)
            {
                this.viewControl.NativeShapeManager.Cache(plane, false);
                if ((plane != null) && !this.sectionPlanes.Contains(plane))
                {
                    this.SectionPlanes.Add(plane);
                }
            }
            return added;
        }

        /// <summary>
        /// Uncaches and natively removes each listed plane before emptying the list, then drops the
        /// native dragger list.
        /// </summary>
        public void Clear()
        {
            foreach (SSectionPlane plane in this.sectionPlanes)
            {
                this.viewControl.NativeShapeManager.UnCache(plane, true);
                this.cliModelManager.RemovePlane(plane);
            }
            this.sectionPlanes.Clear();
            this.cliModelManager.ClearDraggerList();
        }

        public void CloseAllSectionPlanes()
        {
            this.cliModelManager.CloseAllSectionPlanes();
            this.viewControl.Refresh();
        }

        /// <summary>
        /// Linear search returning the first plane with the given create ID, or null when none
        /// matches.
        /// </summary>
        public SSectionPlane GetPlaneByCreateID(ulong createID)
        {
            SSectionPlane foundPlane = null;
            foreach (SSectionPlane plane in this.sectionPlanes)
            {
                if (plane.GetCreateId() == createID)
                {
                    foundPlane = plane;
                    break;
                }
            }
            return foundPlane;
        }

        public void OpenThreePlaneSection()
        {
            this.cliModelManager.OpenThreePlaneSection();
            this.viewControl.Refresh();
        }

        /// <summary>
        /// Selection and cache are cleared before the native removal, whatever its result. The list
        /// entry is dropped only when the native side reports success.
        /// </summary>
        public bool RemovePlane(SSectionPlane plane)
        {
            this.viewControl.Selector.RemoveShape(plane);
            this.viewControl.NativeShapeManager.UnCache(plane, true);
            bool removed = this.cliModelManager.RemovePlane(plane);
            if (removed && this.SectionPlanes.Contains(plane))
            {
                this.SectionPlanes.Remove(plane);
            }
            return removed;
        }

        public void ResetThreePlaneSection()
        {
            this.cliModelManager.ResetThreePlaneSection();
            this.viewControl.Refresh();
        }

        public bool SetDraggerVisiable(int id, bool visiable)
        {
            return this.cliModelManager.SetDraggerVisiable(id, visiable);
        }

        /// <summary>
        /// Null-guarded, so it does nothing when the constructor got no view control.
        /// </summary>
        public void SetSectionSelectable(bool table)
        {
            if (this.cliModelManager != null)
            {
                this.cliModelManager.SetSectionSelectable(table);
            }
        }

        /// <summary>
        /// Sends the flag without updating the local field or refreshing, so ShowCappingPlane can
        /// afterwards report a different value.
        /// </summary>
        public void SetShowCappingPlane(bool bShow)
        {
            if (this.cliModelManager != null)
            {
                this.cliModelManager.SetShowCappingPlane(bShow);
            }
        }

        public void ShowAxisDragger()
        {
            this.cliModelManager.ShowAxisDragger();
            this.viewControl.Refresh();
        }

        public void ShowRotateDragger()
        {
            this.cliModelManager.ShowRotateDragger();
            this.viewControl.Refresh();
        }

        /// <summary>
        /// Each toggle setter stores the flag, forwards it and refreshes. Setting the same value
        /// again still makes a native call and a refresh.
        /// </summary>
        public bool EnableXYSection
        {
            get
            {
                return this._enableXY;
            }
            set
            {
                this._enableXY = value;
                this.cliModelManager.SetEnableXY(value);
                this.viewControl.Refresh();
            }
        }

        public bool EnableXZSection
        {
            get
            {
                return this._enableXZ;
            }
            set
            {
                this._enableXZ = value;
                this.cliModelManager.SetEnableXZ(value);
                this.viewControl.Refresh();
            }
        }

        public bool EnableYZSection
        {
            get
            {
                return this._enableYZ;
            }
            set
            {
                this._enableYZ = value;
                this.cliModelManager.SetEnableYZ(value);
                this.viewControl.Refresh();
            }
        }

        public bool ReverseClipPlane
        {
            get
            {
                return _ReverseClipPlane;
            }
            set
            {
                _ReverseClipPlane = value;
                this.cliModelManager.SetReversePlane(_ReverseClipPlane);
                this.viewControl.Refresh();
            }
        }

        public bool ShowCappingPlane
        {
            get
            {
                return _ShowCappingPlane;
            }
            set
            {
                _ShowCappingPlane = value;
                this.cliModelManager.SetShowCappingPlane(_ShowCappingPlane);
                this.viewControl.Refresh();
            }
        }

        public bool ShowClipPlane
        {
            get
            {
                return _ShowClipPlane;
            }
            set
            {
                _ShowClipPlane = value;
                this.cliModelManager.SetShowClipPlane(_ShowClipPlane);
                this.viewControl.Refresh();
            }
        }

        public bool ShowPlaneRect
        {
            get
            {
                return _ShowPlaneRect;
            }
            set
            {
                _ShowPlaneRect = value;
                this.cliModelManager.SetShowPlaneRect(_ShowPlaneRect);
                this.viewControl.Refresh();
            }
        }

        public int SetionNameNumber
        {
            get
            {
                return this._setionNameNumber;
            }
            set
            {
                this._setionNameNumber = value;
            }
        }

        /// <summary>
        /// The setter swaps the whole list, and later AddPlane, RemovePlane and Clear work on the
        /// new one. Planes held only in the old list stay registered natively.
        /// </summary>
        public List<SSectionPlane> SectionPlanes
        {
            get
            {
                return this.sectionPlanes;
            }
            set
            {
                this.sectionPlanes = value;
            }
        }

        /// <summary>
        /// Replacing the view control here does not rebuild the native manager, which stays bound
        /// to the viewer given at construction.
        /// </summary>
        public SViewControl ViewControl
        {
            get
            {
                return this.viewControl;
            }
            set
            {
                this.viewControl = value;
            }
        }
    }
}
