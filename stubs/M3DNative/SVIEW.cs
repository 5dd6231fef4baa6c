/*
 * Stands in for the native engine's view side (namespace SVIEW: the view, its touch handler, the
 * software model and the engine parameters) and the view functions that M3DCLI calls. Nothing
 * is read, shown, saved or navigated: the view keeps the settings last set on it and gives them
 * back, everything else returns zero, false or null, and a save reports -1 (nothing written). The
 * touch-handler functions keep nothing (the wrappers may hand them a null handler). The licence
 * query always refuses.
 */
using System;
using System.Collections.Generic;

namespace SVIEW
{
    public unsafe struct View
    {
        public M3D.Model* m_topModel;
        public M3D.ModelView* m_currentModelView;
        public int m_iDrawMode;
        public int m_iCameraProjectionType;
        public int m_iModelUpDirection;
        public int m_iWalkThrough;
        public bool m_bConstraintMode;
        public bool m_bFreeViewMode;
        public bool m_bOribitMode;
        public bool m_bLookRoundMode;
        public float m_fWalkThroughSpeed;
        public float m_fBirdEyeSpeed;
        public bool m_bUseColor;
        public bool m_bUseImage;
        public bool m_bUseSkybox;
        public bool m_bUseWaterMark;
        public sbyte* m_backgroundImage;
        public M3D.Color m_topColor;
        public M3D.Color m_bottomColor;
        public M3D.Vector3 m_cameraPosition;
        public M3D.Quaternion m_cameraRotation;
        public M3D.Vector3 m_cameraZoom;
        public ulong m_uLastUUID;
        public IntPtr m_pfnGuiCB;
        public IntPtr m_pfnRefreshCB;
        public IntPtr m_pfnModelSelectedCB;
        public void* m_saManager;
        public DraggerManager m_draggerManager;
    }

    // The view's dragger manager: binds no dragger, keeps the state last set on it.
    public struct DraggerManager
    {
        public M3D.Vector3 m_position;
        public M3D.Quaternion m_orientation;
        public bool m_bMoveModel;
        public bool m_bMultiGizm;
        public bool m_bSelfCoordinate;
        public bool m_bUseWorldCoordinate;
        public IntPtr m_pfnDraggerCB;
        public IntPtr m_pfnPivotCB;
    }

    // The engine-wide parameters (one instance), kept by SParameters.
    public unsafe struct Parameters
    {
        public bool m_bMergeFace;
        public bool m_bReadEdge;
        public bool m_bShowVRInMainView;
        public bool m_bUpperName;
    }
    public struct TouchHandler { }
    public struct Software { }
}

public abstract unsafe partial class NativeModule
{
    // View: made by Viewer's constructor on a block from NativeHeap.New (already zero-filled)
    public static SVIEW.View* View_Construct(SVIEW.View* self) { return self; }
    public static void View_Destruct(SVIEW.View* self) { NativeHeap.SetString(ref self->m_backgroundImage, null); }
    public static M3D.Model* View_GetModelHandle(SVIEW.View* view) { return null; }
    public static M3D.SceneManager* View_GetSceneManager(SVIEW.View* view) { return null; }
    public static void Viewer_DeleteAnnotation(SVIEW.View* view, int annotationId) { }
    public static void Viewer_DeleteMeasureSpatial(SVIEW.View* view, int measureId) { }
    public static void Viewer_RemoveShape(SVIEW.View* view, int shapeId) { }
    public static void Viewer_UpdateMeasurePos(SVIEW.View* view, M3D.Measure* measure, float x, float y) { }
    public static void Viewer_UpdateAnnotationPos(SVIEW.View* view, M3D.Annotation* annotation, float x, float y) { }
    public static void Viewer_UpdateAnnotationTagType(SVIEW.View* view, M3D.Annotation* annotation) { }
    public static sbyte* Viewer_GetMeasureXmlValue(SVIEW.View* view, int measureId) { return null; }

