/*
 * Stands in for the native engine's scene graph (namespace M3D: objects, shapes, models, bodies,
 * faces, model views, cameras, the scene and its managers) as the wrappers in 012_M3DCLI call it.
 * The native namespace M3D is a static class here, because the wrappers call its free functions as
 * M3D.Function(...); its nested structs are the native types. Nothing is drawn or computed: getters
 * return the value last set through their setter, or zero, false or null.
 */
using System;
using System.Runtime.InteropServices;

public static unsafe partial class M3D
{
    public struct Object { }

    public struct Shape
    {
        public bool m_bSelectable;
        public bool m_bVisible;
        public bool m_bSelected;
    }

    public struct Model
    {
        public bool m_bSelectable;
        public float m_fOriginTransparency;
        public int m_iDrawMode;
        public bool m_bVisible;
        public bool m_bSelected;
        // The engine fills these when it loads a model; Model_GetID/Model_GetSVLId read them.
        public ulong m_uID;
        public int m_iSVLId;
    }

    public struct Body { }
    public struct Face { }
    public struct GeometryAttribute { }

    public struct SignModel
    {
        public bool m_bShowAllSign;
    }

    public struct CameraNode
    {
        public float m_fZoom;
    }

    public struct ImageModel { }
    public struct CameraManager { }
    public struct LightManager { }
    public struct ScreenUILayerGroup { }
    public struct SceneManager { }
    public struct Scene { }
    public struct IDCreator { }

    public struct ModelView
    {
        public enum ViewTypeEnum { }

        public int m_iID;
        public ViewTypeEnum m_eViewType;
        public int m_iSvlUseType;
        public bool m_bInitView;
        public bool m_bUpDataModel;
        public bool m_bUpDataCamera;
    }
}

public abstract unsafe partial class NativeModule
{
    // Object, Shape
    public static int Object_Use(M3D.Object* self) { return 0; }
    public static int dyo(M3D.Object* self) { return 0; }
    public static void dym(M3D.Shape* self, bool selectable) { self->m_bSelectable = selectable; }
    public static bool dyn(M3D.Shape* self) { return self->m_bSelectable; }
    public static ulong Shape_GetID(M3D.Shape* self) { return 0; }
    public static bool Shape_IsVisible(M3D.Shape* self) { return self->m_bVisible; }
    public static void Shape_SetVisible(M3D.Shape* self, bool visible) { self->m_bVisible = visible; }
    public static bool Shape_IsSelected(M3D.Shape* self) { return self->m_bSelected; }
    public static void Shape_SetSelected(M3D.Shape* self, bool selected) { self->m_bSelected = selected; }

    // Model
    public static bool eja(M3D.Model* self) { return self->m_bSelectable; }
    public static void eja(M3D.Model* self, bool selectable, bool resub) { self->m_bSelectable = selectable; }
    public static void ejb(M3D.Model* self, M3D.BaseMaterial* material, bool resub) { }
    public static void ejc(M3D.Model* self, ulong rotation) { }
    public static void ejf(M3D.Model* self, int index, M3D.ModelView* view) { }
    public static void ejg(M3D.Model* self, int viewId, int preViewId) { }
    public static void Model_RemoveModelView(M3D.Model* self, int viewId) { }
    public static void ejh(M3D.Model* self) { }
    public static M3D.Matrix3x4* egx(M3D.Model* self) { return null; }
    public static void eiz(M3D.Model* self, ulong matrix) { }
    public static M3D.Matrix3x4* ejk(M3D.Model* self) { return null; }
    public static void ejl(M3D.Model* self, ulong matrix) { }
    public static bool ejm(M3D.Model* self, bool force) { return false; }
    public static int ejo(M3D.Model* self) { return 0; }
    public static void ejp(M3D.Model* self, bool needClip) { }
    public static void ejq(M3D.Model* self, float transparency) { self->m_fOriginTransparency = transparency; }
    public static float ejr(M3D.Model* self) { return self->m_fOriginTransparency; }
    public static void ejs(M3D.Model* self, int drawMode, bool relSub) { self->m_iDrawMode = drawMode; }
    public static int ejt(M3D.Model* self) { return self->m_iDrawMode; }
    public static void eju(M3D.Model* self, int pmiId) { }
    public static void ejv(M3D.Model* self, ulong rotation) { }
    public static ulong Model_GetID(M3D.Model* self) { return self->m_uID; }
    public static sbyte* Model_GetName(M3D.Model* self) { return null; }
    public static void Model_SetName(M3D.Model* self, sbyte* name) { }
    public static int Model_GetPropertyCount(M3D.Model* self) { return 0; }
    public static sbyte* Model_GetPropertyKey(M3D.Model* self, int index) { return null; }
    public static sbyte* Model_GetPropertyValue(M3D.Model* self, int index) { return null; }
    public static void Model_SetInitHighlight(M3D.Model* self, bool highlight) { }
    public static bool Model_IsVisible(M3D.Model* self) { return self->m_bVisible; }
    public static void Model_SetVisible(M3D.Model* self, bool visible) { self->m_bVisible = visible; }
    public static bool Model_IsSelected(M3D.Model* self) { return self->m_bSelected; }
    public static void Model_SetSelected(M3D.Model* self, bool selected) { self->m_bSelected = selected; }
    public static M3D.Color* Model_GetColor(M3D.Model* self) { return null; }
    public static void Model_SetColor(M3D.Model* self, ulong color) { }
    public static void Model_SetAlpha(M3D.Model* self, float alpha) { }
    public static void Model_ResetAlpha(M3D.Model* self) { }
    public static void Model_RestoreColor(M3D.Model* self) { }
    public static void Model_RestoreAlpha(M3D.Model* self) { }
    public static void Model_Restore(M3D.Model* self) { }
    public static sbyte* Model_GetSVLPath(M3D.Model* self) { return null; }
    public static int Model_GetSVLId(M3D.Model* self) { return self->m_iSVLId; }
    public static sbyte* Model_GetPath(M3D.Model* self) { return null; }

