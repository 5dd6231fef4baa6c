/*
 * Stands in for the native engine's scene graph (namespace M3D: objects, shapes, models, bodies,
 * faces, edges, PMI, images, model views, cameras, the scene and its managers, the view's model
 * manager) as the wrappers in M3DCLI call it.
 * The native namespace M3D is a static class in the stand-in, because the wrappers call its free functions as
 * M3D.Function(...); its nested structs are the native types. Nothing is drawn, read or computed
 * and the managers make, move and delete nothing: getters return the value last set through their
 * setter, or zero, false or null.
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
        public int m_iProtoTypeId;
        public float m_fAlpha;
    }

    public struct Body { }
    public struct Face { }
    public struct Edge { }
    public struct PMIData { }
    public struct BoundingBox { public Vector3 m_min; public Vector3 m_max; public bool m_defined; }
    public struct GeometryAttribute { }

    public struct SignModel
    {
        public bool m_bShowAllSign;
    }

    public struct CameraNode
    {
        public float m_fZoom;
    }

    // An image model begins with its model, so a Model* of an image reads as either.
    public unsafe struct ImageModel
    {
        public Model m_model;
        public sbyte* m_imagePath;
        public Vector3 m_position;
        public Vector2 m_size;
        public bool m_bAllowRotate;
        public bool m_bAllowScale;
        public bool m_bFixShowInScreen;
        public bool m_bInTopShow;
    }
    public struct CameraManager { }
    public struct LightManager { }
    public struct ScreenUILayerGroup { }
    public struct SceneManager { }
    public struct Scene { }
    public struct IDCreator { }

    public unsafe struct ModelView
    {
        public enum ViewTypeEnum { }

        public int m_iID;
        public ViewTypeEnum m_eViewType;
        public int m_iSvlUseType;
        public bool m_bInitView;
        public bool m_bUpDataModel;
        public bool m_bUpDataCamera;
        public sbyte* m_name;
    }

    // The state a model view keeps for one instance (none is made in the stand-in).
    public struct InstanceAttribute
    {
        public int m_iID;
        public bool m_bVisible;
        public bool m_bHasColor;
        public Color m_color;
        public fixed float m_placeMatrix[16];
    }
}

public abstract unsafe partial class NativeModule
{
    // Object, Shape
    public static int Object_Use(M3D.Object* self) { return 0; }
    public static int dyo(M3D.Object* self) { return 0; }
    public static void Shape_SetSelectable(M3D.Shape* self, bool selectable) { self->m_bSelectable = selectable; }
    public static bool Shape_IsSelectable(M3D.Shape* self) { return self->m_bSelectable; }
    public static ulong Shape_GetID(M3D.Shape* self) { return 0; }
    public static bool Shape_IsVisible(M3D.Shape* self) { return self->m_bVisible; }
    public static void Shape_SetVisible(M3D.Shape* self, bool visible) { self->m_bVisible = visible; }
    public static bool Shape_IsSelected(M3D.Shape* self) { return self->m_bSelected; }
    public static void Shape_SetSelected(M3D.Shape* self, bool selected) { self->m_bSelected = selected; }

    // Model
    public static bool Model_Selectable(M3D.Model* self) { return self->m_bSelectable; }
    public static void Model_Selectable(M3D.Model* self, bool selectable, bool resub) { self->m_bSelectable = selectable; }
    public static void Model_SetMaterial(M3D.Model* self, M3D.BaseMaterial* material, bool resub) { }
    public static void Model_SetWorldRotation(M3D.Model* self, ulong rotation) { }
    public static void Model_InsertModelView(M3D.Model* self, int index, M3D.ModelView* view) { }
    public static void Model_MoveModelView(M3D.Model* self, int viewId, int preViewId) { }
    public static void Model_RemoveModelView(M3D.Model* self, int viewId) { }
    public static void Model_ClearDrawData(M3D.Model* self) { }
    public static M3D.Matrix3x4* Model_GetWorldTransform(M3D.Model* self) { return null; }
    public static void Model_SetWorldTransform(M3D.Model* self, ulong matrix) { }
    public static M3D.Matrix3x4* Model_GetPlcMatrix(M3D.Model* self) { return null; }
    public static void Model_SetPlcMatrix(M3D.Model* self, ulong matrix) { }
    public static M3D.Vector3* Model_GetWorldPosition(M3D.Model* self) { return null; }
    public static void Model_SetWorldPosition(M3D.Model* self, ulong position) { }
    public static M3D.Matrix3x4* Model_GetOrigPlcMatrix(M3D.Model* self) { return null; }
    public static void Model_SetOrigPlcMatrix(M3D.Model* self, ulong matrix) { }
    public static bool Model_GenTextureCoords(M3D.Model* self, bool force) { return false; }
    public static int Model_GetBodiesCount(M3D.Model* self) { return 0; }
    public static void Model_SetNeedClip(M3D.Model* self, bool needClip) { }
    public static void Model_SetOriginTransparency(M3D.Model* self, float transparency) { self->m_fOriginTransparency = transparency; }
    public static float Model_GetOriginTransparency(M3D.Model* self) { return self->m_fOriginTransparency; }
    public static void Model_SetDrawMode(M3D.Model* self, int drawMode, bool relSub) { self->m_iDrawMode = drawMode; }
    public static int Model_GetDrawMode(M3D.Model* self) { return self->m_iDrawMode; }
    public static void Model_RemoveModelPMI(M3D.Model* self, int pmiId) { }
    public static void Model_SetModelRotation(M3D.Model* self, ulong rotation) { }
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
    public static void Model_SetAlpha(M3D.Model* self, float alpha) { self->m_fAlpha = alpha; }
    public static float Model_GetAlpha(M3D.Model* self) { return self->m_fAlpha; }
    public static void Model_ResetAlpha(M3D.Model* self) { }
    public static void Model_RestoreColor(M3D.Model* self) { }
    public static void Model_RestoreAlpha(M3D.Model* self) { }
    public static void Model_Restore(M3D.Model* self) { }
    public static sbyte* Model_GetSVLPath(M3D.Model* self) { return null; }
    public static int Model_GetSVLId(M3D.Model* self) { return self->m_iSVLId; }
    public static void Model_SetSVLId(M3D.Model* self, int svlId) { self->m_iSVLId = svlId; }
    public static int Model_GetProtoTypeId(M3D.Model* self) { return self->m_iProtoTypeId; }
    public static void Model_AddModelView(M3D.Model* self, M3D.ModelView* view) { }
    public static int Model_GetModelViewCount(M3D.Model* self) { return 0; }
    public static M3D.ModelView* Model_GetModelView(M3D.Model* self, int index) { return null; }
    public static M3D.Body* Model_GetBody(M3D.Model* self, int index) { return null; }
    public static int Model_GetPMICount(M3D.Model* self) { return 0; }
    public static M3D.PMIData* Model_GetPMI(M3D.Model* self, int index) { return null; }
    public static M3D.Color* Model_GetSelfColor(M3D.Model* self) { return null; }
    public static M3D.BoundingBox* Model_GetWorldBoundingBox(M3D.Model* self) { return null; }
    public static bool Model_IsLoadComplete(M3D.Model* self) { return false; }
    public static void Model_ReLoad(M3D.Model* self, bool reloadChildren) { }

    // ImageModel
    public static sbyte* ImageModel_GetImagePath(M3D.ImageModel* self) { return self->m_imagePath; }
    public static void ImageModel_SetImagePath(M3D.ImageModel* self, sbyte* imagePath) { NativeHeap.SetString(ref self->m_imagePath, imagePath); }
    public static void ImageModel_SetImageSize(M3D.ImageModel* self, ulong position, ulong size)
    {
        if (position != 0) { self->m_position = *(M3D.Vector3*)position; }
        if (size != 0) { self->m_size = *(M3D.Vector2*)size; }
    }
    public static M3D.Vector2* ImageModel_GetImageSize(M3D.ImageModel* self) { return &self->m_size; }
    public static M3D.Vector3* ImageModel_GetImagePosition(M3D.ImageModel* self) { return &self->m_position; }
    public static void ImageModel_SetImagePosition(M3D.ImageModel* self, ulong position) { self->m_position = *(M3D.Vector3*)position; }
    public static void ImageModel_SetAllowRotate(M3D.ImageModel* self, bool allow) { self->m_bAllowRotate = allow; }
    public static void ImageModel_SetAllowScale(M3D.ImageModel* self, bool allow) { self->m_bAllowScale = allow; }
    public static void ImageModel_SetFixShowInScreen(M3D.ImageModel* self, bool fix) { self->m_bFixShowInScreen = fix; }
    public static void ImageModel_SetInTopShow(M3D.ImageModel* self, bool inTop) { self->m_bInTopShow = inTop; }
    public static sbyte* Model_GetPath(M3D.Model* self) { return null; }
    public static float Model_GetArea(M3D.Model* self) { return 0f; }
    public static float Model_GetVolume(M3D.Model* self) { return 0f; }

    // Body, Face, Edge
    public static int Body_GetFaceCount(M3D.Body* self) { return 0; }
    public static M3D.Face* Body_GetFace(M3D.Body* self, int index) { return null; }
    public static int Body_GetEdgeCount(M3D.Body* self) { return 0; }
    public static M3D.Edge* Body_GetEdge(M3D.Body* self, int index) { return null; }
    public static int Body_GetModelId(M3D.Body* self) { return 0; }
    public static int Face_GetBodyId(M3D.Face* self) { return 0; }
    // A plane face's origin and normal (false otherwise). The stand-in makes no faces.
    public static bool Face_GetOriginNormal(M3D.Face* self, M3D.Vector3* origin, M3D.Vector3* normal) { return false; }
    public static int Edge_GetBodyId(M3D.Edge* self) { return 0; }
    // Edge geometry: its discrete points; the end points when it is a line, the centre when it is an arc
    // (false otherwise). The stand-in makes no edges.
    public static int Edge_GetPointCount(M3D.Edge* self) { return 0; }
    public static M3D.Vector3* Edge_GetPoint(M3D.Edge* self, int index) { return null; }
    public static bool Edge_GetLineStartEnd(M3D.Edge* self, M3D.Vector3* start, M3D.Vector3* end) { return false; }
    public static bool Edge_GetArcCenter(M3D.Edge* self, M3D.Vector3* center) { return false; }
    public static M3D.GeometryAttribute* Face_GetGeometryAttribute(M3D.Face* self) { return null; }
    public static int GeometryAttribute_GetType(M3D.GeometryAttribute* self) { return 0; }

    // ModelView
    public static void ModelView_SetID(M3D.ModelView* self, int id) { self->m_iID = id; }
    public static int ModelView_GetID(M3D.ModelView* self) { return self->m_iID; }
    public static void ModelView_SetViewType(M3D.ModelView* self, M3D.ModelView.ViewTypeEnum type) { self->m_eViewType = type; }
    public static M3D.ModelView.ViewTypeEnum ModelView_GetViewType(M3D.ModelView* self) { return self->m_eViewType; }
    public static void ModelView_SetSvlUseType(M3D.ModelView* self, int type) { self->m_iSvlUseType = type; }
    public static int ModelView_GetSvlUseType(M3D.ModelView* self) { return self->m_iSvlUseType; }
    public static void ModelView_AddNoteId(M3D.ModelView* self, int noteId) { }
    public static void ModelView_AddPMIId(M3D.ModelView* self, int pmiId) { }
    public static void ModelView_AddSignId(M3D.ModelView* self, int signId) { }
    public static void ModelView_AddSectionPlaneId(M3D.ModelView* self, int sectionPlaneId) { }
    public static M3D.CameraNode* ModelView_GetCamera(M3D.ModelView* self) { return null; }
    public static bool ekc(M3D.CameraNode* camera) { return false; }
    public static void ModelView_SetIsInitView(M3D.ModelView* self, bool init) { self->m_bInitView = init; }
    public static bool ModelView_IsInitView(M3D.ModelView* self) { return self->m_bInitView; }
    public static void ModelView_SetUpDataModel(M3D.ModelView* self, bool state) { self->m_bUpDataModel = state; }
    public static bool ModelView_GetUpDataModelState(M3D.ModelView* self) { return self->m_bUpDataModel; }
    public static void ModelView_SetUpDataCamera(M3D.ModelView* self, bool state) { self->m_bUpDataCamera = state; }
    public static bool ModelView_GetUpDataCameraState(M3D.ModelView* self) { return self->m_bUpDataCamera; }
    // A view made by its wrapper on a zero-filled block; it keeps its name. Its camera values,
    // instance states and note/PMI/sign/section id lists are kept by the engine only, so in the
    // stand-in they stay empty.
    public static M3D.ModelView* ModelView_Construct(M3D.ModelView* self) { return self; }
    public static sbyte* ModelView_GetName(M3D.ModelView* self) { return self->m_name; }
    public static void ModelView_SetName(M3D.ModelView* self, sbyte* name) { NativeHeap.SetString(ref self->m_name, name); }
    public static int ModelView_GetCameraValueCount(M3D.ModelView* self) { return 0; }
    public static sbyte* ModelView_GetCameraKey(M3D.ModelView* self, int index) { return null; }
    public static sbyte* ModelView_GetCameraValue(M3D.ModelView* self, int index) { return null; }
    public static void ModelView_SetCameraValue(M3D.ModelView* self, sbyte* key, sbyte* value) { }
    public static M3D.InstanceAttribute* ModelView_AddInstanceAttribute(M3D.ModelView* self) { return null; }
    public static int ModelView_GetInstanceAttributeCount(M3D.ModelView* self) { return 0; }
    public static M3D.InstanceAttribute* ModelView_GetInstanceAttribute(M3D.ModelView* self, int index) { return null; }
    public static int ModelView_GetNoteCount(M3D.ModelView* self) { return 0; }
    public static int ModelView_GetNoteId(M3D.ModelView* self, int index) { return 0; }
    public static int ModelView_GetPMICount(M3D.ModelView* self) { return 0; }
    public static int ModelView_GetPMIId(M3D.ModelView* self, int index) { return 0; }
    public static int ModelView_GetSignCount(M3D.ModelView* self) { return 0; }
    public static int ModelView_GetSignId(M3D.ModelView* self, int index) { return 0; }
    public static int ModelView_GetSectionPlaneCount(M3D.ModelView* self) { return 0; }
    public static int ModelView_GetSectionPlaneId(M3D.ModelView* self, int index) { return 0; }
    public static void InstanceAttribute_SetValue(M3D.InstanceAttribute* self, sbyte* key, sbyte* value) { }
    public static int InstanceAttribute_GetID(M3D.InstanceAttribute* self) { return self->m_iID; }
    public static sbyte* InstanceAttribute_GetPlcPath(M3D.InstanceAttribute* self) { return null; }
    public static bool InstanceAttribute_IsVisible(M3D.InstanceAttribute* self) { return self->m_bVisible; }
    public static float* InstanceAttribute_GetPlaceMatrix(M3D.InstanceAttribute* self) { return self->m_placeMatrix; }
    public static bool InstanceAttribute_HasColor(M3D.InstanceAttribute* self) { return self->m_bHasColor; }
    public static M3D.Color* InstanceAttribute_GetColor(M3D.InstanceAttribute* self) { return &self->m_color; }

    // Model manager of a view: nothing is read, copied, moved or saved, so every edit reports
    // failure and no model is made.
    public static M3D.Model* ModelManager_CreateModel(SVIEW.View* view) { return null; }
    public static M3D.Model* ModelManager_CreateImage(SVIEW.View* view) { return null; }
    public static M3D.Model* ModelManager_AddTo(SVIEW.View* view, sbyte* filePath, M3D.Model* parent) { return null; }
    public static M3D.Model* ModelManager_CopyTo(SVIEW.View* view, M3D.Model* model, M3D.Model* parent) { return null; }
    public static bool ModelManager_MoveTo(SVIEW.View* view, M3D.Model* model, M3D.Model* parent) { return false; }
    public static M3D.Model* ModelManager_ReplaceWith(SVIEW.View* view, M3D.Model* model, sbyte* filePath) { return null; }
    public static bool ModelManager_Delete(SVIEW.View* view, M3D.Model* model) { return false; }
    public static bool ModelManager_AddToTemp(SVIEW.View* view, M3D.Model* model) { return false; }
    public static bool ModelManager_DeleteFromTemp(SVIEW.View* view, M3D.Model* model) { return false; }
    public static bool ModelManager_ReName(SVIEW.View* view, M3D.Model* model, sbyte* name) { return false; }
    public static bool ModelManager_SaveTo(SVIEW.View* view, M3D.Model* model, sbyte* filePath) { return false; }
    public static void ModelManager_SetTransform(SVIEW.View* view, M3D.Model* model, ulong matrix, int transformSpace) { }
    public static void ModelManager_SetExtendInfoManager(SVIEW.View* view, M3D.Model* model) { }
    public static void ModelManager_ClearCommandHistoryManager(SVIEW.View* view) { }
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
    public static M3D.CameraNode* cameraManager_createCamera(M3D.CameraManager* manager) { return null; }
    public static void cameraManager_removeCamera(M3D.CameraManager* manager, M3D.CameraNode* camera) { }
    public static bool cameraManager_getShowSimpleSign(M3D.SignModel* sign) { return false; }
    public static bool cameraManager_getShowAllSign(M3D.SignModel* sign) { return sign->m_bShowAllSign; }
    public static void cameraManager_setShowAllSign(M3D.SignModel* sign, bool show) { sign->m_bShowAllSign = show; }
    public static float camera_halfViewSize(M3D.CameraNode* camera) { return 0; }
    public static float camera_getZoom(M3D.CameraNode* camera) { return camera->m_fZoom; }
    public static void camera_setZoom(M3D.CameraNode* camera, float zoom) { camera->m_fZoom = zoom; }
    public static void camera_setFov(M3D.CameraNode* camera, float fov) { }

    public static void lightManager_addLight(M3D.LightManager* manager, M3D.BaseLight* light) { }
    public static M3D.BaseLight* lightManager_createLight(M3D.LightManager* manager, int lightType) { return null; }
    public static void lightManager_removeLight(M3D.LightManager* manager, M3D.BaseLight* light) { }

    public static void screenUILayerGroup_addScreenUILayer(M3D.ScreenUILayerGroup* group, M3D.Model* model) { }
    public static void screenUILayerGroup_removeScreenUILayer(M3D.ScreenUILayerGroup* group, M3D.Model* model) { }
    public static void screenUILayerGroup_clear(M3D.ScreenUILayerGroup* group) { }
    public static void screenUILayerGroup_bindBoxDragger(M3D.ScreenUILayerGroup* group, M3D.Model* model, int boxDraggerType) { }
    public static void screenUILayerGroup_unbindBart(M3D.ScreenUILayerGroup* group) { }
}