    // animation (.sa player)
    public static void Viewer_AddModelInitAniList(SVIEW.View* self, M3D.Model* model) { }
    public static void Viewer_AnimationContinuousPlay(SVIEW.View* self, bool continuous) { }
    public static bool Viewer_AnimationIsPlaying(SVIEW.View* self) { return false; }
    public static void Viewer_AnimationOnTimerTick(SVIEW.View* self) { }
    public static bool Viewer_AnimationOpen(SVIEW.View* self, sbyte* filePath) { return false; }
    public static void Viewer_AnimationOpenXMLData(SVIEW.View* self, sbyte* xmlData) { }
    public static void Viewer_AnimationPlayCamera(SVIEW.View* self, bool playCamera) { }
    public static void Viewer_AnimationRewind(SVIEW.View* self) { }
    public static void Viewer_AnimationSpeed(SVIEW.View* self, float speed) { }
    public static sbyte* Viewer_GetAnimationXMLData(SVIEW.View* self) { return null; }
    public static void Viewer_GetCurrentObjectsInfo(SVIEW.View* self) { }

    // reading and saving
    public static bool Viewer_AsynAddModel(SVIEW.View* self, M3D.Model* parentModel, M3D.Model* model) { return false; }
    public static M3D.Model* Viewer_AsynCreateModel(SVIEW.View* self) { return null; }
    public static bool Viewer_AsynFillModel(SVIEW.View* self, M3D.Model* model) { return false; }
    public static M3D.Model* Viewer_AsynGetModel(SVIEW.View* self, sbyte* filePath) { return null; }
    public static M3D.Model* Viewer_AsynGetModelFromBuffer(SVIEW.View* self, sbyte* fileBuffer, int bufferLength) { return null; }
    public static bool Viewer_AsynReadCloseFile(SVIEW.View* self) { return false; }
    public static bool Viewer_AsynRemoveModel(SVIEW.View* self, M3D.Model* model) { return false; }
    public static void Viewer_SetAsynFillModelBuffer(SVIEW.View* self, sbyte* fileBuffer, int bufferLength) { }
    public static void Viewer_CloseFile(SVIEW.View* self) { }
    public static void Viewer_CloseReader(SVIEW.View* self) { }
    public static bool Viewer_CreateNewReader(SVIEW.View* self) { return false; }
    public static void Viewer_OpenFile(SVIEW.View* self, sbyte* filePath) { }
    public static void Viewer_OpenFileFromBuffer(SVIEW.View* self, sbyte* fileBuffer, int bufferLength) { }
    public static float Viewer_GetReadPercent(SVIEW.View* self) { return 0; }
    public static bool Viewer_IsLoadAttribute(SVIEW.View* self) { return false; }
    public static void Viewer_LoadAttribute(SVIEW.View* self) { }
    public static void Viewer_LoadMaterialTemplateManager(SVIEW.View* self, sbyte* filePath) { }
    public static void Viewer_LoadScene(SVIEW.View* self, sbyte* filePath) { }
    public static int Viewer_GetSVLXFileItemToFile(SVIEW.View* self, sbyte* itemName, sbyte* destFile) { return -1; }
    public static int Viewer_SaveAllToSTL(SVIEW.View* self, sbyte* srcFile, sbyte* destFile) { return -1; }
    public static int Viewer_SaveAllToSVLX(SVIEW.View* self, sbyte* srcFile, sbyte* destFile) { return -1; }
    public static int Viewer_SaveSVLToSVLX(SVIEW.View* self, sbyte* srcFile, sbyte* destFile) { return -1; }
    public static void Viewer_SaveToByIncrease(SVIEW.View* self, sbyte* destDir, sbyte* srcFile, sbyte* destName) { }
    public static ulong Viewer_GetShapIdByPath(SVIEW.View* self, sbyte* path) { return 0; }
    public static ulong Viewer_GetShapIdBySVLPath(SVIEW.View* self, sbyte* svlPath) { return 0; }
    public static int Viewer_GetShapSVLIdById(SVIEW.View* self, uint shapeId) { return 0; }
    public static ulong Viewer_GetUUID(SVIEW.View* self) { return ++self->m_uLastUUID; }
    public static bool Viewer_IsJewel(SVIEW.View* self) { return false; }
    public static bool Viewer_LoadAllUserViews(SVIEW.View* self, sbyte* filePath) { return false; }
    public static bool Viewer_SaveAllUserViews(SVIEW.View* self, sbyte* filePath) { return false; }