    // Face
    public static M3D.GeometryAttribute* ehq(M3D.Face* self) { return null; }
    public static int egp(M3D.GeometryAttribute* self) { return 0; }

    // ModelView
    public static void ela(M3D.ModelView* self, int id) { self->m_iID = id; }
    public static int eli(M3D.ModelView* self) { return self->m_iID; }
    public static void ekg(M3D.ModelView* self, M3D.ModelView.ViewTypeEnum type) { self->m_eViewType = type; }
    public static M3D.ModelView.ViewTypeEnum ekh(M3D.ModelView* self) { return self->m_eViewType; }
    public static void eki(M3D.ModelView* self, int type) { self->m_iSvlUseType = type; }
    public static int ekj(M3D.ModelView* self) { return self->m_iSvlUseType; }
    public static void elf(M3D.ModelView* self, int noteId) { }
    public static void eld(M3D.ModelView* self, int pmiId) { }
    public static void elg(M3D.ModelView* self, int signId) { }
    public static M3D.CameraNode* elk(M3D.ModelView* self) { return null; }
    public static bool ekc(M3D.CameraNode* camera) { return false; }
    public static void ekk(M3D.ModelView* self, bool init) { self->m_bInitView = init; }
    public static bool ekl(M3D.ModelView* self) { return self->m_bInitView; }
    public static void elo(M3D.ModelView* self, bool state) { self->m_bUpDataModel = state; }
    public static bool elp(M3D.ModelView* self) { return self->m_bUpDataModel; }
    public static void elm(M3D.ModelView* self, bool state) { self->m_bUpDataCamera = state; }
    public static bool eln(M3D.ModelView* self) { return self->m_bUpDataCamera; }
}

public static unsafe partial class M3DHelpMethod
{
    public static M3D.Scene* software_getScene() { return null; }
    public static M3D.IDCreator* scene_getIdCreator(M3D.Scene* scene) { return null; }
    public static uint idCreate_getSvlIDOffset(M3D.IDCreator* idCreator) { return 0; }

    public static M3D.CameraManager* sceneManager_getCameraManager(M3D.SceneManager* sceneManager) { return null; }
    public static M3D.LightManager* sceneManager_getLightManager(M3D.SceneManager* sceneManager) { return null; }
    public static M3D.ScreenUILayerGroup* sceneManager_getScreenUiLayerGroup(M3D.SceneManager* sceneManager) { return null; }

    public static void cameraManager_addCamera(M3D.CameraManager* manager, M3D.CameraNode* camera) { }
    public static M3D.CameraNode* cameraManager_getDefaultCamera(M3D.CameraManager* manager) { return null; }
    public static bool cameraManager_getShowSimpleSign(M3D.SignModel* sign) { return false; }
    public static bool cameraManager_getShowAllSign(M3D.SignModel* sign) { return sign->m_bShowAllSign; }
    public static void cameraManager_setShowAllSign(M3D.SignModel* sign, bool show) { sign->m_bShowAllSign = show; }
    public static float camera_halfViewSize(M3D.CameraNode* camera) { return 0; }
    public static float camera_getZoom(M3D.CameraNode* camera) { return camera->m_fZoom; }
    public static void camera_setZoom(M3D.CameraNode* camera, float zoom) { camera->m_fZoom = zoom; }
    public static void camera_setFov(M3D.CameraNode* camera, float fov) { }

    public static void lightManager_addLight(M3D.LightManager* manager, M3D.BaseLight* light) { }
    public static void lightManager_removeLight(M3D.LightManager* manager, M3D.BaseLight* light) { }

    public static void screenUILayerGroup_addScreenUILayer(M3D.ScreenUILayerGroup* group, M3D.Model* model) { }
    public static void screenUILayerGroup_removeScreenUILayer(M3D.ScreenUILayerGroup* group, M3D.Model* model) { }
    public static void screenUILayerGroup_clear(M3D.ScreenUILayerGroup* group) { }
    public static void screenUILayerGroup_bindBoxDragger(M3D.ScreenUILayerGroup* group, M3D.Model* model, int boxDraggerType) { }
    public static void screenUILayerGroup_unbindBart(M3D.ScreenUILayerGroup* group) { }
}
