/*
 * Stands in for the native engine's section (clipping) planes and their manager (M3D.SectionManager,
 * SectionPlane) as M3DCLI calls them. Nothing is clipped and no plane is created or added. The manager
 * functions may be handed a null manager, so they keep nothing; plane getters return the value last
 * set through their setter, or zero.
 */
using System;

public static unsafe partial class M3D
{
    public struct SectionManager { }

    public struct SectionPlane
    {
        public bool m_bVisible;
        public ulong m_ownerId;
        public bool m_bShowCappingPlane;
        public bool m_bShowClipPlane;
        public Vector3 m_normal;
        public Vector3 m_center;
    }
}

public static unsafe partial class M3DHelpMethod
{
    public static M3D.SectionManager* sectionManager_GetManager(SVIEW.View* view) { return null; }
    public static void sectionManager_openThreePlaneSection(M3D.SectionManager* manager) { }
    public static void sectionManager_resetThreePlaneSection(M3D.SectionManager* manager) { }
    public static void sectionManager_closeAllSectionPlanes(M3D.SectionManager* manager) { }
    public static void sectionManager_showAxisDragger(M3D.SectionManager* manager) { }
    public static void sectionManager_showRotateDragger(M3D.SectionManager* manager) { }
    public static void sectionManager_clearDraggerList(M3D.SectionManager* manager) { }
    public static bool sectionManager_setDraggerVisiable(M3D.SectionManager* manager, int id, bool visible) { return false; }
    public static bool sectionManager_IsEnableXYPlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetEnableXYPlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsEnableXZPlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetEnableXZPlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsEnableYZPlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetEnableYZPlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsShowPlaneRect(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_setShowPlaneRect(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsShowClipPlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetShowClipPlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsShowCappingPlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetShowCappingPlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_IsReversePlane(M3D.SectionManager* manager) { return false; }
    public static void sectionManager_SetReversePlane(M3D.SectionManager* manager, bool value) { }
    public static bool sectionManager_removePlane(M3D.SectionManager* manager, M3D.SectionPlane* plane) { return false; }
    public static M3D.SectionPlane* sectionManager_indexPlane(M3D.SectionManager* manager, int id) { return null; }
    public static M3D.SectionPlane* sectionManager_addPlane(M3D.SectionManager* manager, M3D.SectionPlane* plane, ulong normal, ulong point) { return null; }
    public static void sectionManager_setSectionSelectable(M3D.SectionManager* manager, bool selectable) { }

    public static bool sectionPlane_isVisible(M3D.SectionPlane* plane) { return plane->m_bVisible; }
    public static void sectionPlane_setVisible(M3D.SectionPlane* plane, bool visible) { plane->m_bVisible = visible; }
    public static ulong sectionPlane_getOwnerId(M3D.SectionPlane* plane) { return plane->m_ownerId; }
    public static void sectionPlane_setOwnerId(M3D.SectionPlane* plane, ulong id) { plane->m_ownerId = id; }
    public static bool sectionPlane_getShowCappingPlane(M3D.SectionPlane* plane) { return plane->m_bShowCappingPlane; }
    public static void sectionPlane_setShowCappingPlane(M3D.SectionPlane* plane, bool show) { plane->m_bShowCappingPlane = show; }
    public static bool sectionPlane_getShowClipPlane(M3D.SectionPlane* plane) { return plane->m_bShowClipPlane; }
    public static void sectionPlane_setShowClipPlane(M3D.SectionPlane* plane, bool show) { plane->m_bShowClipPlane = show; }
    public static float* sectionPlane_getNormal(M3D.SectionPlane* plane) { return &plane->m_normal.m_x; }
    public static float* sectionPlane_getCenterPoint(M3D.SectionPlane* plane) { return &plane->m_center.m_x; }
}