    // rendering
    public static void Viewer_RendererInit(SVIEW.View* self) { }
    public static void Viewer_RendererResize(SVIEW.View* self, int width, int height) { }
    public static void Viewer_Render(SVIEW.View* self, int stereoType) { }
    public static void Viewer_RebindUIRenderFBO(SVIEW.View* self) { }
    public static void Viewer_Refresh(SVIEW.View* self) { }
    public static void Viewer_updateScreenBox(SVIEW.View* self) { }
    public static float Viewer_GetFPS(SVIEW.View* self) { return 0; }
    public static void Viewer_IsUseStereoMode(SVIEW.View* self, int stereoMode) { }
    public static void Viewer_SetPupillaryDistanceFactor(SVIEW.View* self, float factor) { }
    public static void Viewer_SetGlobalEffect(SVIEW.View* self, sbyte* effect) { }
    public static void Viewer_ExecuteGUICmd(SVIEW.View* self, sbyte* cmd) { }
    public static int Viewer_GetMemoryRealTimeState(SVIEW.View* self) { return 0; }
    public static int Viewer_GetMemoryStateLazzy(SVIEW.View* self) { return 0; }
    public static bool Viewer_IsMemoryRichForOptimize(SVIEW.View* self) { return false; }

    // camera and view
    public static void Viewer_FocusModel(SVIEW.View* self, M3D.Model* model) { }
    public static void Viewer_FocusScene(SVIEW.View* self) { }
    public static int Viewer_GetCameraProjectionType(SVIEW.View* self) { return self->m_iCameraProjectionType; }
    public static void Viewer_SetCameraProjectionType(SVIEW.View* self, int projectionType) { self->m_iCameraProjectionType = projectionType; }
    public static void Viewer_GetCameraState(SVIEW.View* self, ulong position, ulong rotation, ulong zoom)
    {
        if (position != 0) { *(M3D.Vector3*)position = self->m_cameraPosition; }
        if (rotation != 0) { *(M3D.Quaternion*)rotation = self->m_cameraRotation; }
        if (zoom != 0) { *(M3D.Vector3*)zoom = self->m_cameraZoom; }
    }
    public static void Viewer_SetCameraState(SVIEW.View* self, ulong position, ulong rotation, ulong zoom, bool animation)
    {
        if (position != 0) { self->m_cameraPosition = *(M3D.Vector3*)position; }
        if (rotation != 0) { self->m_cameraRotation = *(M3D.Quaternion*)rotation; }
        if (zoom != 0) { self->m_cameraZoom = *(M3D.Vector3*)zoom; }
    }
    public static void Viewer_SetCameraRotation(SVIEW.View* self, ulong rotation) { if (rotation != 0) { self->m_cameraRotation = *(M3D.Quaternion*)rotation; } }
    public static void Viewer_InitCamera(SVIEW.View* self) { }
    public static void Viewer_SetPerspective(SVIEW.View* self, int perspective) { }
    public static void Viewer_RestoreView(SVIEW.View* self, bool animation) { }
    public static void Viewer_RequestRestoreViewIfNeed(SVIEW.View* self) { }
    public static void Viewer_RestoreDefaultRotateCenter(SVIEW.View* self) { }
    public static void Viewer_SetRotationCenter(SVIEW.View* self, float x, float y, int fixHead) { }
    public static bool Viewer_GetConstraintMode(SVIEW.View* self) { return self->m_bConstraintMode; }
    public static int Viewer_GetModelUpDirection(SVIEW.View* self) { return self->m_iModelUpDirection; }
    public static void Viewer_SetModelUpDirection(SVIEW.View* self, int direction) { self->m_iModelUpDirection = direction; }
    public static int Viewer_GetWalkThrough(SVIEW.View* self) { return self->m_iWalkThrough; }
    public static void Viewer_SetWalkThrough(SVIEW.View* self, int walkThrough) { self->m_iWalkThrough = walkThrough; }
    public static int Viewer_GetDrawMode(SVIEW.View* self) { return self->m_iDrawMode; }
    public static void Viewer_SetDrawMode(SVIEW.View* self, int drawMode) { self->m_iDrawMode = drawMode; }

