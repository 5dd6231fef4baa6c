/*
 * Wraps a native model view pointer and forwards ID, view type, usage type, camera flags and note
 * and annotation IDs to native routines. Every method checks the pointer first. When it is null,
 * setters do nothing and getters return 0, false or VIEW_USAGE_UNKNOWN; that is the state after
 * the parameterless constructor or after Delete. Only Delete uses the viewer set by SetViewer, to
 * remove the view from the viewer's top model. The preview image path is kept only on the managed
 * side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using std;

namespace M3DCLI
{
    public partial class SModelView
    {
        /// <summary>
        /// View type of the views the designer makes (SModelViewType.UserView).
        /// </summary>
        public const int VIEW_TYPE_MODELVIEW = (int)SModelViewType.UserView;

        public unsafe SModelView(M3D.ModelView* nativeModelView)
        {
            this.nativeModelView = nativeModelView;
            this.m_previewImage = null;
        }

        public SModelView()
        {
            this.m_previewImage = null;
        }

        /// <summary>
        /// Makes a new native view of the given type (SModelViewType) and name.
        /// </summary>
        public unsafe SModelView(int viewType, string name)
        {
            this.m_previewImage = null;
            M3D.ModelView* modelView = (M3D.ModelView*)Module1.@new((uint)sizeof(M3D.ModelView));
            if (modelView != null)
            {
                modelView = Module1.ModelView_Construct(modelView);
            }
            this.nativeModelView = modelView;
            SetViewType(viewType);
            SetName(name);
        }

        public unsafe string GetName()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                return NativeText.ToManaged(Module1.ModelView_GetName(modelView));
            }
            return null;
        }

        public unsafe void SetName(string name)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                using (NativeText nativeName = new NativeText(name))
                {
                    Module1.ModelView_SetName(modelView, nativeName.Ptr);
                }
            }
        }

        /// <summary>
        /// The view's camera as key/value text (position, rotation, zoom, projectType, matrix ...).
        /// </summary>
        public unsafe Dictionary<string, string> GetCamera()
        {
            Dictionary<string, string> camera = new Dictionary<string, string>();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetCameraValueCount(modelView);
                for (int i = 0; i < count; i++)
                {
                    string key = NativeText.ToManaged(Module1.ModelView_GetCameraKey(modelView, i));
                    if (key != null)
                    {
                        camera[key] = NativeText.ToManaged(Module1.ModelView_GetCameraValue(modelView, i));
                    }
                }
            }
            return camera;
        }

        public unsafe void SetCamera(Dictionary<string, string> camera)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null && camera != null)
            {
                foreach (KeyValuePair<string, string> item in camera)
                {
                    using (NativeText nativeKey = new NativeText(item.Key))
                    using (NativeText nativeValue = new NativeText(item.Value))
                    {
                        Module1.ModelView_SetCameraValue(modelView, nativeKey.Ptr, nativeValue.Ptr);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the state of one instance (plcPath, visible, matrix, color ... as text) to the view.
        /// </summary>
        public unsafe void AddInstanceAttribute(Dictionary<string, string> attribute)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null && attribute != null)
            {
                M3D.InstanceAttribute* native = Module1.ModelView_AddInstanceAttribute(modelView);
                if (native != null)
                {
                    foreach (KeyValuePair<string, string> item in attribute)
                    {
                        using (NativeText nativeKey = new NativeText(item.Key))
                        using (NativeText nativeValue = new NativeText(item.Value))
                        {
                            Module1.InstanceAttribute_SetValue(native, nativeKey.Ptr, nativeValue.Ptr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The view's instance states by instance id, wrapped anew on each call.
        /// </summary>
        public unsafe Dictionary<int, SInstanceAttribute> GetInstanceAttributeDictionary()
        {
            Dictionary<int, SInstanceAttribute> attributes = new Dictionary<int, SInstanceAttribute>();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetInstanceAttributeCount(modelView);
                for (int i = 0; i < count; i++)
                {
                    M3D.InstanceAttribute* native = Module1.ModelView_GetInstanceAttribute(modelView, i);
                    if (native != null)
                    {
                        SInstanceAttribute attribute = new SInstanceAttribute(native);
                        attributes[attribute.GetID()] = attribute;
                    }
                }
            }
            return attributes;
        }

        /// <summary>
        /// Ids (int) of the notes, PMI, signs and section planes the view shows.
        /// </summary>
        public unsafe ArrayList GetNoteList()
        {
            ArrayList ids = new ArrayList();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetNoteCount(modelView);
                for (int i = 0; i < count; i++)
                {
                    ids.Add(Module1.ModelView_GetNoteId(modelView, i));
                }
            }
            return ids;
        }

        public unsafe ArrayList GetPMIList()
        {
            ArrayList ids = new ArrayList();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetPMICount(modelView);
                for (int i = 0; i < count; i++)
                {
                    ids.Add(Module1.ModelView_GetPMIId(modelView, i));
                }
            }
            return ids;
        }

        public unsafe ArrayList GetSignList()
        {
            ArrayList ids = new ArrayList();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetSignCount(modelView);
                for (int i = 0; i < count; i++)
                {
                    ids.Add(Module1.ModelView_GetSignId(modelView, i));
                }
            }
            return ids;
        }

        public unsafe ArrayList GetSectionList()
        {
            ArrayList ids = new ArrayList();
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                int count = Module1.ModelView_GetSectionPlaneCount(modelView);
                for (int i = 0; i < count; i++)
                {
                    ids.Add(Module1.ModelView_GetSectionPlaneId(modelView, i));
                }
            }
            return ids;
        }

        public void SetViewer(Viewer cliViewer)
        {
            this.cliViewer = cliViewer;
        }

        public unsafe M3D.ModelView* GetModelView()
        {
            return this.nativeModelView;
        }

        public unsafe ValueType GetModelViewPtr()
        {
            // Boxes the native address as an IntPtr so callers without unsafe code can hold it; a
            // missing view gives IntPtr.Zero.
            return (IntPtr)((void*)this.nativeModelView);
        }

        public unsafe void SetID(int id)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_SetID(modelView, id);
            }
        }

        public unsafe int GetID()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                // 0 doubles as the no-view result, so a view whose native ID is 0 cannot be told
                // apart from a missing one.
                return Module1.ModelView_GetID(modelView);
            }
            return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Delete()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                // The top model is told to drop the view by its ID, which is read the same way as
                // in GetID; without a viewer the removal is skipped.
                if (this.cliViewer != null)
                {
                    this.cliViewer.GetTopModel().RemoveModelView(Module1.ModelView_GetID(modelView));
                }
                // Only this wrapper's pointer is cleared, which turns later calls into no-ops; the
                // method returns true whether or not a view was attached.
                this.nativeModelView = null;
            }
            return true;
        }

        public void SetPreviewImagePath(string previewImagePath)
        {
            this.m_previewImage = previewImagePath;
        }

        public string GetPreviewImagePath()
        {
            return this.m_previewImage;
        }

        public unsafe void SetViewType(int type)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                // The int is cast straight to ViewTypeEnum with no range check, so any value
                // reaches native code.
                Module1.ModelView_SetViewType(modelView, (M3D.ModelView.ViewTypeEnum)type);
            }
        }

        public unsafe int GetViewType()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                return (int)Module1.ModelView_GetViewType(modelView);
            }
            return 0;
        }

        public unsafe void SetSvlUseType(SModelViewSvlUseType type)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_SetSvlUseType(modelView, (int)type);
            }
        }

        public unsafe SModelViewSvlUseType GetSvlUseType()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                return (SModelViewSvlUseType)Module1.ModelView_GetSvlUseType(modelView);
            }
            // VIEW_USAGE_UNKNOWN is the fallback only when no native view is attached; native
            // values are cast without checking.
            return SModelViewSvlUseType.VIEW_USAGE_UNKNOWN;
        }

        public unsafe void AddNoteId(int id)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_AddNoteId(modelView, id);
            }
        }

        public unsafe void AddPMIId(int id)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_AddPMIId(modelView, id);
            }
        }

        public unsafe int GetCameraProjectionType()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            int result = 0;
            if (modelView != null)
            {
                // Inverts the flag ekc returns for ModelView_GetCamera's result: false gives 1 and true
                // gives 0. A missing view also gives 0, so a result of 0 has two meanings.
                if (!Module1.ekc(Module1.ModelView_GetCamera(modelView)))
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            return result;
        }

        public unsafe void SetIsInitView([MarshalAs(UnmanagedType.U1)] bool bInit)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_SetIsInitView(modelView, bInit);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInitView()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            bool result = false;
            if (modelView != null)
            {
                result = Module1.ModelView_IsInitView(modelView);
            }
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetUpDataModelState()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            bool result = false;
            if (modelView != null)
            {
                result = Module1.ModelView_GetUpDataModelState(modelView);
            }
            return result;
        }

        public unsafe void SetUpDataModel([MarshalAs(UnmanagedType.U1)] bool state)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_SetUpDataModel(modelView, state);
            }
        }

        public unsafe void SetUpCamera([MarshalAs(UnmanagedType.U1)] bool state)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_SetUpDataCamera(modelView, state);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetUpDataCameraState()
        {
            M3D.ModelView* modelView = this.nativeModelView;
            bool result = false;
            if (modelView != null)
            {
                result = Module1.ModelView_GetUpDataCameraState(modelView);
            }
            return result;
        }

        public unsafe void AddSignId(int id)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_AddSignId(modelView, id);
            }
        }

        public unsafe void AddSectionPlaneId(int id)
        {
            M3D.ModelView* modelView = this.nativeModelView;
            if (modelView != null)
            {
                Module1.ModelView_AddSectionPlaneId(modelView, id);
            }
        }

        /// <summary>
        /// Nothing in this class deletes the native view; it only stores and clears the pointer.
        /// </summary>
        private unsafe M3D.ModelView* nativeModelView;

        private Viewer cliViewer;

        /// <summary>
        /// Kept only in managed memory; SetPreviewImagePath does not pass it to the native view.
        /// </summary>
        private string m_previewImage;
    }
}
