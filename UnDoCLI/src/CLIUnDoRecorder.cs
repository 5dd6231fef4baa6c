/*
 * Records scene changes into a native undo recorder on behalf of one CLIUnDoManager. The native
 * recorder pointer is fetched from the manager's native manager on first use and then cached.
 * BeginRecord opens a named record (one undo step) and EndRecord closes it.
 * Create and delete calls do nothing unless recording is active. When it is, they make a numeric
 * key for the object and one for its parent, pass those keys to the native record, and register
 * each key-to-object pair in the manager's reference-counted map.
 */
using System;
using System.Runtime.InteropServices;


namespace UnDoCLI
{
    public partial class CLIUnDoRecorder : IDisposable
    {
        private CLIUnDoManager m_pCLIUnDoManager;
        /// <summary>
        /// Cached native recorder, null until GetUnDoRecord first succeeds.
        /// </summary>
        private unsafe UnDo.UnDoRecorder* m_pUnDoRecorder;

        /// <summary>
        /// Returns the cached native recorder, asking the manager for it when the cache is empty.
        /// If the manager or its native manager is null, this returns null and tries again on the
        /// next call, so the cache fills only once a native manager exists.
        /// </summary>
        private unsafe UnDo.UnDoRecorder* GetUnDoRecord() 
        { 
            if (m_pUnDoRecorder == null)
            {
                if (m_pCLIUnDoManager != null && m_pCLIUnDoManager.GetUnDoManager() != null) 
                {
                    m_pUnDoRecorder = CLIUnDoRecorderImpl.GetUnDoRecord(m_pCLIUnDoManager.GetUnDoManager());
                }
            }

            return m_pUnDoRecorder; 
        }

        public unsafe CLIUnDoRecorder(CLIUnDoManager pCLIUnDoManager)
        {
            m_pCLIUnDoManager = pCLIUnDoManager;
            m_pUnDoRecorder = null;
        }

        private void DisposeImpl() {}

        /// <summary>
        /// Opens a record under the given name (shown in the undo list); the changes recorded
        /// until EndRecord make one undo step.
        /// </summary>
        public unsafe void BeginRecord(string strName)
        {
            UnDo.UnDoRecorder* pRecorder = GetUnDoRecord();
            if (pRecorder != null)
            {
                fixed (char* pszName = strName)
                {
                    CLIUnDoRecorderImpl._BeginRecord(pRecorder, pszName);
                }
            }
        }

        /// <summary>
        /// bApply and bReedit go straight to the native end-record call; the one-argument overload
        /// below passes false for bReedit.
        /// </summary>
        public unsafe void EndRecord(bool bApply, bool bReedit)
        {
            CLIUnDoRecorderImpl._EndRecord(GetUnDoRecord(), bApply, bReedit);
        }

        public unsafe void EndRecord(bool bApply)
        {
            CLIUnDoRecorderImpl._EndRecord(GetUnDoRecord(), bApply, false);
        }

        public unsafe bool IsRecording()
        {
            return CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord());
        }