    // background
    public static sbyte* Viewer_GetBackgroundImage(SVIEW.View* self) { return self->m_backgroundImage; }
    public static void Viewer_SetBackgroundImage(SVIEW.View* self, sbyte* imagePath, int imageStyle) { NativeHeap.SetString(ref self->m_backgroundImage, imagePath); }
    public static bool Viewer_GetBackgroundUseColor(SVIEW.View* self) { return self->m_bUseColor; }
    public static void Viewer_SetBackgroundUseColor(SVIEW.View* self, bool use) { self->m_bUseColor = use; }
    public static bool Viewer_GetBackgroundUseImage(SVIEW.View* self) { return self->m_bUseImage; }
    public static void Viewer_SetBackgroundUseImage(SVIEW.View* self, bool use) { self->m_bUseImage = use; }
    public static bool Viewer_GetBackgroundUseSkybox(SVIEW.View* self) { return self->m_bUseSkybox; }
    public static void Viewer_SetBackgroundUseSkybox(SVIEW.View* self, bool use) { self->m_bUseSkybox = use; }
    public static bool Viewer_GetBackgroundUseWaterMark(SVIEW.View* self) { return self->m_bUseWaterMark; }
    public static void Viewer_SetBackgroundUseWaterMark(SVIEW.View* self, bool use) { self->m_bUseWaterMark = use; }
    public static void Viewer_SetBackgroundWaterMark(SVIEW.View* self, sbyte* imagePath, int position) { }
    public static void Viewer_SetSkybox(SVIEW.View* self, sbyte* skyboxPath) { }
    public static M3D.Color* Viewer_GetTopBackgroundColor(SVIEW.View* self) { return &self->m_topColor; }
    public static M3D.Color* Viewer_GetBottomBackgroundColor(SVIEW.View* self) { return &self->m_bottomColor; }
    public static void Viewer_SetBackgroundColor(SVIEW.View* self, ulong topColor, ulong bottomColor)
    {
        if (topColor != 0) { self->m_topColor = *(M3D.Color*)topColor; }
        if (bottomColor != 0) { self->m_bottomColor = *(M3D.Color*)bottomColor; }
    }

    // model views, notes, PMI
    public static M3D.ModelView* Viewer_GetCurrentModelView(SVIEW.View* self) { return self->m_currentModelView; }
    public static void Viewer_SetCurrentModelView(SVIEW.View* self, M3D.ModelView* modelView) { self->m_currentModelView = modelView; }
    public static M3D.ModelView* Viewer_GetDefaultModelView(SVIEW.View* self) { return null; }
    public static void Viewer_ShowModelView(SVIEW.View* self, int viewId, bool animation) { }
    public static bool Viewer_UpdateViewByCurrentScene(SVIEW.View* self, M3D.ModelView* modelView) { return false; }
    public static bool Viewer_UpdateSpecialViewByCurrentScene(SVIEW.View* self, M3D.ModelView* modelView) { return false; }
    public static sbyte* Viewer_GetNoteTextValue(SVIEW.View* self, int noteId) { return null; }
    public static sbyte* Viewer_SetNoteOperator(SVIEW.View* self, sbyte* type, sbyte* operatorName, sbyte* value, int noteId) { return null; }
    public static sbyte* Viewer_GetViewPropertyOperator(SVIEW.View* self, sbyte* property, int viewId, int operatorType) { return null; }
    public static void Viewer_SetAllPMISVisible(SVIEW.View* self, bool visible) { }

