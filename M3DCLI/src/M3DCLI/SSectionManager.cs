/*
 * Wraps native cross-section objects. SSectionPlane stands for one plane, either as a normal and
 * point given in managed code or as a pointer to a native plane. Its native-backed methods act
 * only once that pointer is set. CLISectionManager gets the viewer's native section manager once
 * and forwards calls that open, reset, enable and show the three axis planes and their draggers.
 * Its GetSectionPlane builds plane wrappers that RemovePlane can hand back.
 */
using System;
using SyriNex;
using System.Collections;
namespace M3DCLI
{
    public class SDraggerHandler
    {

        public SDraggerHandler()
        {
          

        }

        /// <summary>
        /// A default-constructed GCHandle is not allocated and refers to no object.
        /// </summary>
        static System.Runtime.InteropServices.GCHandle delegateHandle = new System.Runtime.InteropServices.GCHandle();

        /// <summary>
        /// Sets the dragger mode and axis of the viewer's touch handler.
        /// </summary>
        public static unsafe void SetMode(Viewer viewer, int mode)
        {
            if (viewer != null)
            {
                M3DHelpMethod.sTouchHandler_setDraggerMode(M3DHelpMethod.viewer_getTouchHandler(viewer.GetView()), mode);
            }
        }

        public static unsafe void SetAxis(Viewer viewer, int axis)
        {
            if (viewer != null)
            {
                M3DHelpMethod.sTouchHandler_setDraggerAxis(M3DHelpMethod.viewer_getTouchHandler(viewer.GetView()), axis);
            }
        }

        /// <summary>
        /// Clears the drag state kept by the viewer's touch handler (before a new drag mode starts).
        /// </summary>
        public static unsafe void ResetDragInfo(Viewer viewer)
        {
            if (viewer != null)
            {
                M3DHelpMethod.sTouchHandler_resetDragInfo(M3DHelpMethod.viewer_getTouchHandler(viewer.GetView()));
            }
        }

    }

    public class SSectionPlane : SShape, IDisposable
    {

        /// <summary>
        /// normalVector and point are set only by the managed constructor; a plane built from a
        /// native pointer returns null from GetNormalVector and GetPoint, and GetNormal reads the
        /// native plane instead.
        /// </summary>
        Vector3 normalVector;

        Vector3 point;
        /// <summary>
        /// Null for a plane built from a normal and point until SetSectionPlane attaches a native
        /// plane.
        /// </summary>
        unsafe M3D.SectionPlane* sectionPlane;
        ulong m_createId;
        /// <summary>
        /// Creates no native plane, so every native-backed method below does nothing or returns its
        /// default until SetSectionPlane is called.
        /// </summary>
        public SSectionPlane(Vector3 normalVector, Vector3 point)
        {
            this.normalVector = normalVector;
            this.point = point;
        }
        unsafe public SSectionPlane(M3D.SectionPlane* native)
        {
            sectionPlane = native;
        }
        public Vector3 GetNormalVector()
        {
            return normalVector;
        }

        public Vector3 GetPoint()
        {
            return point;
        }

        public virtual unsafe void SetVisible(bool visible)
        {
            M3D.SectionPlane* plane = sectionPlane;
            if (plane != null)
                M3DHelpMethod.sectionPlane_setVisible(plane, visible);
        }

        /// <summary>
        /// Reads as false when no native plane is attached.
        /// </summary>
        public virtual unsafe bool Visible()
        {
            M3D.SectionPlane* plane;
            bool visible = false;
            plane = sectionPlane;
            if (plane != null)
                visible = M3DHelpMethod.sectionPlane_isVisible(plane);
            return visible;
        }

    

        /// <summary>
        /// Replaces the pointer without releasing the previous native plane.
        /// </summary>
        public unsafe void SetSectionPlane(M3D.SectionPlane* native)
        {
            sectionPlane = native;
        }

        public unsafe M3D.SectionPlane* GetSectionPlane()
        {
            return sectionPlane;
        }


