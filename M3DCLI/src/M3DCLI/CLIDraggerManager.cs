/*
 * Binds the viewer's draggers (move/rotate gizmos, explosion and indicator draggers) to models
 * and reads and sets the dragger state through the native dragger manager of the view. Binding
 * gives the dragger's id (0 when nothing was bound). The dragger and pivot callbacks are kept here
 * and reached by the engine through forwarding functions that turn its native arguments into
 * managed ones.
 */
using System;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    public partial class CLIDraggerManager : IDisposable
    {
        private Viewer m_viewer;
        private CLIDRAGGERCB m_draggerCB;
        private CLIPIVOTCB m_pivotCB;
        private DraggerCBDelegate m_draggerForwarder;
        private PivotCBDelegate m_pivotForwarder;

        public CLIDraggerManager(Viewer viewer)
        {
            m_viewer = viewer;
        }

        private unsafe SVIEW.DraggerManager* GetNative()
        {
            if (m_viewer != null && m_viewer.GetView() != null)
            {
                return M3DHelpMethod.viewer_getDraggerManager(m_viewer.GetView());
            }
            return null;
        }

        private static unsafe M3D.Model** ToNative(SModel[] models, M3D.Model** natives)
        {
            for (int i = 0; i < models.Length; i++)
            {
                natives[i] = models[i] != null ? models[i].GetModel() : null;
            }
            return natives;
        }

        public unsafe ulong BindDragger(SModel model, int draggerType, int axisType)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && model != null)
            {
                M3D.Model* nativeModel = model.GetModel();
                return Module1.DraggerManager_BindDragger(native, &nativeModel, 1, draggerType, 0uL, true, false, axisType);
            }
            return 0uL;
        }

        public unsafe ulong BindDragger(SModel[] models, int draggerType, int axisType)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                return Module1.DraggerManager_BindDragger(native, ToNative(models, natives), models.Length, draggerType, 0uL, true, false, axisType);
            }
            return 0uL;
        }

        /// <summary>
        /// Binds with the gizmo placed at the given matrix; bMove moves the models with it and
        /// bMulGizm shows one gizmo for each model.
        /// </summary>
        public unsafe ulong BindDragger(SModel model, int draggerType, Matrix3x4 matrix, bool bMove, bool bMulGizm, int axisType)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && model != null)
            {
                M3D.Model* nativeModel = model.GetModel();
                return Module1.DraggerManager_BindDragger(native, &nativeModel, 1, draggerType, matrix != null ? matrix.Address() : 0uL, bMove, bMulGizm, axisType);
            }
            return 0uL;
        }

        public unsafe ulong BindDragger(SModel[] models, int draggerType, Matrix3x4 matrix, bool bMove, bool bMulGizm, int axisType)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                return Module1.DraggerManager_BindDragger(native, ToNative(models, natives), models.Length, draggerType, matrix != null ? matrix.Address() : 0uL, bMove, bMulGizm, axisType);
            }
            return 0uL;
        }

        public unsafe ulong BindMultiDragger(SModel[] models, int draggerType, Matrix3x4[] matrices, int axisType)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && models != null && matrices != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                ulong* nativeMatrices = stackalloc ulong[matrices.Length + 1];
                for (int i = 0; i < matrices.Length; i++)
                {
                    nativeMatrices[i] = matrices[i] != null ? matrices[i].Address() : 0uL;
                }
                return Module1.DraggerManager_BindMultiDragger(native, ToNative(models, natives), models.Length, draggerType, nativeMatrices, matrices.Length, axisType);
            }
            return 0uL;
        }

        public unsafe ulong BindExplosionDragger(SModel[] models, int explosionType)
        {
            return BindExplosionDragger(models, explosionType, null);
        }

        public unsafe ulong BindExplosionDragger(SModel[] models, int explosionType, Vector3 direction)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                return Module1.DraggerManager_BindExplosionDragger(native, ToNative(models, natives), models.Length, explosionType, direction != null ? direction.Address() : 0uL);
            }
            return 0uL;
        }

        public unsafe ulong BindExplosionFreedomDragger(SModel[] models, int explosionType, Vector3 direction, Vector3 position)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && models != null)
            {
                M3D.Model** natives = stackalloc M3D.Model*[models.Length + 1];
                return Module1.DraggerManager_BindExplosionFreedomDragger(native, ToNative(models, natives), models.Length, explosionType,
                    direction != null ? direction.Address() : 0uL, position != null ? position.Address() : 0uL);
            }
            return 0uL;
        }

        public unsafe ulong BindIndicatorDragger(Vector3 direction, Vector3 position)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_BindIndicatorDragger(native, direction != null ? direction.Address() : 0uL, position != null ? position.Address() : 0uL);
            }
            return 0uL;
        }

        public unsafe bool MoveIndicatorDragger(ulong draggerId, Vector3 direction, Vector3 position)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_MoveIndicatorDragger(native, draggerId, direction != null ? direction.Address() : 0uL, position != null ? position.Address() : 0uL);
            }
            return false;
        }

        public unsafe bool UnBindDragger(ulong draggerId)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_UnBindDragger(native, draggerId);
            }
            return false;
        }

        public unsafe Vector3 GetBindCenter(SModel model)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && model != null)
            {
                M3D.Vector3* center = Module1.DraggerManager_GetBindCenter(native, model.GetModel());
                if (center != null)
                {
                    return new Vector3(center->m_x, center->m_y, center->m_z);
                }
            }
            return null;
        }

        public unsafe Vector3 GetDraggerPosition()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                M3D.Vector3* position = Module1.DraggerManager_GetDraggerPosition(native);
                if (position != null)
                {
                    return new Vector3(position->m_x, position->m_y, position->m_z);
                }
            }
            return null;
        }

        public unsafe void SetDraggerPosition(Vector3 position)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && position != null)
            {
                Module1.DraggerManager_SetDraggerPosition(native, position.Address());
            }
        }

        public unsafe Quaternion GetDraggerOrientation()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                M3D.Quaternion* orientation = Module1.DraggerManager_GetDraggerOrientation(native);
                if (orientation != null)
                {
                    return new Quaternion(orientation->m_w, orientation->m_x, orientation->m_y, orientation->m_z);
                }
            }
            return null;
        }

        public unsafe void SetDraggerOrientation(Quaternion orientation)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && orientation != null)
            {
                Module1.DraggerManager_SetDraggerOrientation(native, orientation.Address());
            }
        }

        /// <summary>
        /// Turns the dragger so that its axis points along the given direction.
        /// </summary>
        public unsafe void SetDraggerOrientation(Vector3 direction)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null && direction != null)
            {
                Module1.DraggerManager_SetDraggerDirection(native, direction.Address());
            }
        }

        public unsafe bool GetMoveModelStatus()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_GetMoveModelStatus(native);
            }
            return false;
        }

        public unsafe void SetMoveModelStatus(bool moveModel)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                Module1.DraggerManager_SetMoveModelStatus(native, moveModel);
            }
        }

        public unsafe bool GetMultiGizmStatus()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_GetMultiGizmStatus(native);
            }
            return false;
        }

        public unsafe void SetMultiGizmStatus(bool multiGizm)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                Module1.DraggerManager_SetMultiGizmStatus(native, multiGizm);
            }
        }

        public unsafe bool GetSelfCoordinateStatus()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                return Module1.DraggerManager_GetSelfCoordinateStatus(native);
            }
            return false;
        }

        public unsafe void SetSelfCoordinateStatus(bool selfCoordinate)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                Module1.DraggerManager_SetSelfCoordinateStatus(native, selfCoordinate);
            }
        }

        public unsafe void setUseWorldCoordinate(bool useWorldCoordinate)
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                Module1.DraggerManager_SetUseWorldCoordinate(native, useWorldCoordinate);
            }
        }

        public unsafe void SetDraggerCB(CLIDRAGGERCB draggerCB)
        {
            m_draggerCB = draggerCB;
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                if (m_draggerForwarder == null)
                {
                    m_draggerForwarder = new DraggerCBDelegate(OnDragger);
                }
                Module1.DraggerManager_SetDraggerCB(native, draggerCB != null ? Marshal.GetFunctionPointerForDelegate(m_draggerForwarder) : IntPtr.Zero);
            }
        }

        public unsafe void SetPivotCB(CLIPIVOTCB pivotCB)
        {
            m_pivotCB = pivotCB;
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                if (m_pivotForwarder == null)
                {
                    m_pivotForwarder = new PivotCBDelegate(OnPivot);
                }
                Module1.DraggerManager_SetPivotCB(native, pivotCB != null ? Marshal.GetFunctionPointerForDelegate(m_pivotForwarder) : IntPtr.Zero);
            }
        }

        private unsafe void OnDragger(int* nCmdType, std.NativeStdWString* strDraggerName)
        {
            CLIDRAGGERCB draggerCB = m_draggerCB;
            if (draggerCB != null && nCmdType != null)
            {
                int type = *nCmdType;
                string name = ReadWString(strDraggerName);
                draggerCB(ref type, ref name);
                *nCmdType = type;
            }
        }

        private unsafe void OnPivot(int* nCmdType, std.NativeStdWString* strDraggerName, M3D.Matrix3x4* matrix3x4, std.jq* vecModels)
        {
            CLIPIVOTCB pivotCB = m_pivotCB;
            if (pivotCB != null && nCmdType != null)
            {
                int type = *nCmdType;
                string name = ReadWString(strDraggerName);
                Matrix3x4 matrix = null;
                if (matrix3x4 != null)
                {
                    matrix = new Matrix3x4();
                    matrix.FillByAddress((ulong)matrix3x4);
                }
                // The models come as a std::vector of std::wstring paths (32-bit layout: first and
                // last element pointers, 24 bytes each).
                string[] models = new string[0];
                if (vecModels != null)
                {
                    byte* first = *(byte**)vecModels;
                    byte* last = *(byte**)((byte*)vecModels + 4);
                    int count = first != null && last > first ? (int)((last - first) / 24) : 0;
                    models = new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        models[i] = ReadWString((std.NativeStdWString*)(first + i * 24));
                    }
                }
                pivotCB(ref type, ref name, ref matrix, ref models);
                *nCmdType = type;
            }
        }

        /// <summary>
        /// Reads a std::wstring by the 32-bit MSVC layout, as SMaterial.GetName reads a
        /// std::string: a capacity of 8 or more at byte 20 means the text is on the heap.
        /// </summary>
        private static unsafe string ReadWString(std.NativeStdWString* text)
        {
            if (text == null)
            {
                return null;
            }
            char* chars;
            if (*(uint*)((byte*)text + 20) >= 8U)
            {
                chars = *(char**)text;
            }
            else
            {
                chars = (char*)text;
            }
            return chars != null ? new string(chars) : null;
        }

        public unsafe void Dispose()
        {
            SVIEW.DraggerManager* native = GetNative();
            if (native != null)
            {
                Module1.DraggerManager_SetDraggerCB(native, IntPtr.Zero);
                Module1.DraggerManager_SetPivotCB(native, IntPtr.Zero);
            }
            m_draggerCB = null;
            m_pivotCB = null;
            m_viewer = null;
            GC.SuppressFinalize(this);
        }
    }
}
