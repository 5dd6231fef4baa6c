/*
 * Stands in for the native engine's undo library (namespace UnDo and the std vector of restore
 * operations) that UnDoCLI wraps. It keeps what was set (the recording state, the callbacks
 * handed over) and records, undoes and restores nothing: counts are zero and no callback is made.
 */
using System;

namespace UnDo
{
    // Same numbers as UnDoCLI.CLIObjectType, which the recorder casts to this type.
    public enum ObjectType
    {
        UnKnow = 0,
        SceneNode = 1,
        Instance = 2,
        PhongMaterial = 3,
        PbrMaterial = 4,
        ShaderMaterial = 5,
        ResourceManager = 6,
        Measure = 7,
        Annotation = 8,
        PMI = 9,
        ModelView = 10,
        Animation = 11,
        BehaviorAction = 12,
        AnimationStep = 13,
        AnimationProcess = 14,
        AnimationStepManager = 15,
        SAManager = 16,
        SLink = 17,
        Other = 18
    }

    public enum OperationType
    {
        OT_UNKNOW = 0,
        OT_EDIT = 1,
        OT_CREATE = 2,
        OT_DELETE = 3,
        OT_MOVE = 4
    }

    public enum RestoreEvent
    {
        BeforeRestore = 0,
        EndRestore = 1
    }

    public unsafe struct UnDoOperationBase
    {
        public OperationType m_eOperationType;
        public ObjectType m_eObjectType;
        public void* m_pObject;

        public static void* _GetObjectP(UnDoOperationBase* self)
        {
            return self->m_pObject;
        }

        public static OperationType _EnumOperationType(UnDoOperationBase* self)
        {
            return self->m_eOperationType;
        }
    }

    // Begins with the fields of UnDoOperationBase, so a base pointer may be cast to it.
    public unsafe struct UnDoOperationCreate
    {
        public OperationType m_eOperationType;
        public ObjectType m_eObjectType;
        public void* m_pObject;

        public static void* _GetObjectP(UnDoOperationCreate* self)
        {
            return self->m_pObject;
        }
    }

    // One operation of a record being undone or redone, as the restore callback receives it:
    // what is done to the object (keys as the recorder gave them), its parents and its index.
    public unsafe struct RestoreOperation
    {
        public OperationType m_eOperationType;
        public ObjectType m_eObjectType;
        public void* m_pObject;
        public void* m_pParentObject;
        public void* m_pNewParentObject;
        public ObjectType m_eParentObjectType;
        public int m_iIndex;
    }

    public unsafe struct UnDoOperationEdit
    {
        public OperationType m_eOperationType;
        public ObjectType m_eObjectType;
        public void* m_pObject;
    }

    public unsafe struct UnDoRecorder
    {
        public bool m_bRecording;

        public static bool IsRecording(UnDoRecorder* self)
        {
            return self->m_bRecording;
        }

        public static void BeginRecord(UnDoRecorder* self, char* pszName)
        {
            self->m_bRecording = true;
        }

        public static void EndRecord(UnDoRecorder* self, bool bApply, bool bReedit)
        {
            self->m_bRecording = false;
        }

        public static void CreateObject(UnDoRecorder* self, void* pObject, ObjectType eObjectType, void* pParentObject, ObjectType eParentObjectType, int iIndex, bool bFlag)
        {
        }

        public static void DeleteObject(UnDoRecorder* self, void* pObject, ObjectType eObjectType, void* pParentObject, ObjectType eParentObjectType, int iIndex, bool bFlag)
        {
        }

        public static void EditObject(UnDoRecorder* self, void* pObject, ObjectType eObjectType)
        {
        }

        public static void MoveObject(UnDoRecorder* self, void* pObject, ObjectType eObjectType, void* pOldParentObject, void* pNewParentObject, ObjectType eParentObjectType)
        {
        }

        public static void DeleteTempModel(UnDoRecorder* self, void* pObject, void* pView)
        {
        }
    }

    public unsafe struct UnDoManager
    {
        public UnDoRecorder m_recorder;
        public IntPtr m_pfnCheckChangedPropertyValues;
        public IntPtr m_pfnEndRecord;
        public IntPtr m_pfnDeleteOperation;
        public IntPtr m_pfnRestored;

        public static UnDoManager* New()
        {
            return (UnDoManager*)NativeHeap.New((uint)sizeof(UnDoManager));
        }

        public static void delete(UnDoManager* self)
        {
            NativeHeap.Delete(self);
        }

        public static UnDoRecorder* GetUnDoRecorder(UnDoManager* self)
        {
            return &self->m_recorder;
        }

        public static bool IsUndoing(UnDoManager* self)
        {
            return false;
        }

        public static bool IsRedoing(UnDoManager* self)
        {
            return false;
        }

        public static int GetUndoCount(UnDoManager* self)
        {
            return 0;
        }

        public static int GetRedoCount(UnDoManager* self)
        {
            return 0;
        }

        public static void Undo(UnDoManager* self)
        {
        }

        public static void Redo(UnDoManager* self)
        {
        }

        public static void Clear(UnDoManager* self)
        {
        }

        public static void SetCheckChangedPropertyValuesCallBack(UnDoManager* self, IntPtr pfn)
        {
            self->m_pfnCheckChangedPropertyValues = pfn;
        }

        public static void SetEndRecordCallBack(UnDoManager* self, IntPtr pfn)
        {
            self->m_pfnEndRecord = pfn;
        }

        public static void SetDeleteOperationCallBack(UnDoManager* self, IntPtr pfn)
        {
            self->m_pfnDeleteOperation = pfn;
        }

        public static void SetRestoredCallBack(UnDoManager* self, IntPtr pfn)
        {
            self->m_pfnRestored = pfn;
        }
    }
}

namespace std
{
    // std::vector<UnDo::RestoreOperation> (first, last, end)
    public unsafe struct RestoreOperationVector
    {
        public UnDo.RestoreOperation* _Myfirst;
        public UnDo.RestoreOperation* _Mylast;
        public UnDo.RestoreOperation* _Myend;
    }
}