        /// <summary>
        /// These SShape members have no plane-specific behaviour: the getters return null, 0 or
        /// false, and the setters and restore methods do nothing.
        /// </summary>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual void SetColor(Color color)
        {
        }

        public virtual void SetAlpha(float alpha)
        {
        }

        public virtual void ResetAlpha()
        {
        }

        public virtual void RestoreColor()
        {
        }

        public virtual void RestoreAlpha()
        {
        }

        public virtual void Restore()
        {
        }

        public virtual ulong GetID()
        {
            return 0;
        }

        public virtual string GetName()
        {
            return null;
        }

        public virtual void SetName(string name)
        {
        }

        public virtual Color GetColor()
        {
            return null;
        }

        public virtual bool IsSelected()
        {
            return false;
        }

        public virtual void SetSelected(bool selected)
        {
        }
        /// <summary>
        /// delete shape
        /// </summary>
        public virtual bool Clear()
        {

            return false;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual int GetSVLId()
        {
            return 0;
        }

        /// <summary>
        /// The id is read from the native plane's owner id, and 0 is returned when no native plane
        /// is attached, so a stored 0 cannot be told apart from a missing plane.
        /// </summary>
        public virtual unsafe ulong GetCreateId()
        {
            M3D.SectionPlane* native = sectionPlane;
            if (native != null)
                return M3DHelpMethod.sectionPlane_getOwnerId(native);
            return 0;
        }

        /// <summary>
        /// The id is stored on the native plane as its owner id; with no native plane it is
        /// dropped.
        /// </summary>
        public virtual unsafe void SetCreateId(ulong id)
        {

            M3D.SectionPlane* native = sectionPlane;
            if (native != null)
                M3DHelpMethod.sectionPlane_setOwnerId(native, id);
        }

        /// <summary>
        /// normal vector of the native plane
        /// </summary>
        public unsafe Vector3 GetNormal()
        {
            Vector3 normalVector = new Vector3();
            M3D.SectionPlane* native = sectionPlane;
            if (native != null)
            {
                // The native call returns a float pointer read as three consecutive values x, y,
                // z, so it must point at least three floats; without a native plane the freshly
                // built Vector3 is returned unchanged.
                float* normal = M3DHelpMethod.sectionPlane_getNormal(native);
                normalVector.m_x = normal[0];
                normalVector.m_y = normal[1];
                normalVector.m_z = normal[2];
            }
            return normalVector;
        }

        /// <summary>
        /// A point on the native plane (the point it was placed through), read like GetNormal.
        /// </summary>
        public unsafe Vector3 GetCenterPoint()
        {
            Vector3 center = new Vector3();
            M3D.SectionPlane* native = sectionPlane;
            if (native != null)
            {
                float* point = M3DHelpMethod.sectionPlane_getCenterPoint(native);
                center.m_x = point[0];
                center.m_y = point[1];
                center.m_z = point[2];
            }
            return center;
        }

        /// <summary>
        /// set it show plane
        /// </summary>
        public unsafe void SetShowCappingPlane(bool flag)
        {
            M3D.SectionPlane* sPlane = sectionPlane;
            if (sPlane != null)
                M3DHelpMethod.sectionPlane_setShowCappingPlane(sPlane, flag);
        }

        /// <summary>
        /// get show plane
        /// </summary>
        public unsafe bool GetShowCappingPlane()
        {
            M3D.SectionPlane* sPlane;
            // Defaults to true when no native plane is attached, unlike Visible, which defaults to
            // false.
            bool showCappingPlane = true;
            sPlane = sectionPlane;
            if (sPlane != null)
                showCappingPlane = M3DHelpMethod.sectionPlane_getShowCappingPlane(sPlane);
            return showCappingPlane;
        }

        /// <summary>
        /// set it clip
        /// </summary>
        public unsafe void SetShowClipPlane(bool flag)
        {
            M3D.SectionPlane* sPlane = sectionPlane;
            if (sPlane != null)
                M3DHelpMethod.sectionPlane_setShowClipPlane(sPlane, flag);
        }

        /// <summary>
        /// get it clip
        /// </summary>
        public unsafe bool GetShowClipPlane()
        {
            M3D.SectionPlane* sPlane;
            // Also defaults to true without a native plane.
            bool showClipPlane = true;
            sPlane = sectionPlane;
            if (sPlane != null)
                showClipPlane = M3DHelpMethod.sectionPlane_getShowClipPlane(sPlane);
            return showClipPlane;
        }

        #region IDisposable member
        /// <summary>
        /// Destructer is empty, so disposing releases no native plane.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destructer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Destructer()
        {
        }
        #endregion
    }