        /// <summary>
        /// Each call uses fresh keys for both child and parent, so passing the same parent twice
        /// creates two separate map entries with count 1 each. The keys come from a new Guid's hash
        /// code converted to a pointer, and the manager stores them as long.
        /// </summary>
        public unsafe void CreateObject(object pObject, object pParentObject, CLIObjectType ObjectType, CLIObjectType ParentObjectType)
        {
            if (CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord()))
            {
                Guid objectGuid = Guid.NewGuid();
                void* pObjectKey = (void*)objectGuid.GetHashCode();
                Guid parentGuid = Guid.NewGuid();
                void* pParentKey = (void*)parentGuid.GetHashCode();
                CLIUnDoRecorderImpl._CreateObject(GetUnDoRecord(), 
                                                  pObjectKey, 
                                                  (UnDo.ObjectType)ObjectType,
                                                  pParentKey,
                                                  (UnDo.ObjectType)ParentObjectType,
                                                  0,
                                                  false
                                                  );
                // The map must be filled with the same keys given to the native record, because
                // DeleteOperationed in the manager releases entries by the key it reads back from
                // the native operation.
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pParentKey, pParentObject);
            } 
        }

        public void CreateObject(object pObject, object pParentObject)
        {
            CreateObject(pObject, pParentObject, CLIObjectType.UnKnow, CLIObjectType.UnKnow);
        }

        /// <summary>
        /// Same as CreateObject, except that it records a native delete operation, with the same
        /// keying and registration.
        /// </summary>
        public unsafe void DeleteObject(object pObject, object pParentObject, CLIObjectType ObjectType, CLIObjectType ParentObjectType)
        {
            if (CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord())) 
            {
                Guid objectGuid = Guid.NewGuid();
                void* pObjectKey = (void*)objectGuid.GetHashCode();
                Guid parentGuid = Guid.NewGuid();
                void* pParentKey = (void*)parentGuid.GetHashCode();
                CLIUnDoRecorderImpl._DeleteObject(GetUnDoRecord(), 
                                                  pObjectKey, 
                                                  (UnDo.ObjectType)ObjectType,
                                                  pParentKey,
                                                  (UnDo.ObjectType)ParentObjectType,
                                                  0,
                                                  false
                                                  );
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pParentKey, pParentObject);
            }
        }

        public void DeleteObject(object pObject, object pParentObject)
        {
            DeleteObject(pObject, pParentObject, CLIObjectType.UnKnow, CLIObjectType.UnKnow);
        }

        /// <summary>
        /// Records a native edit operation for the object under a fresh key, keyed and registered
        /// as in CreateObject; nothing happens unless recording is active.
        /// </summary>
        public unsafe void EditObject(object pObject, CLIObjectType ObjectType)
        {
            if (CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord()))
            {
                Guid objectGuid = Guid.NewGuid();
                void* pObjectKey = (void*)objectGuid.GetHashCode();
                CLIUnDoRecorderImpl._EditObject(GetUnDoRecord(), pObjectKey, (UnDo.ObjectType)ObjectType);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
            }
        }

        /// <summary>
        /// Forwards with CLIObjectType.UnKnow as the object type.
        /// </summary>
        public void EditObject(object pObject) 
        {
            EditObject(pObject, CLIObjectType.UnKnow);
        }

        /// <summary>
        /// Records a new annotation or measure (no parent), a new model view under its model, and
        /// an edit of a model view, with their object kinds. The objects are the M3DCLI wrappers,
        /// which this part only holds as objects.
        /// </summary>
        public void CreateAnnotation(object pAnnotation)
        {
            CreateObject(pAnnotation, null, CLIObjectType.Annotation, CLIObjectType.UnKnow);
        }

        public void CreateMeasure(object pMeasure)
        {
            CreateObject(pMeasure, null, CLIObjectType.Measure, CLIObjectType.UnKnow);
        }

        /// <summary>
        /// Records a move of the object from one parent to another, keyed and registered as in
        /// CreateObject (the object and both parents each under a fresh key).
        /// </summary>
        public unsafe void MoveObject(object pObject, object pOldParentObject, object pNewParentObject, CLIObjectType ObjectType, CLIObjectType ParentObjectType)
        {
            if (CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord()))
            {
                void* pObjectKey = (void*)Guid.NewGuid().GetHashCode();
                void* pOldParentKey = (void*)Guid.NewGuid().GetHashCode();
                void* pNewParentKey = (void*)Guid.NewGuid().GetHashCode();
                CLIUnDoRecorderImpl._MoveObject(GetUnDoRecord(), pObjectKey, (UnDo.ObjectType)ObjectType, pOldParentKey, pNewParentKey, (UnDo.ObjectType)ParentObjectType);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pOldParentKey, pOldParentObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pNewParentKey, pNewParentObject);
            }
        }

        /// <summary>
        /// Records the removal of a model the view shows outside the model tree (a hotspot's image);
        /// pView is the native view it belongs to (Viewer.GetViewPtr), which an undo adds it back to.
        /// </summary>
        public unsafe void DeleteTempModel(object pModel, IntPtr pView)
        {
            if (CLIUnDoRecorderImpl._IsRecording(GetUnDoRecord()))
            {
                void* pModelKey = (void*)Guid.NewGuid().GetHashCode();
                CLIUnDoRecorderImpl._DeleteTempModel(GetUnDoRecord(), pModelKey, (void*)pView);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pModelKey, pModel);
            }
        }

        /// <summary>
        /// Model instances (M3DCLI.SModel) created under, deleted from or moved between parents,
        /// and an animation process manager created under its step manager.
        /// </summary>
        public void CreateInstance(object pInstance, object pParent)
        {
            CreateObject(pInstance, pParent, CLIObjectType.Instance, CLIObjectType.Instance);
        }

        public void DeleteInstance(object pInstance, object pParent)
        {
            DeleteObject(pInstance, pParent, CLIObjectType.Instance, CLIObjectType.Instance);
        }

        public void MoveInstance(object pInstance, object pOldParent, object pNewParent)
        {
            MoveObject(pInstance, pOldParent, pNewParent, CLIObjectType.Instance, CLIObjectType.Instance);
        }

        public void CreateSAProcessManager(object pProcessManager, object pStepManager)
        {
            CreateObject(pProcessManager, pStepManager, CLIObjectType.AnimationProcess, CLIObjectType.AnimationStepManager);
        }

        public void DeleteSAProcessManager(object pProcessManager, object pStepManager)
        {
            DeleteObject(pProcessManager, pStepManager, CLIObjectType.AnimationProcess, CLIObjectType.AnimationStepManager);
        }

        public void EditSAProcessManager(object pProcessManager)
        {
            EditObject(pProcessManager, CLIObjectType.AnimationProcess);
        }

        /// <summary>
        /// An animation step (AnimationDesignerCLI.CCLIProcess) created in, deleted from or edited
        /// in its process (CCLIProcessManager).
        /// </summary>
        public void CreateSAProcess(object pProcess, object pProcessManager)
        {
            CreateObject(pProcess, pProcessManager, CLIObjectType.AnimationStep, CLIObjectType.AnimationProcess);
        }

        public void DeleteSAProcess(object pProcess, object pProcessManager)
        {
            DeleteObject(pProcess, pProcessManager, CLIObjectType.AnimationStep, CLIObjectType.AnimationProcess);
        }

        public void EditSAProcess(object pProcess)
        {
            EditObject(pProcess, CLIObjectType.AnimationStep);
        }

        public void DeleteMeasure(object pMeasure)
        {
            DeleteObject(pMeasure, null, CLIObjectType.Measure, CLIObjectType.UnKnow);
        }

        public void EditMeasure(object pMeasure)
        {
            EditObject(pMeasure, CLIObjectType.Measure);
        }

        public void CreateModelView(object pModelView, object pModel)
        {
            CreateObject(pModelView, pModel, CLIObjectType.ModelView, CLIObjectType.Instance);
        }

        public void EditModelView(object pModelView)
        {
            EditObject(pModelView, CLIObjectType.ModelView);
        }

        public void DeleteModelView(object pModelView, object pModel)
        {
            DeleteObject(pModelView, pModel, CLIObjectType.ModelView, CLIObjectType.Instance);
        }

        public void EditInstance(object pInstance)
        {
            EditObject(pInstance, CLIObjectType.Instance);
        }

        public void EditBehaviorAction(object pBehaviorAction)
        {
            EditObject(pBehaviorAction, CLIObjectType.BehaviorAction);
        }

        public void EditAnnotation(object pAnnotation)
        {
            EditObject(pAnnotation, CLIObjectType.Annotation);
        }

        public void DeleteAnnotation(object pAnnotation)
        {
            DeleteObject(pAnnotation, null, CLIObjectType.Annotation, CLIObjectType.UnKnow);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                DisposeImpl();
            }
        }

        /// <summary>
        /// Standard dispose pattern; DisposeImpl is empty for this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