    // selection and touch
    public static void Viewer_AddSelectorModel(SVIEW.View* self, M3D.Model* model) { }
    public static void Viewer_RemoveSelectorModel(SVIEW.View* self, M3D.Model* model) { }
    public static void Viewer_ClearSelectorModel(SVIEW.View* self) { }
    public static void Viewer_RestoreSelectedModle(SVIEW.View* self) { }
    public static ulong Viewer_SelectShape(SVIEW.View* self, float x, float y, int shapeType, int geoType) { return 0; }
    public static uint Viewer_SelectTempShape(SVIEW.View* self, float x, float y, int shapeType, int preSelect) { return 0; }
    public static M3D.Vector3* Viewer_GetUILayerPickPoint(SVIEW.View* self, float x, float y) { return null; }
    public static uint Viewer_PickTempShape(SVIEW.View* self, float x, float y) { return 0; }
    public static void Viewer_PreSelect(SVIEW.View* self, uint shapeId, bool preSelect) { }
    public static void Viewer_SetSelectType(SVIEW.View* self, int selectType) { }
    public static M3D.Vector3* Viewer_GetPickPosition(SVIEW.View* self, float x, float y, bool inModel) { return null; }
    public static M3D.Vector3* Viewer_GetPickPositionWithNormal(SVIEW.View* self, float x, float y, bool inModel, bool intersectNormal) { return null; }
    public static M3D.Vector3* Viewer_GetRayIntersectNormal(SVIEW.View* self) { return null; }

    // clip planes and explosion
    public static void Viewer_ClearClipPlane(SVIEW.View* self) { }
    public static void Viewer_SetClipPlane(SVIEW.View* self, int direction, float percentage, bool showCutPlane, bool showCappingPlane, bool reverse) { }
    public static void Viewer_SetMultiClipPlane(SVIEW.View* self, int x, int y, int z, float xPercentage, float yPercentage, float zPercentage, bool showCutPlane, bool showCappingPlane, bool reverse) { }
    public static bool Viewer_CloseExplisiveView(SVIEW.View* self) { return false; }
    public static bool Viewer_SetExplosiveView(SVIEW.View* self, int explosiveType, int percent, bool useAnimation) { return false; }
    public static bool Viewer_SetExplosiveViewOriVersion(SVIEW.View* self, int explosiveType, int percent, bool useAnimation) { return false; }

    // callbacks, the .sa player's processes, selection by frame, files in the .svlx
    public static void Viewer_SetGuiCB(SVIEW.View* self, IntPtr callback) { self->m_pfnGuiCB = callback; }
    public static void Viewer_SetRefreshCB(SVIEW.View* self, IntPtr callback) { self->m_pfnRefreshCB = callback; }
    public static void Viewer_SetModelSelectedCB(SVIEW.View* self, IntPtr callback) { self->m_pfnModelSelectedCB = callback; }
    public static void Viewer_SetSAManager(SVIEW.View* self, void* saManager) { self->m_saManager = saManager; }
    public static void Viewer_UpdateStepTargetList(SVIEW.View* self, NS_SimulationAnimation.CProcess* process, bool recordCamera, bool recordInstance, bool recordOnlySelected) { }
    public static void Viewer_SetTopModel(SVIEW.View* self, M3D.Model* model) { self->m_topModel = model; }
    public static M3D.Model* Viewer_AsynCreateTopModel(SVIEW.View* self) { return null; }
    public static int Viewer_AnimationGetProcessCount(SVIEW.View* self) { return 0; }
    public static AnimationTask* Viewer_AnimationGetProcess(SVIEW.View* self, int index) { return null; }
    public static int Viewer_FrameSelectShape(SVIEW.View* self, float left, float top, float right, float bottom, int shapeType, int geoType, int selectType) { return 0; }
    public static ulong Viewer_GetFrameSelectedShape(SVIEW.View* self, int index) { return 0; }
    public static sbyte* Viewer_GetSVLXFileItem(SVIEW.View* self, sbyte* itemName, bool byExtension, int* length) { *length = 0; return null; }
    public static void Viewer_OpenFiles(SVIEW.View* self, sbyte** filePaths, int count) { }
    public static void Viewer_FocusModels(SVIEW.View* self, M3D.Model** models, int count) { }
    public static bool Viewer_SetExplosiveViewOfModels(SVIEW.View* self, int explosiveType, int percent, bool useAnimation, M3D.Model** models, int count) { return false; }
    public static bool Viewer_SetExplosiveViewWithDirection(SVIEW.View* self, int explosiveType, int percent, ulong direction, M3D.Model** models, int count) { return false; }
    public static void Viewer_OperaDown(SVIEW.View* self, float* points, int count) { }
    public static void Viewer_OperaMove(SVIEW.View* self, float* points, int count, int moveType) { }
    public static void Viewer_OperaUp(SVIEW.View* self, float* points, int count) { }
    public static void Viewer_LogMemoryState() { }

