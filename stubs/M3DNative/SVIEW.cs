/*
 * Stands in for the native engine's view side (namespace SVIEW: the view, its touch handler and the
 * software model) and the view functions that 012_M3DCLI calls. Nothing is shown or navigated and
 * the functions keep nothing (the wrappers may hand them a null handler). The licence query always
 * refuses.
 */
using System;

namespace SVIEW
{
    public struct View { }
    public struct TouchHandler { }
    public struct Software { }
}

public abstract unsafe partial class NativeModule
{
    public static M3D.Model* View_GetModelHandle(SVIEW.View* view) { return null; }
    public static M3D.SceneManager* dzp(SVIEW.View* view) { return null; }
    public static void dzq(SVIEW.View* view, int annotationId) { }
    public static void Viewer_DeleteMeasureSpatial(SVIEW.View* view, int measureId) { }
    public static void Viewer_RemoveShape(SVIEW.View* view, int shapeId) { }
    public static void Viewer_UpdateMeasurePos(SVIEW.View* view, M3D.Measure* measure, float x, float y) { }
    public static void Viewer_UpdateAnnotationPos(SVIEW.View* view, M3D.Annotation* annotation, float x, float y) { }
    public static void Viewer_UpdateAnnotationTagType(SVIEW.View* view, M3D.Annotation* annotation) { }
    public static sbyte* Viewer_GetMeasureXmlValue(SVIEW.View* view, int measureId) { return null; }
}

public static unsafe partial class M3DHelpMethod
{
    public static M3D.SceneManager* viewer_getSceneManager(SVIEW.View* view) { return null; }
    public static SVIEW.TouchHandler* viewer_getTouchHandler(SVIEW.View* view) { return null; }

    public static SVIEW.Software* sSoftware_getModel() { return null; }
    public static bool sLicenseManager_getObtainAuthorization(SVIEW.Software* software) { return false; }

    public static void sTouchHandler_setDefaultViewType(SVIEW.TouchHandler* handler, int defaultViewType) { }
    public static void sTouchHandler_setFirstPersionViewSpeed(SVIEW.TouchHandler* handler, float speed) { }
    public static void sTouchHandler_birdEyeView_setObject(SVIEW.TouchHandler* handler, int shapeId, float speed) { }
    public static void sTouchHandler_birdEyeView_on(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_birdEyeView_off(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_fixedPointRoate_setFixedItem(SVIEW.TouchHandler* handler, int shapeId, float speed) { }
    public static void sTouchHandler_virtualModelRotate_setSpeed(SVIEW.TouchHandler* handler, float speed) { }
    public static void sTouchHandler_virtualModelRotate_on(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_virtualModelRotate_off(SVIEW.TouchHandler* handler) { }
}
