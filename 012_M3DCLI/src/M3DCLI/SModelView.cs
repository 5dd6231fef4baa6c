/*
 * Wraps a native model view pointer and forwards ID, view type, usage type, camera flags and note
 * and annotation IDs to native routines. Every method checks the pointer first. When it is null,
 * setters do nothing and getters return 0, false or VIEW_USAGE_UNKNOWN; that is the state after
 * the parameterless constructor or after Delete. Only Delete uses the viewer set by SetViewer, to
 * remove the view from the viewer's top model. The preview image path is kept only on the managed
 * side.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using std;

namespace M3DCLI
{
    public class SModelView
    {
        public unsafe SModelView(M3D.ModelView* nativeModelView)
        {
            this.nativeModelView = nativeModelView;
            this.m_previewImage = null;
        }

        public SModelView()
        {
            this.m_previewImage = null;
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
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.ela(ptr, id);
            }
        }

        public unsafe int GetID()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                // 0 doubles as the no-view result, so a view whose native ID is 0 cannot be told
                // apart from a missing one.
                return Module1.eli(ptr);
            }
            return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Delete()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                // The top model is told to drop the view by its ID, which is read the same way as
                // in GetID; without a viewer the removal is skipped.
                if (this.cliViewer != null)
                {
                    this.cliViewer.GetTopModel().RemoveModelView(Module1.eli(ptr));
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
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                // The int is cast straight to ViewTypeEnum with no range check, so any value
                // reaches native code.
                Module1.ekg(ptr, (M3D.ModelView.ViewTypeEnum)type);
            }
        }

        public unsafe int GetViewType()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                return (int)Module1.ekh(ptr);
            }
            return 0;
        }

        public unsafe void SetSvlUseType(SModelViewSvlUseType type)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.eki(ptr, (int)type);
            }
        }

        public unsafe SModelViewSvlUseType GetSvlUseType()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                return (SModelViewSvlUseType)Module1.ekj(ptr);
            }
            // VIEW_USAGE_UNKNOWN is the fallback only when no native view is attached; native
            // values are cast without checking.
            return SModelViewSvlUseType.VIEW_USAGE_UNKNOWN;
        }

        public unsafe void AddNoteId(int id)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.elf(ptr, id);
            }
        }

        public unsafe void AddPMIId(int id)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.eld(ptr, id);
            }
        }

        public unsafe int GetCameraProjectionType()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            int result = 0;
            if (ptr != null)
            {
                int result2;
                // Inverts the flag ekc returns for elk's result: false gives 1 and true gives 0. A
                // missing view also gives 0, so a result of 0 has two meanings.
                if (!Module1.ekc(Module1.elk(ptr)))
                {
                    result2 = 1;
                }
                else
                {
                    result2 = 0;
                }
                result = result2;
            }
            return result;
        }

        public unsafe void SetIsInitView([MarshalAs(UnmanagedType.U1)] bool bInit)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.ekk(ptr, bInit);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInitView()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            bool result = false;
            if (ptr != null)
            {
                result = Module1.ekl(ptr);
            }
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetUpDataModelState()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            bool result = false;
            if (ptr != null)
            {
                result = Module1.elp(ptr);
            }
            return result;
        }

        public unsafe void SetUpDataModel([MarshalAs(UnmanagedType.U1)] bool state)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.elo(ptr, state);
            }
        }

        public unsafe void SetUpCamera([MarshalAs(UnmanagedType.U1)] bool state)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.elm(ptr, state);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetUpDataCameraState()
        {
            M3D.ModelView* ptr = this.nativeModelView;
            bool result = false;
            if (ptr != null)
            {
                result = Module1.eln(ptr);
            }
            return result;
        }

        public unsafe void AddSignId(int id)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.elg(ptr, id);
            }
        }

        public unsafe void AddSectionPlaneId(int id)
        {
            M3D.ModelView* ptr = this.nativeModelView;
            if (ptr != null)
            {
                Module1.elg(ptr, id);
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