    // navigation modes (ViewNatives)
    public static void Viewer_SetConstraintMode(SVIEW.View* self, bool on) { self->m_bConstraintMode = on; }
    public static void Viewer_SetFreeViewMode(SVIEW.View* self, bool on) { self->m_bFreeViewMode = on; }
    public static void Viewer_SetOribitMode(SVIEW.View* self, bool on) { self->m_bOribitMode = on; }
    public static void Viewer_SetLookRoundMode(SVIEW.View* self, bool on) { self->m_bLookRoundMode = on; }
    public static float Viewer_GetWalkThroughSpeed(SVIEW.View* self) { return self->m_fWalkThroughSpeed; }
    public static void Viewer_SetWalkThroughSpeed(SVIEW.View* self, float speed) { self->m_fWalkThroughSpeed = speed; }
    public static void Viewer_SetBirdEyeSpeed(SVIEW.View* self, float speed) { self->m_fBirdEyeSpeed = speed; }
    public static float Viewer_GetBirdEyeSpeed(SVIEW.View* self) { return self->m_fBirdEyeSpeed; }

    // dragger manager
    public static ulong DraggerManager_BindDragger(SVIEW.DraggerManager* self, M3D.Model** models, int count, int draggerType, ulong matrix, bool move, bool multiGizm, int axisType) { return 0; }
    public static ulong DraggerManager_BindMultiDragger(SVIEW.DraggerManager* self, M3D.Model** models, int count, int draggerType, ulong* matrices, int matrixCount, int axisType) { return 0; }
    public static ulong DraggerManager_BindExplosionDragger(SVIEW.DraggerManager* self, M3D.Model** models, int count, int explosionType, ulong direction) { return 0; }
    public static ulong DraggerManager_BindExplosionFreedomDragger(SVIEW.DraggerManager* self, M3D.Model** models, int count, int explosionType, ulong direction, ulong position) { return 0; }
    public static ulong DraggerManager_BindIndicatorDragger(SVIEW.DraggerManager* self, ulong direction, ulong position) { return 0; }
    public static bool DraggerManager_MoveIndicatorDragger(SVIEW.DraggerManager* self, ulong draggerId, ulong direction, ulong position) { return false; }
    public static bool DraggerManager_UnBindDragger(SVIEW.DraggerManager* self, ulong draggerId) { return false; }
    public static M3D.Vector3* DraggerManager_GetBindCenter(SVIEW.DraggerManager* self, M3D.Model* model) { return null; }
    public static M3D.Vector3* DraggerManager_GetDraggerPosition(SVIEW.DraggerManager* self) { return &self->m_position; }
    public static void DraggerManager_SetDraggerPosition(SVIEW.DraggerManager* self, ulong position) { self->m_position = *(M3D.Vector3*)position; }
    public static M3D.Quaternion* DraggerManager_GetDraggerOrientation(SVIEW.DraggerManager* self) { return &self->m_orientation; }
    public static void DraggerManager_SetDraggerOrientation(SVIEW.DraggerManager* self, ulong orientation) { self->m_orientation = *(M3D.Quaternion*)orientation; }
    public static void DraggerManager_SetDraggerDirection(SVIEW.DraggerManager* self, ulong direction) { }
    public static bool DraggerManager_GetMoveModelStatus(SVIEW.DraggerManager* self) { return self->m_bMoveModel; }
    public static void DraggerManager_SetMoveModelStatus(SVIEW.DraggerManager* self, bool moveModel) { self->m_bMoveModel = moveModel; }
    public static bool DraggerManager_GetMultiGizmStatus(SVIEW.DraggerManager* self) { return self->m_bMultiGizm; }
    public static void DraggerManager_SetMultiGizmStatus(SVIEW.DraggerManager* self, bool multiGizm) { self->m_bMultiGizm = multiGizm; }
    public static bool DraggerManager_GetSelfCoordinateStatus(SVIEW.DraggerManager* self) { return self->m_bSelfCoordinate; }
    public static void DraggerManager_SetSelfCoordinateStatus(SVIEW.DraggerManager* self, bool selfCoordinate) { self->m_bSelfCoordinate = selfCoordinate; }
    public static void DraggerManager_SetUseWorldCoordinate(SVIEW.DraggerManager* self, bool useWorldCoordinate) { self->m_bUseWorldCoordinate = useWorldCoordinate; }
    public static void DraggerManager_SetDraggerCB(SVIEW.DraggerManager* self, IntPtr callback) { self->m_pfnDraggerCB = callback; }
    public static void DraggerManager_SetPivotCB(SVIEW.DraggerManager* self, IntPtr callback) { self->m_pfnPivotCB = callback; }