    /// <summary>
    ///  We can use it manage three plane section
    ///  Such as open,close,set it showRectangle and so on
    /// </summary>
    public class CLISectionManager : IDisposable
    {

        Viewer m_view;
        /// <summary>
        /// Fetched from the view itself, while the other managers fetch theirs through the viewer's
        /// scene manager.
        /// </summary>
        unsafe M3D.SectionManager* m_sectionManager;

        public unsafe CLISectionManager(Viewer view)
        {
            m_sectionManager = M3DHelpMethod.sectionManager_GetManager(view.GetView());
        }

        /// <summary>
        /// The enable, display and reverse flags below read and write the state of the same native
        /// manager used here.
        /// </summary>
        public unsafe void OpenThreePlaneSection()
        {
            M3DHelpMethod.sectionManager_openThreePlaneSection(m_sectionManager);
        }
        public unsafe void ShowAxisDragger()
        {
            M3DHelpMethod.sectionManager_showAxisDragger(m_sectionManager);
        }
        public unsafe void ShowRotateDragger()
        {
            M3DHelpMethod.sectionManager_showRotateDragger(m_sectionManager);
        }

        /// <summary>
        ///  reset it three plane
        /// </summary>
        public unsafe void ResetThreePlaneSection()
        {
            M3DHelpMethod.sectionManager_resetThreePlaneSection(m_sectionManager);
        }

        /// <summary>
        /// It is XY plane section?
        /// </summary>
        public unsafe bool GetEnableXY()
        {
            return M3DHelpMethod.sectionManager_IsEnableXYPlane(m_sectionManager);
        }

        /// <summary>
        /// Set it XY plane section
        /// </summary>
        public unsafe void SetEnableXY(bool val)
        {
            M3DHelpMethod.sectionManager_SetEnableXYPlane(m_sectionManager, val);
        }


        /// <summary>
        ///  It's XZ plane section?
        /// </summary>
        public unsafe bool GetEnableXZ()
        {
            return M3DHelpMethod.sectionManager_IsEnableXZPlane(m_sectionManager);
        }

        /// <summary>
        /// Set it XZ plane section
        /// </summary>
        public unsafe void SetEnableXZ(bool val)
        {
            M3DHelpMethod.sectionManager_SetEnableXZPlane(m_sectionManager, val);
        }

        /// <summary>
        /// It's YZ plane section?
        /// </summary>
        public unsafe bool GetEnableYZ()
        {
            return M3DHelpMethod.sectionManager_IsEnableYZPlane(m_sectionManager);
        }

        /// <summary>
        /// Set it YZ plane section
        /// </summary>
        public unsafe void SetEnableYZ(bool val)
        {
            M3DHelpMethod.sectionManager_SetEnableYZPlane(m_sectionManager, val);
        }

        /// <summary>
        /// It's or Not show plane Rectangle
        /// </summary>
        public unsafe bool GetShowPlaneRect()
        {
            return M3DHelpMethod.sectionManager_IsShowPlaneRect(m_sectionManager);
        }

        public unsafe void SetShowPlaneRect(bool val)
        {
            M3DHelpMethod.sectionManager_setShowPlaneRect(m_sectionManager, val);
        }

