/*
 * Wraps the native view: the shapes, measures and annotations of one viewer are updated through
 * it, and the other managers fetch their native parts from the view it holds. The view is created
 * with the viewer and freed by Dispose; every call forwards to the native view and does nothing
 * (or gives 0, false or null) once it is gone. Text the engine gives back as a std::string (XML
 * data, operator results, paths) comes back as "" when it is empty.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using AnimationDesignerCLI;

namespace M3DCLI
{
    public partial class Viewer
    {
        protected unsafe SVIEW.View* m_view;

        protected SModel m_topModel;

        private CLIGUICB m_guiCB;
        private CLIRefreshCB m_refreshCB;
        private CLIModelSelectedCB m_modelSelectedCB;

        public unsafe Viewer()
        {
            SVIEW.View* view = (SVIEW.View*)Module1.@new((uint)sizeof(SVIEW.View));
            if (view != null)
            {
                view = Module1.View_Construct(view);
            }
            m_view = view;
        }

        public unsafe void Dispose()
        {
            SVIEW.View* view = m_view;
            if (view != null)
            {
                m_view = null;
                Module1.View_Destruct(view);
                Module1.delete(view);
            }
            m_topModel = null;
        }

        public unsafe SVIEW.View* GetView()
        {
            return m_view;
        }

        /// <summary>
        /// The native view as a plain pointer, for parts that hand it on without knowing its type
        /// (the undo recorder's DeleteTempModel).
        /// </summary>
        public unsafe IntPtr GetViewPtr()
        {
            return new IntPtr(m_view);
        }

        public SModel GetTopModel()
        {
            return m_topModel;
        }

        public unsafe void RemoveShape(uint shapeId)
        {
            if (m_view != null)
            {
                Module1.Viewer_RemoveShape(m_view, (int)shapeId);
            }
        }

        public unsafe void UpdateMeasureImagePos(SMeasure measure, float x, float y)
        {
            if (m_view != null && measure != null)
            {
                Module1.Viewer_UpdateMeasurePos(m_view, measure.GetMeasureObj(), x, y);
            }
        }

        public unsafe void UpdateAnnotationImagePos(SAnnotation annotation, float x, float y)
        {
            if (m_view != null && annotation != null)
            {
                Module1.Viewer_UpdateAnnotationPos(m_view, (M3D.Annotation*)((IntPtr)annotation.GetAnnotationPtr()).ToPointer(), x, y);
            }
        }

        public unsafe void UpdateAnnotationTagType(SAnnotation annotation)
        {
            if (m_view != null && annotation != null)
            {
                Module1.Viewer_UpdateAnnotationTagType(m_view, (M3D.Annotation*)((IntPtr)annotation.GetAnnotationPtr()).ToPointer());
            }
        }

        public unsafe string GetMeasureDistanceXmlValue(int id)
        {
            string result = null;
            if (m_view != null)
            {
                sbyte* xml = Module1.Viewer_GetMeasureXmlValue(m_view, id);
                if (xml != null)
                {
                    result = new string(xml);
                }
            }
            return result;
        }

        public unsafe void SetTopModel(SModel model)
        {
            m_topModel = model;
            if (m_view != null)
            {
                Module1.Viewer_SetTopModel(m_view, model != null ? model.GetModel() : null);
            }
        }

        /// <summary>
        /// Asks the engine for a new top model for asynchronous reading and keeps its wrapper as
        /// the top model; without one the top model stays as it was.
        /// </summary>
        public unsafe void AsynCreateTopModel()
        {
            if (m_view != null)
            {
                M3D.Model* native = Module1.Viewer_AsynCreateTopModel(m_view);
                if (native != null)
                {
                    m_topModel = new SModel(native);
                }
            }
        }

        public unsafe void OpenFiles(string[] filePaths)
        {
            if (m_view != null && filePaths != null)
            {
                NativeText[] texts = new NativeText[filePaths.Length];
                sbyte** paths = stackalloc sbyte*[filePaths.Length + 1];
                try
                {
                    for (int i = 0; i < filePaths.Length; i++)
                    {
                        texts[i] = new NativeText(filePaths[i]);
                        paths[i] = texts[i].Ptr;
                    }
                    Module1.Viewer_OpenFiles(m_view, paths, filePaths.Length);
                }
                finally
                {
                    foreach (NativeText text in texts)
                    {
                        if (text != null)
                        {
                            text.Dispose();
                        }
                    }
                }
            }
        }

        public byte[] GetSVLXFileItem(string itemName)
        {
            return GetSVLXFileItem(itemName, false);
        }

        /// <summary>
        /// Copies a file of the opened .svlx out of the engine; byExtension matches the item by its
        /// extension instead of its whole name. Null when the engine has no such item.
        /// </summary>
        public unsafe byte[] GetSVLXFileItem(string itemName, bool byExtension)
        {
            byte[] result = null;
            if (m_view != null)
            {
                using (NativeText nativeItemName = new NativeText(itemName))
                {
                    int length = 0;
                    sbyte* data = Module1.Viewer_GetSVLXFileItem(m_view, nativeItemName.Ptr, byExtension, &length);
                    if (data != null && length >= 0)
                    {
                        result = new byte[length];
                        Marshal.Copy((IntPtr)data, result, 0, length);
                    }
                }
            }
            return result;
        }

        public unsafe void SetGuiCB(CLIGUICB guiCB)
        {
            // The wrapper keeps the delegate so the pointer handed to the engine stays valid.
            m_guiCB = guiCB;
            if (m_view != null)
            {
                Module1.Viewer_SetGuiCB(m_view, guiCB != null ? Marshal.GetFunctionPointerForDelegate(guiCB) : IntPtr.Zero);
            }
        }

        public unsafe void SetRefreshCB(Viewer viewer, CLIRefreshCB refreshCB)
        {
            if (viewer != null)
            {
                viewer.m_refreshCB = refreshCB;
                if (viewer.m_view != null)
                {
                    Module1.Viewer_SetRefreshCB(viewer.m_view, refreshCB != null ? Marshal.GetFunctionPointerForDelegate(refreshCB) : IntPtr.Zero);
                }
            }
        }

        public unsafe void SetModelSelectedCB(CLIModelSelectedCB modelSelectedCB)
        {
            m_modelSelectedCB = modelSelectedCB;
            if (m_view != null)
            {
                Module1.Viewer_SetModelSelectedCB(m_view, modelSelectedCB != null ? Marshal.GetFunctionPointerForDelegate(modelSelectedCB) : IntPtr.Zero);
            }
        }

        public unsafe void SetSAManager(CCLISimulationAnimationManager saManager)
        {
            if (m_view != null)
            {
                void* native = saManager != null ? ((IntPtr)saManager.GetSAManagerPtr()).ToPointer() : null;
                Module1.Viewer_SetSAManager(m_view, native);
            }
        }

        public void UpdateStepTargetList(CCLIProcess step)
        {
            UpdateStepTargetList(step, true, true, false);
        }

        public unsafe void UpdateStepTargetList(CCLIProcess step, bool recordCamera, bool recordInstance, bool recordOnlySelected)
        {
            if (m_view != null && step != null)
            {
                NS_SimulationAnimation.CProcess* process = (NS_SimulationAnimation.CProcess*)((IntPtr)step.GetProcess()).ToPointer();
                Module1.Viewer_UpdateStepTargetList(m_view, process, recordCamera, recordInstance, recordOnlySelected);
            }
        }

        /// <summary>
        /// The processes of the opened animation, each wrapped anew on every call.
        /// </summary>
        public unsafe ArrayList AnimationGetInfo()
        {
            ArrayList processes = new ArrayList();
            if (m_view != null)
            {
                int count = Module1.Viewer_AnimationGetProcessCount(m_view);
                for (int i = 0; i < count; i++)
                {
                    AnimationTask* process = Module1.Viewer_AnimationGetProcess(m_view, i);
                    if (process != null)
                    {
                        processes.Add(new SAnimationProcess(process));
                    }
                }
            }
            return processes;
        }

        /// <summary>
        /// Selects what lies in the screen rectangle and gives the ids (ulong) of the selected
        /// shapes.
        /// </summary>
        public unsafe ArrayList FrameSelectShape(float left, float top, float right, float bottom, int shapeType, int geoType, int selectType)
        {
            ArrayList shapeIds = new ArrayList();
            if (m_view != null)
            {
                int count = Module1.Viewer_FrameSelectShape(m_view, left, top, right, bottom, shapeType, geoType, selectType);
                for (int i = 0; i < count; i++)
                {
                    shapeIds.Add(Module1.Viewer_GetFrameSelectedShape(m_view, i));
                }
            }
            return shapeIds;
        }

        public SyriNex.Vector3 GetPickPosition(SyriNex.Vector2 screenPos, bool inModel)
        {
            if (screenPos == null)
            {
                return null;
            }
            return GetPickPosition(screenPos.m_x, screenPos.m_y, inModel);
        }

        public unsafe void FocusModels(SModel[] models)
        {
            if (m_view != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                for (int i = 0; i < models.Length; i++)
                {
                    natives[i] = models[i] != null ? models[i].GetModel() : null;
                }
                Module1.Viewer_FocusModels(m_view, natives, models.Length);
            }
        }

        public unsafe bool SetExplosiveView(int explosiveType, int percent, bool useAnimation, SModel[] models)
        {
            if (m_view != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                for (int i = 0; i < models.Length; i++)
                {
                    natives[i] = models[i] != null ? models[i].GetModel() : null;
                }
                return Module1.Viewer_SetExplosiveViewOfModels(m_view, explosiveType, percent, useAnimation, natives, models.Length);
            }
            return false;
        }

        public unsafe bool SetExplosiveViewWithDirection(int explosiveType, int percent, SyriNex.Vector3 direction, SModel[] models)
        {
            if (m_view != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                for (int i = 0; i < models.Length; i++)
                {
                    natives[i] = models[i] != null ? models[i].GetModel() : null;
                }
                return Module1.Viewer_SetExplosiveViewWithDirection(m_view, explosiveType, percent, direction != null ? direction.Address() : 0uL, natives, models.Length);
            }
            return false;
        }

        /// <summary>
        /// Touch and mouse input: points holds x, y of each touch point.
        /// </summary>
        public unsafe void OperaDown(float[] points, int touchCount)
        {
            if (m_view != null && points != null)
            {
                fixed (float* p = points)
                {
                    Module1.Viewer_OperaDown(m_view, p, touchCount);
                }
            }
        }

        public unsafe void OperaMove(float[] points, int touchCount, int operaType)
        {
            if (m_view != null && points != null)
            {
                fixed (float* p = points)
                {
                    Module1.Viewer_OperaMove(m_view, p, touchCount, operaType);
                }
            }
        }

        public unsafe void OperaUp(float[] points, int touchCount)
        {
            if (m_view != null && points != null)
            {
                fixed (float* p = points)
                {
                    Module1.Viewer_OperaUp(m_view, p, touchCount);
                }
            }
        }

        public static void LogMemoryState()
        {
            Module1.Viewer_LogMemoryState();
        }

        public unsafe void AddModelInitAniList(SModel model)
        {
            if (m_view != null)
            {
                Module1.Viewer_AddModelInitAniList(m_view, model != null ? model.GetModel() : null);
            }
        }

        public unsafe void AnimationContinuousPlay(bool continuous)
        {
            if (m_view != null)
            {
                Module1.Viewer_AnimationContinuousPlay(m_view, continuous);
            }
        }

        public unsafe bool AnimationIsPlaying()
        {
            if (m_view != null)
            {
                return Module1.Viewer_AnimationIsPlaying(m_view);
            }
            return false;
        }

        public unsafe void AnimationOnTimerTick()
        {
            if (m_view != null)
            {
                Module1.Viewer_AnimationOnTimerTick(m_view);
            }
        }

        public unsafe bool AnimationOpen(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    return Module1.Viewer_AnimationOpen(m_view, nativeFilePath.Ptr);
                }
            }
            return false;
        }

        public unsafe void AnimationOpenXMLData(string xmlData)
        {
            if (m_view != null)
            {
                using (NativeText nativeXmlData = new NativeText(xmlData))
                {
                    Module1.Viewer_AnimationOpenXMLData(m_view, nativeXmlData.Ptr);
                }
            }
        }

        public unsafe void AnimationPlayCamera(bool playCamera)
        {
            if (m_view != null)
            {
                Module1.Viewer_AnimationPlayCamera(m_view, playCamera);
            }
        }

        public unsafe void AnimationRewind()
        {
            if (m_view != null)
            {
                Module1.Viewer_AnimationRewind(m_view);
            }
        }

        public unsafe void AnimationSpeed(float speed)
        {
            if (m_view != null)
            {
                Module1.Viewer_AnimationSpeed(m_view, speed);
            }
        }

        public unsafe string GetAnimationXMLData()
        {
            if (m_view != null)
            {
                return NativeText.ToManaged(Module1.Viewer_GetAnimationXMLData(m_view)) ?? "";
            }
            return null;
        }

        public unsafe void GetCurrentObjectsInfo()
        {
            if (m_view != null)
            {
                Module1.Viewer_GetCurrentObjectsInfo(m_view);
            }
        }

        public unsafe bool AsynAddModel(SModel parentModel, SModel model)
        {
            if (m_view != null)
            {
                return Module1.Viewer_AsynAddModel(m_view, parentModel != null ? parentModel.GetModel() : null, model != null ? model.GetModel() : null);
            }
            return false;
        }

        public unsafe SModel AsynCreateModel()
        {
            if (m_view != null)
            {
                M3D.Model* native = Module1.Viewer_AsynCreateModel(m_view);
                if (native != null)
                {
                    return new SModel(native);
                }
            }
            return null;
        }

        public unsafe bool AsynFillModel(SModel model)
        {
            if (m_view != null)
            {
                return Module1.Viewer_AsynFillModel(m_view, model != null ? model.GetModel() : null);
            }
            return false;
        }

        public unsafe SModel AsynGetModel(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    M3D.Model* native = Module1.Viewer_AsynGetModel(m_view, nativeFilePath.Ptr);
                    if (native != null)
                    {
                        return new SModel(native);
                    }
                }
            }
            return null;
        }

        public unsafe SModel AsynGetModel(sbyte* fileBuffer, int bufferLength)
        {
            if (m_view != null)
            {
                M3D.Model* native = Module1.Viewer_AsynGetModelFromBuffer(m_view, fileBuffer, bufferLength);
                if (native != null)
                {
                    return new SModel(native);
                }
            }
            return null;
        }

        public unsafe bool AsynReadCloseFile()
        {
            if (m_view != null)
            {
                return Module1.Viewer_AsynReadCloseFile(m_view);
            }
            return false;
        }

        public unsafe bool AsynRemoveModel(SModel model)
        {
            if (m_view != null)
            {
                return Module1.Viewer_AsynRemoveModel(m_view, model != null ? model.GetModel() : null);
            }
            return false;
        }

        public unsafe void SetAsynFillModelBuffer(sbyte* fileBuffer, int bufferLength)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetAsynFillModelBuffer(m_view, fileBuffer, bufferLength);
            }
        }

        public unsafe void CloseFile()
        {
            if (m_view != null)
            {
                Module1.Viewer_CloseFile(m_view);
            }
        }

        public unsafe void CloseReader()
        {
            if (m_view != null)
            {
                Module1.Viewer_CloseReader(m_view);
            }
        }

        public unsafe bool CreateNewReader()
        {
            if (m_view != null)
            {
                return Module1.Viewer_CreateNewReader(m_view);
            }
            return false;
        }

        public unsafe void OpenFile(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    Module1.Viewer_OpenFile(m_view, nativeFilePath.Ptr);
                }
            }
        }

        public unsafe void OpenFile(sbyte* fileBuffer, int bufferLength)
        {
            if (m_view != null)
            {
                Module1.Viewer_OpenFileFromBuffer(m_view, fileBuffer, bufferLength);
            }
        }

        public unsafe float GetReadPercent()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetReadPercent(m_view);
            }
            return 0;
        }

        public unsafe bool IsLoadAttribute()
        {
            if (m_view != null)
            {
                return Module1.Viewer_IsLoadAttribute(m_view);
            }
            return false;
        }

        public unsafe void LoadAttribute()
        {
            if (m_view != null)
            {
                Module1.Viewer_LoadAttribute(m_view);
            }
        }

        public unsafe void LoadMaterialTemplateManager(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    Module1.Viewer_LoadMaterialTemplateManager(m_view, nativeFilePath.Ptr);
                }
            }
        }

        public unsafe void LoadScene(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    Module1.Viewer_LoadScene(m_view, nativeFilePath.Ptr);
                }
            }
        }

        public unsafe int GetSVLXFileItemToFile(string itemName, string destFile)
        {
            if (m_view != null)
            {
                using (NativeText nativeItemName = new NativeText(itemName))
                {
                    using (NativeText nativeDestFile = new NativeText(destFile))
                    {
                        return Module1.Viewer_GetSVLXFileItemToFile(m_view, nativeItemName.Ptr, nativeDestFile.Ptr);
                    }
                }
            }
            return 0;
        }

        public unsafe int SaveAllToSTL(string srcFile, string destFile)
        {
            if (m_view != null)
            {
                using (NativeText nativeSrcFile = new NativeText(srcFile))
                {
                    using (NativeText nativeDestFile = new NativeText(destFile))
                    {
                        return Module1.Viewer_SaveAllToSTL(m_view, nativeSrcFile.Ptr, nativeDestFile.Ptr);
                    }
                }
            }
            return 0;
        }

        public unsafe int SaveAllToSVLX(string srcFile, string destFile)
        {
            if (m_view != null)
            {
                using (NativeText nativeSrcFile = new NativeText(srcFile))
                {
                    using (NativeText nativeDestFile = new NativeText(destFile))
                    {
                        return Module1.Viewer_SaveAllToSVLX(m_view, nativeSrcFile.Ptr, nativeDestFile.Ptr);
                    }
                }
            }
            return 0;
        }

        public unsafe int SaveSVLToSVLX(string srcFile, string destFile)
        {
            if (m_view != null)
            {
                using (NativeText nativeSrcFile = new NativeText(srcFile))
                {
                    using (NativeText nativeDestFile = new NativeText(destFile))
                    {
                        return Module1.Viewer_SaveSVLToSVLX(m_view, nativeSrcFile.Ptr, nativeDestFile.Ptr);
                    }
                }
            }
            return 0;
        }

        public unsafe void SaveToByIncrease(string destDir, string srcFile, string destName)
        {
            if (m_view != null)
            {
                using (NativeText nativeDestDir = new NativeText(destDir))
                {
                    using (NativeText nativeSrcFile = new NativeText(srcFile))
                    {
                        using (NativeText nativeDestName = new NativeText(destName))
                        {
                            Module1.Viewer_SaveToByIncrease(m_view, nativeDestDir.Ptr, nativeSrcFile.Ptr, nativeDestName.Ptr);
                        }
                    }
                }
            }
        }

        public unsafe ulong GetShapIdByPath(string path)
        {
            if (m_view != null)
            {
                using (NativeText nativePath = new NativeText(path))
                {
                    return Module1.Viewer_GetShapIdByPath(m_view, nativePath.Ptr);
                }
            }
            return 0;
        }

        public unsafe ulong GetShapIdBySVLPath(string svlPath)
        {
            if (m_view != null)
            {
                using (NativeText nativeSvlPath = new NativeText(svlPath))
                {
                    return Module1.Viewer_GetShapIdBySVLPath(m_view, nativeSvlPath.Ptr);
                }
            }
            return 0;
        }

        public unsafe int GetShapSVLIdById(uint shapeId)
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetShapSVLIdById(m_view, shapeId);
            }
            return 0;
        }

        public unsafe ulong GetUUID()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetUUID(m_view);
            }
            return 0;
        }

        public unsafe bool IsJewel()
        {
            if (m_view != null)
            {
                return Module1.Viewer_IsJewel(m_view);
            }
            return false;
        }

        public unsafe bool LoadAllUserViews(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    return Module1.Viewer_LoadAllUserViews(m_view, nativeFilePath.Ptr);
                }
            }
            return false;
        }

        public unsafe bool SaveAllUserViews(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    return Module1.Viewer_SaveAllUserViews(m_view, nativeFilePath.Ptr);
                }
            }
            return false;
        }

        public unsafe void RendererInit()
        {
            if (m_view != null)
            {
                Module1.Viewer_RendererInit(m_view);
            }
        }

        public unsafe void RendererResize(int width, int height)
        {
            if (m_view != null)
            {
                Module1.Viewer_RendererResize(m_view, width, height);
            }
        }

        public unsafe void Render(int stereoType)
        {
            if (m_view != null)
            {
                Module1.Viewer_Render(m_view, stereoType);
            }
        }

        public unsafe void RebindUIRenderFBO()
        {
            if (m_view != null)
            {
                Module1.Viewer_RebindUIRenderFBO(m_view);
            }
        }

        public unsafe void Refresh()
        {
            if (m_view != null)
            {
                Module1.Viewer_Refresh(m_view);
            }
        }

        public unsafe void updateScreenBox()
        {
            if (m_view != null)
            {
                Module1.Viewer_updateScreenBox(m_view);
            }
        }

        public unsafe float GetFPS()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetFPS(m_view);
            }
            return 0;
        }

        public unsafe void IsUseStereoMode(int stereoMode)
        {
            if (m_view != null)
            {
                Module1.Viewer_IsUseStereoMode(m_view, stereoMode);
            }
        }

        public unsafe void SetPupillaryDistanceFactor(float factor)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetPupillaryDistanceFactor(m_view, factor);
            }
        }

        public unsafe void SetGlobalEffect(string effect)
        {
            if (m_view != null)
            {
                using (NativeText nativeEffect = new NativeText(effect))
                {
                    Module1.Viewer_SetGlobalEffect(m_view, nativeEffect.Ptr);
                }
            }
        }

        public unsafe void ExecuteGUICmd(string cmd)
        {
            if (m_view != null)
            {
                using (NativeText nativeCmd = new NativeText(cmd))
                {
                    Module1.Viewer_ExecuteGUICmd(m_view, nativeCmd.Ptr);
                }
            }
        }

        public unsafe int GetMemoryRealTimeState()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetMemoryRealTimeState(m_view);
            }
            return 0;
        }

        public unsafe int GetMemoryStateLazzy()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetMemoryStateLazzy(m_view);
            }
            return 0;
        }

        public unsafe bool IsMemoryRichForOptimize()
        {
            if (m_view != null)
            {
                return Module1.Viewer_IsMemoryRichForOptimize(m_view);
            }
            return false;
        }

        public unsafe void FocusModel(SModel model)
        {
            if (m_view != null)
            {
                Module1.Viewer_FocusModel(m_view, model != null ? model.GetModel() : null);
            }
        }

        public unsafe void FocusScene()
        {
            if (m_view != null)
            {
                Module1.Viewer_FocusScene(m_view);
            }
        }

        public unsafe int GetCameraProjectionType()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetCameraProjectionType(m_view);
            }
            return 0;
        }

        public unsafe void SetCameraProjectionType(int projectionType)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetCameraProjectionType(m_view, projectionType);
            }
        }

        public unsafe void GetCameraState(SyriNex.Vector3 position, SyriNex.Quaternion rotation, SyriNex.Vector3 zoom)
        {
            if (m_view != null)
            {
                Module1.Viewer_GetCameraState(m_view, position != null ? position.Address() : 0uL, rotation != null ? rotation.Address() : 0uL, zoom != null ? zoom.Address() : 0uL);
            }
        }

        public unsafe void SetCameraState(SyriNex.Vector3 position, SyriNex.Quaternion rotation, SyriNex.Vector3 zoom, bool animation)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetCameraState(m_view, position != null ? position.Address() : 0uL, rotation != null ? rotation.Address() : 0uL, zoom != null ? zoom.Address() : 0uL, animation);
            }
        }

        public unsafe void SetCameraRotation(SyriNex.Quaternion rotation)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetCameraRotation(m_view, rotation != null ? rotation.Address() : 0uL);
            }
        }

        public unsafe void InitCamera()
        {
            if (m_view != null)
            {
                Module1.Viewer_InitCamera(m_view);
            }
        }

        public unsafe void SetPerspective(int perspective)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetPerspective(m_view, perspective);
            }
        }

        public unsafe void RestoreView(bool animation)
        {
            if (m_view != null)
            {
                Module1.Viewer_RestoreView(m_view, animation);
            }
        }

        public unsafe void RequestRestoreViewIfNeed()
        {
            if (m_view != null)
            {
                Module1.Viewer_RequestRestoreViewIfNeed(m_view);
            }
        }

        public unsafe void RestoreDefaultRotateCenter()
        {
            if (m_view != null)
            {
                Module1.Viewer_RestoreDefaultRotateCenter(m_view);
            }
        }

        public unsafe void SetRotationCenter(float x, float y, int fixHead)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetRotationCenter(m_view, x, y, fixHead);
            }
        }

        public unsafe bool GetConstraintMode()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetConstraintMode(m_view);
            }
            return false;
        }

        public unsafe int GetModelUpDirection()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetModelUpDirection(m_view);
            }
            return 0;
        }

        public unsafe void SetModelUpDirection(int direction)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetModelUpDirection(m_view, direction);
            }
        }

        public unsafe int GetWalkThrough()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetWalkThrough(m_view);
            }
            return 0;
        }

        public unsafe void SetWalkThrough(int walkThrough)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetWalkThrough(m_view, walkThrough);
            }
        }

        public unsafe int GetDrawMode()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetDrawMode(m_view);
            }
            return 0;
        }

        public unsafe void SetDrawMode(int drawMode)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetDrawMode(m_view, drawMode);
            }
        }

        public unsafe string GetBackgroundImage()
        {
            if (m_view != null)
            {
                return NativeText.ToManaged(Module1.Viewer_GetBackgroundImage(m_view)) ?? "";
            }
            return null;
        }

        public unsafe void SetBackgroundImage(string imagePath, int imageStyle)
        {
            if (m_view != null)
            {
                using (NativeText nativeImagePath = new NativeText(imagePath))
                {
                    Module1.Viewer_SetBackgroundImage(m_view, nativeImagePath.Ptr, imageStyle);
                }
            }
        }

        public unsafe bool GetBackgroundUseColor()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetBackgroundUseColor(m_view);
            }
            return false;
        }

        public unsafe void SetBackgroundUseColor(bool use)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetBackgroundUseColor(m_view, use);
            }
        }

        public unsafe bool GetBackgroundUseImage()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetBackgroundUseImage(m_view);
            }
            return false;
        }

        public unsafe void SetBackgroundUseImage(bool use)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetBackgroundUseImage(m_view, use);
            }
        }

        public unsafe bool GetBackgroundUseSkybox()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetBackgroundUseSkybox(m_view);
            }
            return false;
        }

        public unsafe void SetBackgroundUseSkybox(bool use)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetBackgroundUseSkybox(m_view, use);
            }
        }

        public unsafe bool GetBackgroundUseWaterMark()
        {
            if (m_view != null)
            {
                return Module1.Viewer_GetBackgroundUseWaterMark(m_view);
            }
            return false;
        }

        public unsafe void SetBackgroundUseWaterMark(bool use)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetBackgroundUseWaterMark(m_view, use);
            }
        }

        public unsafe void SetBackgroundWaterMark(string imagePath, int position)
        {
            if (m_view != null)
            {
                using (NativeText nativeImagePath = new NativeText(imagePath))
                {
                    Module1.Viewer_SetBackgroundWaterMark(m_view, nativeImagePath.Ptr, position);
                }
            }
        }

        public unsafe void SetSkybox(string skyboxPath)
        {
            if (m_view != null)
            {
                using (NativeText nativeSkyboxPath = new NativeText(skyboxPath))
                {
                    Module1.Viewer_SetSkybox(m_view, nativeSkyboxPath.Ptr);
                }
            }
        }

        public unsafe SyriNex.Color GetTopBackgroundColor()
        {
            if (m_view != null)
            {
                M3D.Color* c = Module1.Viewer_GetTopBackgroundColor(m_view);
                if (c != null)
                {
                    return new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return null;
        }

        public unsafe SyriNex.Color GetBottomBackgroundColor()
        {
            if (m_view != null)
            {
                M3D.Color* c = Module1.Viewer_GetBottomBackgroundColor(m_view);
                if (c != null)
                {
                    return new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return null;
        }

        public unsafe void SetBackgroundColor(SyriNex.Color topColor, SyriNex.Color bottomColor)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetBackgroundColor(m_view, topColor != null ? topColor.Address() : 0uL, bottomColor != null ? bottomColor.Address() : 0uL);
            }
        }

        public unsafe SModelView GetCurrentModelView()
        {
            if (m_view != null)
            {
                M3D.ModelView* native = Module1.Viewer_GetCurrentModelView(m_view);
                if (native != null)
                {
                    return new SModelView(native);
                }
            }
            return null;
        }

        public unsafe void SetCurrentModelView(SModelView modelView)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetCurrentModelView(m_view, modelView != null ? modelView.GetModelView() : null);
            }
        }

        public unsafe SModelView GetDefaultModelView()
        {
            if (m_view != null)
            {
                M3D.ModelView* native = Module1.Viewer_GetDefaultModelView(m_view);
                if (native != null)
                {
                    return new SModelView(native);
                }
            }
            return null;
        }

        public unsafe void ShowModelView(int viewId, bool animation)
        {
            if (m_view != null)
            {
                Module1.Viewer_ShowModelView(m_view, viewId, animation);
            }
        }

        public unsafe bool UpdateViewByCurrentScene(SModelView modelView)
        {
            if (m_view != null)
            {
                return Module1.Viewer_UpdateViewByCurrentScene(m_view, modelView != null ? modelView.GetModelView() : null);
            }
            return false;
        }

        public unsafe bool UpdateSpecialViewByCurrentScene(SModelView modelView)
        {
            if (m_view != null)
            {
                return Module1.Viewer_UpdateSpecialViewByCurrentScene(m_view, modelView != null ? modelView.GetModelView() : null);
            }
            return false;
        }

        public unsafe string GetNoteTextValue(int noteId)
        {
            if (m_view != null)
            {
                return NativeText.ToManaged(Module1.Viewer_GetNoteTextValue(m_view, noteId)) ?? "";
            }
            return null;
        }

        public unsafe string SetNoteOperator(string type, string operatorName, string value, int noteId)
        {
            if (m_view != null)
            {
                using (NativeText nativeType = new NativeText(type))
                {
                    using (NativeText nativeOperatorName = new NativeText(operatorName))
                    {
                        using (NativeText nativeValue = new NativeText(value))
                        {
                            return NativeText.ToManaged(Module1.Viewer_SetNoteOperator(m_view, nativeType.Ptr, nativeOperatorName.Ptr, nativeValue.Ptr, noteId)) ?? "";
                        }
                    }
                }
            }
            return null;
        }

        public unsafe string GetViewPropertyOperator(string property, int viewId, int operatorType)
        {
            if (m_view != null)
            {
                using (NativeText nativeProperty = new NativeText(property))
                {
                    return NativeText.ToManaged(Module1.Viewer_GetViewPropertyOperator(m_view, nativeProperty.Ptr, viewId, operatorType)) ?? "";
                }
            }
            return null;
        }

        public unsafe void SetAllPMISVisible(bool visible)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetAllPMISVisible(m_view, visible);
            }
        }

        public unsafe void AddSelectorModel(SModel model)
        {
            if (m_view != null)
            {
                Module1.Viewer_AddSelectorModel(m_view, model != null ? model.GetModel() : null);
            }
        }

        public unsafe void RemoveSelectorModel(SModel model)
        {
            if (m_view != null)
            {
                Module1.Viewer_RemoveSelectorModel(m_view, model != null ? model.GetModel() : null);
            }
        }

        public unsafe void ClearSelectorModel()
        {
            if (m_view != null)
            {
                Module1.Viewer_ClearSelectorModel(m_view);
            }
        }

        public unsafe void RestoreSelectedModle()
        {
            if (m_view != null)
            {
                Module1.Viewer_RestoreSelectedModle(m_view);
            }
        }

        public unsafe ulong SelectShape(float x, float y, int shapeType, int geoType)
        {
            if (m_view != null)
            {
                return Module1.Viewer_SelectShape(m_view, x, y, shapeType, geoType);
            }
            return 0;
        }

        /// <summary>
        /// The point of the screen UI layer (HUD) under the screen position; null without a view.
        /// </summary>
        public unsafe SyriNex.Vector3 GetUILayerPickPoint(float x, float y)
        {
            if (m_view != null)
            {
                M3D.Vector3* v = Module1.Viewer_GetUILayerPickPoint(m_view, x, y);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }

        public unsafe uint SelectTempShape(float x, float y, int shapeType, int preSelect)
        {
            if (m_view != null)
            {
                return Module1.Viewer_SelectTempShape(m_view, x, y, shapeType, preSelect);
            }
            return 0;
        }

        /// <summary>
        /// The temporary shape (hotspot image, measure, note, pick point) under the screen point,
        /// whatever its kind; 0 when there is none.
        /// </summary>
        public unsafe uint SelectTempShape(float x, float y)
        {
            if (m_view != null)
            {
                return Module1.Viewer_PickTempShape(m_view, x, y);
            }
            return 0;
        }

        public unsafe void PreSelect(uint shapeId, bool preSelect)
        {
            if (m_view != null)
            {
                Module1.Viewer_PreSelect(m_view, shapeId, preSelect);
            }
        }

        public unsafe void SetSelectType(int selectType)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetSelectType(m_view, selectType);
            }
        }

        public unsafe SyriNex.Vector3 GetPickPosition(float x, float y, bool inModel)
        {
            if (m_view != null)
            {
                M3D.Vector3* v = Module1.Viewer_GetPickPosition(m_view, x, y, inModel);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }

        /// <summary>
        /// Picks like GetPickPosition(x, y, inModel); with intersectNormal the engine also keeps the
        /// normal of the picked face, which getRayIntersectNormal gives back.
        /// </summary>
        public unsafe SyriNex.Vector3 GetPickPosition(float x, float y, bool inModel, bool intersectNormal)
        {
            if (m_view != null)
            {
                M3D.Vector3* v = Module1.Viewer_GetPickPositionWithNormal(m_view, x, y, inModel, intersectNormal);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }

        public unsafe SyriNex.Vector3 getRayIntersectNormal()
        {
            if (m_view != null)
            {
                M3D.Vector3* v = Module1.Viewer_GetRayIntersectNormal(m_view);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }

        public unsafe void ClearClipPlane()
        {
            if (m_view != null)
            {
                Module1.Viewer_ClearClipPlane(m_view);
            }
        }

        public unsafe void SetClipPlane(int direction, float percentage, bool showCutPlane, bool showCappingPlane, bool reverse)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetClipPlane(m_view, direction, percentage, showCutPlane, showCappingPlane, reverse);
            }
        }

        public unsafe void SetMultiClipPlane(int x, int y, int z, float xPercentage, float yPercentage, float zPercentage, bool showCutPlane, bool showCappingPlane, bool reverse)
        {
            if (m_view != null)
            {
                Module1.Viewer_SetMultiClipPlane(m_view, x, y, z, xPercentage, yPercentage, zPercentage, showCutPlane, showCappingPlane, reverse);
            }
        }

        public unsafe bool CloseExplisiveView()
        {
            if (m_view != null)
            {
                return Module1.Viewer_CloseExplisiveView(m_view);
            }
            return false;
        }

        public unsafe bool SetExplosiveView(int explosiveType, int percent, bool useAnimation)
        {
            if (m_view != null)
            {
                return Module1.Viewer_SetExplosiveView(m_view, explosiveType, percent, useAnimation);
            }
            return false;
        }

        public unsafe bool SetExplosiveViewOriVersion(int explosiveType, int percent, bool useAnimation)
        {
            if (m_view != null)
            {
                return Module1.Viewer_SetExplosiveViewOriVersion(m_view, explosiveType, percent, useAnimation);
            }
            return false;
        }
    }
}
