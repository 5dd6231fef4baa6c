/*
 * Native-call helpers of the manager and the recorder: each passes the native pointer straight on
 * to the matching function of the native undo library.
 */
using System;

namespace UnDoCLI
{
    internal static unsafe class CLIUnDoManagerImpl
    {
        public static bool _IsUndoing(UnDo.UnDoManager* pUnDoManager) { return UnDo.UnDoManager.IsUndoing(pUnDoManager); }

        public static bool _IsRedoing(UnDo.UnDoManager* pUnDoManager) { return UnDo.UnDoManager.IsRedoing(pUnDoManager); }

        public static int _GetUndoCount(UnDo.UnDoManager* pUnDoManager) { return UnDo.UnDoManager.GetUndoCount(pUnDoManager); }

        public static int _GetRedoCount(UnDo.UnDoManager* pUnDoManager) { return UnDo.UnDoManager.GetRedoCount(pUnDoManager); }

        public static void _Undo(UnDo.UnDoManager* pUnDoManager) { UnDo.UnDoManager.Undo(pUnDoManager); }

        public static void _Redo(UnDo.UnDoManager* pUnDoManager) { UnDo.UnDoManager.Redo(pUnDoManager); }

        public static void _Clear(UnDo.UnDoManager* pUnDoManager) { UnDo.UnDoManager.Clear(pUnDoManager); }

        public static void _EndRecord_add(UnDo.UnDoManager* pUnDoManager, IntPtr pfn) { UnDo.UnDoManager.SetEndRecordCallBack(pUnDoManager, pfn); }

        public static void _DeleteOperation_add(UnDo.UnDoManager* pUnDoManager, IntPtr pfn) { UnDo.UnDoManager.SetDeleteOperationCallBack(pUnDoManager, pfn); }

        public static void _Restored_add(UnDo.UnDoManager* pUnDoManager, IntPtr pfn) { UnDo.UnDoManager.SetRestoredCallBack(pUnDoManager, pfn); }

        public static void _CheckChangedPropertyValues_remove(UnDo.UnDoManager* pUnDoManager) { UnDo.UnDoManager.SetCheckChangedPropertyValuesCallBack(pUnDoManager, IntPtr.Zero); }
    }

    internal static unsafe class CLIUnDoRecorderImpl
    {
        public static UnDo.UnDoRecorder* GetUnDoRecord(UnDo.UnDoManager* pUnDoManager) { return UnDo.UnDoManager.GetUnDoRecorder(pUnDoManager); }

        public static bool _IsRecording(UnDo.UnDoRecorder* pUnDoRecorder) { return UnDo.UnDoRecorder.IsRecording(pUnDoRecorder); }

        public static void _BeginRecord(UnDo.UnDoRecorder* pUnDoRecorder, char* pszName) { UnDo.UnDoRecorder.BeginRecord(pUnDoRecorder, pszName); }

        public static void _EndRecord(UnDo.UnDoRecorder* pUnDoRecorder, bool bApply, bool bReedit) { UnDo.UnDoRecorder.EndRecord(pUnDoRecorder, bApply, bReedit); }

        public static void _CreateObject(UnDo.UnDoRecorder* pUnDoRecorder, void* pObject, UnDo.ObjectType eObjectType, void* pParentObject, UnDo.ObjectType eParentObjectType, int iIndex, bool bFlag)
        {
            UnDo.UnDoRecorder.CreateObject(pUnDoRecorder, pObject, eObjectType, pParentObject, eParentObjectType, iIndex, bFlag);
        }

        public static void _DeleteObject(UnDo.UnDoRecorder* pUnDoRecorder, void* pObject, UnDo.ObjectType eObjectType, void* pParentObject, UnDo.ObjectType eParentObjectType, int iIndex, bool bFlag)
        {
            UnDo.UnDoRecorder.DeleteObject(pUnDoRecorder, pObject, eObjectType, pParentObject, eParentObjectType, iIndex, bFlag);
        }

        public static void _EditObject(UnDo.UnDoRecorder* pUnDoRecorder, void* pObject, UnDo.ObjectType eObjectType) { UnDo.UnDoRecorder.EditObject(pUnDoRecorder, pObject, eObjectType); }

        public static void _MoveObject(UnDo.UnDoRecorder* pUnDoRecorder, void* pObject, UnDo.ObjectType eObjectType, void* pOldParentObject, void* pNewParentObject, UnDo.ObjectType eParentObjectType)
        {
            UnDo.UnDoRecorder.MoveObject(pUnDoRecorder, pObject, eObjectType, pOldParentObject, pNewParentObject, eParentObjectType);
        }

        public static void _DeleteTempModel(UnDo.UnDoRecorder* pUnDoRecorder, void* pObject, void* pView) { UnDo.UnDoRecorder.DeleteTempModel(pUnDoRecorder, pObject, pView); }
    }
}