        /// <summary>
        /// It's or Not Show clip plane
        /// </summary>
        public unsafe bool GetShowClipPlane()
        {
            return M3DHelpMethod.sectionManager_IsShowClipPlane(m_sectionManager);
        }

        public unsafe void SetShowClipPlane(bool val)
        {
            M3DHelpMethod.sectionManager_SetShowClipPlane(m_sectionManager, val);
        }

        /// <summary>
        /// It's or Not show capping plane
        /// </summary>
        public unsafe bool GetShowCappingPlane()
        {
            return M3DHelpMethod.sectionManager_IsShowCappingPlane(m_sectionManager);
        }

        public unsafe void SetShowCappingPlane(bool val)
        {
            M3DHelpMethod.sectionManager_SetShowCappingPlane(m_sectionManager, val);
        }

        /// <summary>
        /// It's or Not reverse plane
        /// </summary>
        public unsafe bool GetReversePlane()
        {
            return M3DHelpMethod.sectionManager_IsReversePlane(m_sectionManager);
        }

        public unsafe void SetReversePlane(bool val)
        {
            M3DHelpMethod.sectionManager_SetReversePlane(m_sectionManager, val);
        }

        public unsafe void CloseAllSectionPlanes()
        {
            M3DHelpMethod.sectionManager_closeAllSectionPlanes(m_sectionManager);
        }

        /// <summary>
        /// Returns false without calling the native manager when the plane has no native pointer;
        /// otherwise returns the native result.
        /// </summary>
        public unsafe bool RemovePlane(SSectionPlane plane)
        {
            bool removed = false;
            if (plane.GetSectionPlane() != null)
                removed = M3DHelpMethod.sectionManager_removePlane(m_sectionManager, plane.GetSectionPlane());

            return removed;
        }

        /// <summary>
        /// Adds the plane to the native manager: a plane built from a normal and point gets the
        /// native plane the manager makes for it. False when the manager adds nothing.
        /// </summary>
        public unsafe bool AddPlane(SSectionPlane plane)
        {
            M3D.SectionManager* manager = m_sectionManager;
            if (manager == null || plane == null)
                return false;
            Vector3 normal = plane.GetNormalVector();
            Vector3 point = plane.GetPoint();
            M3D.SectionPlane* native = M3DHelpMethod.sectionManager_addPlane(manager, plane.GetSectionPlane(),
                normal != null ? normal.Address() : 0uL, point != null ? point.Address() : 0uL);
            if (native == null)
                return false;
            plane.SetSectionPlane(native);
            return true;
        }

        public unsafe void SetSectionSelectable(bool selectable)
        {
            M3D.SectionManager* manager = m_sectionManager;
            if (manager != null)
                M3DHelpMethod.sectionManager_setSectionSelectable(manager, selectable);
        }

        /// <summary>
        /// The ID is passed to the native index lookup, and a wrapper is returned in every case, so
        /// callers check its GetSectionPlane for null to learn whether a plane was found.
        /// </summary>
        public unsafe SSectionPlane GetSectionPlane(int ID)
        {
            return new SSectionPlane(M3DHelpMethod.sectionManager_indexPlane(m_sectionManager, ID));
        }

        /// <summary>
        /// Returns the native result for the dragger with this id.
        /// </summary>
        public unsafe bool SetDraggerVisiable(int id, bool val)
        {
            return M3DHelpMethod.sectionManager_setDraggerVisiable(m_sectionManager, id, val);
        }

        /// <summary>
        /// The only method in this class that checks the manager pointer for null before calling
        /// it.
        /// </summary>
        public unsafe void ClearDraggerList()
        {
            M3D.SectionManager* manager = m_sectionManager;
            if (manager != null)
                M3DHelpMethod.sectionManager_clearDraggerList(manager);
        }

        #region IDisposable member

        /// <summary>
        /// Releases nothing; the native section manager is left untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