    // Parameters: one instance for the engine, made on first use
    private static SVIEW.Parameters* s_parameters;
    private static readonly Dictionary<string, IntPtr> s_namedParameters = new Dictionary<string, IntPtr>();
    public static SVIEW.Parameters* Parameters_Instance()
    {
        if (s_parameters == null)
        {
            s_parameters = (SVIEW.Parameters*)NativeHeap.New((uint)sizeof(SVIEW.Parameters));
        }
        return s_parameters;
    }
    public static uint Parameters_GetLimitDistance(SVIEW.Parameters* self) { return 0; }
    public static bool Parameters_GetMergeFace(SVIEW.Parameters* self) { return self->m_bMergeFace; }
    public static void Parameters_SetMergeFace(SVIEW.Parameters* self, bool mergeFace) { self->m_bMergeFace = mergeFace; }
    // Named parameters: the text last set for a key, or null.
    public static sbyte* Parameters_GetParameter(SVIEW.Parameters* self, sbyte* key)
    {
        IntPtr value;
        if (key != null && s_namedParameters.TryGetValue(new string(key), out value))
        {
            return (sbyte*)value;
        }
        return null;
    }
    public static void Parameters_SetParameter(SVIEW.Parameters* self, sbyte* key, sbyte* value)
    {
        if (key != null)
        {
            string name = new string(key);
            IntPtr old;
            sbyte* copy = null;
            if (s_namedParameters.TryGetValue(name, out old))
            {
                copy = (sbyte*)old;
            }
            NativeHeap.SetString(ref copy, value);
            s_namedParameters[name] = (IntPtr)copy;
        }
    }
    public static void Parameters_SetColor(SVIEW.Parameters* self, sbyte* key, ulong color) { }
    public static bool Parameters_GetReadEdgeFlag(SVIEW.Parameters* self) { return self->m_bReadEdge; }
    public static void Parameters_SetReadEdgeFlag(SVIEW.Parameters* self, bool readEdge) { self->m_bReadEdge = readEdge; }
    public static bool Parameters_GetShowVRInMainView(SVIEW.Parameters* self) { return self->m_bShowVRInMainView; }
    public static void Parameters_SetShowVRInMainView(SVIEW.Parameters* self, bool show) { self->m_bShowVRInMainView = show; }
    public static void Parameters_SetBackgroudTopColor(SVIEW.Parameters* self, ulong color) { }
    public static void Parameters_SetCheckErrorPoint(SVIEW.Parameters* self, bool check) { }
    public static void Parameters_SetDefaultViewType(SVIEW.Parameters* self, int viewType) { }
    public static void Parameters_SetDrawDataBufferType(SVIEW.Parameters* self, int bufferType) { }
    public static void Parameters_SetFieldSize(SVIEW.Parameters* self, float fieldSize) { }
    public static void Parameters_SetFoucusModelScaleFactor(SVIEW.Parameters* self, float factor) { }
    public static void Parameters_SetLimitFreeMemory(SVIEW.Parameters* self, int size) { }
    public static void Parameters_SetOptimzeLimitFreeMemory(SVIEW.Parameters* self, int size) { }
    public static void Parameters_SetLoadExternInfo(SVIEW.Parameters* self, bool load) { }
    public static void Parameters_SetMergeFaceLevel(SVIEW.Parameters* self, int level) { }
    public static void Parameters_SetMsaaNum(SVIEW.Parameters* self, int msaaNum) { }
    public static void Parameters_SetNeverSeeScreenPixel(SVIEW.Parameters* self, int pixel) { }
    public static void Parameters_SetOpenGLVersion(SVIEW.Parameters* self, int version) { }
    public static void Parameters_SetRemoveMode(SVIEW.Parameters* self, int mode) { }
    public static void Parameters_SetRemoveSize(SVIEW.Parameters* self, int size) { }
    public static void Parameters_SetTagType(SVIEW.Parameters* self, int tagType) { }
    public static void Parameters_SetUpDirection(SVIEW.Parameters* self, int direction) { }
    public static void Parameters_SetUseBodyObject(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUseGeoData(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUseIndex(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUseModelViewData(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUsePmiData(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUseSimplePath(SVIEW.Parameters* self, bool use) { }
    public static void Parameters_SetUseSpacePoint(SVIEW.Parameters* self, bool use) { }
    public static bool Parameters_GetUpperName(SVIEW.Parameters* self) { return self->m_bUpperName; }
    public static void Parameters_SetUpperName(SVIEW.Parameters* self, bool upperName) { self->m_bUpperName = upperName; }
}

public static unsafe partial class M3DHelpMethod
{
    public static M3D.SceneManager* viewer_getSceneManager(SVIEW.View* view) { return null; }
    public static SVIEW.TouchHandler* viewer_getTouchHandler(SVIEW.View* view) { return null; }
    public static SVIEW.DraggerManager* viewer_getDraggerManager(SVIEW.View* view) { return view != null ? &view->m_draggerManager : null; }

    public static SVIEW.Software* sSoftware_getModel() { return null; }
    public static bool sLicenseManager_getObtainAuthorization(SVIEW.Software* software) { return false; }
    public static void sLicenseManager_setLicense(SVIEW.Software* software, sbyte* license) { }
    public static void sLicenseManager_setMacs(SVIEW.Software* software, sbyte** macs, int count) { }

    public static void sTouchHandler_setDefaultViewType(SVIEW.TouchHandler* handler, int defaultViewType) { }
    public static void sTouchHandler_setFirstPersionViewSpeed(SVIEW.TouchHandler* handler, float speed) { }
    public static void sTouchHandler_birdEyeView_setObject(SVIEW.TouchHandler* handler, int shapeId, float speed) { }
    public static void sTouchHandler_birdEyeView_on(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_birdEyeView_off(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_fixedPointRoate_setFixedItem(SVIEW.TouchHandler* handler, int shapeId, float speed) { }
    public static void sTouchHandler_virtualModelRotate_setSpeed(SVIEW.TouchHandler* handler, float speed) { }
    public static void sTouchHandler_virtualModelRotate_on(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_virtualModelRotate_off(SVIEW.TouchHandler* handler) { }
    public static void sTouchHandler_setUpDirection(SVIEW.TouchHandler* handler, int upDirection) { }
    public static float sTouchHandler_getCameraFov(SVIEW.TouchHandler* handler) { return 0; }
    public static void sTouchHandler_setCameraFov(SVIEW.TouchHandler* handler, float fov) { }
    public static void sTouchHandler_moveStraight(SVIEW.TouchHandler* handler, float distance) { }
    public static void sTouchHandler_moveSideways(SVIEW.TouchHandler* handler, float distance) { }
    public static void sTouchHandler_moveUpAndDown(SVIEW.TouchHandler* handler, float distance) { }
    public static void sTouchHandler_setDraggerMode(SVIEW.TouchHandler* handler, int mode) { }
    public static void sTouchHandler_setDraggerAxis(SVIEW.TouchHandler* handler, int axis) { }
    public static void sTouchHandler_resetDragInfo(SVIEW.TouchHandler* handler) { }
}
