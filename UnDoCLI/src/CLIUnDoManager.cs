/*
 * Owns a native undo manager and exposes its undo, redo and history queries to managed code,
 * together with a map from native object keys to managed objects. Recorders add map entries while
 * recording. Entries are reference counted so that several native operations can share one key,
 * and an entry disappears when its count reaches zero. The private *Restored methods pass restored
 * objects on to CLIUnDoObject hooks, and listeners hear about finished recordings and restores
 * through EndRecordEvent and RestoreEvent. Disposing frees the GC handles, deletes the native
 * manager and empties the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace UnDoCLI
{
    /// <summary>
    /// Payload for RestoreEvent; a new instance starts with an empty OperationDataA and EndRestore
    /// as the event kind.
    /// </summary>
    public class RestoreEventArgs : EventArgs
    {
        public ArrayList OperationDataA;
        public CLIRestoreEvent RestoreEvent;

        public RestoreEventArgs() 
        {
            OperationDataA = new ArrayList();
            RestoreEvent = CLIRestoreEvent.EndRestore;
        }
    }

    /// <summary>
    /// Describes one restored operation; every field starts empty, with null objects, UnKnow types
    /// and index 0.
    /// </summary>
    public class CLIRestoreOperationData
    {
        public object SObject;
        public object ParentSObject;
        public object NewParentSObject;
        public CLIOperationType OperationType;
        public CLIObjectType ObjectType;
        public CLIObjectType ParentObjectType;
        public int SObjectIndex;

        public CLIRestoreOperationData() 
        {
            SObject = null;
            ParentSObject = null;
            NewParentSObject = null;
            OperationType = CLIOperationType.UnKnow;
            ObjectType = CLIObjectType.UnKnow;
            ParentObjectType = CLIObjectType.UnKnow;
            SObjectIndex = 0;
        }
    }

    public class CLIUnDoManager : IDisposable
    {
        public delegate void EndRecordEventHandler(CLIUnDoManager unDoManager);
        public event EndRecordEventHandler EndRecordEvent;

        public delegate void RestoreEventHandler(CLIUnDoManager sender, RestoreEventArgs restoreEventArgs);
        public event RestoreEventHandler RestoreEvent;

        private unsafe UnDo.UnDoManager* m_pUnDoManager;
        private CLIUnDoRecorder m_pCLIUnDoRecorder;

        /// <summary>
        /// Maps a native key (a pointer value stored as long) to a managed object. It is kept in
        /// step with the count map below, which decides when an entry is dropped.
        /// </summary>
        private Dictionary<long, object> m_dictionaryObject2CliObject;
        private Dictionary<long, int> m_dictionaryObject2CliObjectReferenceCount;
        /// <summary>
        /// On dispose, each handle is freed only if it is allocated, so unallocated handles are
        /// skipped.
        /// </summary>
        private GCHandle m_checkChangedPropertyValuesHandle;
        private GCHandle m_endRecordHandle;
        private GCHandle m_restoreHandle;
        private GCHandle m_deleteOperationHandle;

        /// <summary>
        /// Creates the native manager and the two maps, and hands the end-record, delete-operation
        /// and restore handlers to the native manager; the handles keep their delegates alive
        /// until dispose.
        /// </summary>
        public unsafe CLIUnDoManager()
        {
            m_dictionaryObject2CliObject = new Dictionary<long, object>();
            m_dictionaryObject2CliObjectReferenceCount = new Dictionary<long, int>();
            m_pUnDoManager = UnDo.UnDoManager.New();

            EndRecordDelegate endRecord = new EndRecordDelegate(EndRecorded);
            m_endRecordHandle = GCHandle.Alloc(endRecord);
            CLIUnDoManagerImpl._EndRecord_add(m_pUnDoManager, Marshal.GetFunctionPointerForDelegate(endRecord));

            DeleteOperationDelegate deleteOperation = new DeleteOperationDelegate(DeleteOperationed);
            m_deleteOperationHandle = GCHandle.Alloc(deleteOperation);
            CLIUnDoManagerImpl._DeleteOperation_add(m_pUnDoManager, Marshal.GetFunctionPointerForDelegate(deleteOperation));

            RestoredDelegate restored = new RestoredDelegate(Restored);
            m_restoreHandle = GCHandle.Alloc(restored);
            CLIUnDoManagerImpl._Restored_add(m_pUnDoManager, Marshal.GetFunctionPointerForDelegate(restored));
        }

        /// <summary>
        /// Frees the GC handles first, then unhooks the changed-property callback before deleting
        /// the native manager. The pointer is set to null after deletion so that a second dispose
        /// skips the native part. The two maps are emptied last.
        /// </summary>
        private unsafe void DisposeImpl()
        {
            if (m_checkChangedPropertyValuesHandle.IsAllocated) 
            {
                m_checkChangedPropertyValuesHandle.Free();
            }

            if (m_endRecordHandle.IsAllocated) 
            {
                m_endRecordHandle.Free();
            }

            if (m_restoreHandle.IsAllocated) 
            {
                m_restoreHandle.Free();
            }

            if (m_deleteOperationHandle.IsAllocated) 
            {
                m_deleteOperationHandle.Free();
            }

            if (m_pUnDoManager != null) 
            {
                CLIUnDoManagerImpl._CheckChangedPropertyValues_remove(m_pUnDoManager);
                UnDo.UnDoManager.delete(m_pUnDoManager);
                m_pUnDoManager = null;
            }

            m_dictionaryObject2CliObject.Clear();
            m_dictionaryObject2CliObjectReferenceCount.Clear();
        }

        public unsafe UnDo.UnDoManager* GetUnDoManager() { return m_pUnDoManager; }

        /// <summary>
        /// Creates the recorder on the first call and returns that same instance afterwards.
        /// </summary>
        public CLIUnDoRecorder GetCLIUnDoRecorder() 
        {
            if (m_pCLIUnDoRecorder == null)
    	    {
                m_pCLIUnDoRecorder = new CLIUnDoRecorder(this);
    		}
    		
    	    return m_pCLIUnDoRecorder;
        }

        /// <summary>
        /// This query, like the ones and commands below, passes the native pointer straight
        /// through; after dispose that pointer is null.
        /// </summary>
        public unsafe bool IsUndoing()
        {
            return CLIUnDoManagerImpl._IsUndoing(m_pUnDoManager);
        }

        public unsafe bool IsRedoing()
        {
            return CLIUnDoManagerImpl._IsRedoing(m_pUnDoManager);
        }

        public unsafe int GetUndoCount()
        {
            return CLIUnDoManagerImpl._GetUndoCount(m_pUnDoManager);
        }

        public unsafe int GetRedoCount()
        {
            return CLIUnDoManagerImpl._GetRedoCount(m_pUnDoManager);
        }

        public unsafe void Undo()
        {
            CLIUnDoManagerImpl._Undo(m_pUnDoManager);
        }

        public unsafe void Redo()
        {
            CLIUnDoManagerImpl._Redo(m_pUnDoManager);
        }

        /// <summary>
        /// Empties the native history and both maps together, dropping every key whatever its
        /// count. EndRecordEvent is then raised, as it is after a finished recording.
        /// </summary>
        public unsafe void Clear()
        {
            CLIUnDoManagerImpl._Clear(m_pUnDoManager);
            m_dictionaryObject2CliObject.Clear();
            m_dictionaryObject2CliObjectReferenceCount.Clear();

            if (EndRecordEvent != null)
    	    {
    		    EndRecordEvent(this);
    		}
        }

        /// <summary>
        /// Lets callers raise EndRecordEvent directly; nothing happens when no handler is attached.
        /// </summary>
        public void FireEndRecordEvent() 
        {
            if (EndRecordEvent != null)
    	    {
    		    EndRecordEvent(this);
    		}
        }

        /// <summary>
        /// The pointer value itself is the key. The first object stored for a key stays even if a
        /// later call passes a different object, but every call adds one to the count. For example,
        /// two adds for key 5 leave count 2 and the object from the first add.
        /// </summary>
        public unsafe void AddObject2CliObjectItem(void* pObject, object cliObject)
        {
            long nKey = (long)pObject;

            if (!m_dictionaryObject2CliObject.ContainsKey(nKey)) 
            {
                m_dictionaryObject2CliObject.Add(nKey, cliObject);
            }

            int iRef = 0;

            if (!m_dictionaryObject2CliObjectReferenceCount.TryGetValue(nKey, out iRef)) 
            {
                m_dictionaryObject2CliObjectReferenceCount.Add(nKey, 1);
            }
            else 
            {
                m_dictionaryObject2CliObjectReferenceCount[nKey] = iRef + 1;
            }
        }

        /// <summary>
        /// Takes one off the count, and at zero removes both the count and the object entry. Count
        /// 2 becomes 1 and the object stays; count 1 removes the key. A key with no count is
        /// ignored.
        /// </summary>
        public unsafe void RemoveObject2CliObjectItem(void* pObject)
        {
            long nKey = (long)pObject;
            int iRef = 0;

            if (m_dictionaryObject2CliObjectReferenceCount.TryGetValue(nKey, out iRef))
            {
                if (--iRef > 0) 
                {
                    m_dictionaryObject2CliObjectReferenceCount[nKey] = iRef;
                }
                else 
                {
                    m_dictionaryObject2CliObjectReferenceCount.Remove(nKey);

                    if (m_dictionaryObject2CliObject.ContainsKey(nKey)) 
                    {
                        m_dictionaryObject2CliObject.Remove(nKey);
                    }
                }
            }
        }

        private void EndRecorded() 
        {
            if (EndRecordEvent != null)
    	    {
    		    EndRecordEvent(this);
    		}
        }

        /// <summary>
        /// Passes a restored creation to the object's UnDoCreateRestore hook. Null objects and
        /// objects not derived from CLIUnDoObject are ignored, and the type arguments are not used.
        /// </summary>
        private void CreateRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null) 
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null) 
                {
                    pCLIUnDoObject.UnDoCreateRestore(cliObject, cliParentObject);
                }
            }
        }

        /// <summary>
        /// Same dispatch as CreateRestored, but to UnDoDeleteRestore.
        /// </summary>
        private void DeleteRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null) 
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null) 
                {
                    pCLIUnDoObject.UnDoDeleteRestore(cliObject, cliParentObject);;
                }
            }
        }

        /// <summary>
        /// Same dispatch as CreateRestored, but to UnDoMoveRestore.
        /// </summary>
        private void MoveRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null) 
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null) 
                {
                    pCLIUnDoObject.UnDoMoveRestore(cliObject, cliParentObject);
                }
            }
        }

        /// <summary>
        /// Releases the map references held by a native operation that is being deleted; a zero
        /// pointer returns at once. One reference is released for the key from the base operation.
        /// For create and delete operations, the key is read again through the create-operation
        /// view and released once more only if it is still mapped, so an entry removed by the first
        /// release is not released again.
        /// </summary>
        private unsafe void DeleteOperationed(IntPtr pOperation)
        {
            if (pOperation == IntPtr.Zero) return;
            UnDo.UnDoOperationBase* pUnDoOperationBase = (UnDo.UnDoOperationBase*)pOperation.ToPointer();
            if (pUnDoOperationBase == null) return;
            if (m_dictionaryObject2CliObject.ContainsKey((long)UnDo.UnDoOperationBase._GetObjectP(pUnDoOperationBase))) 
            {
                RemoveObject2CliObjectItem(UnDo.UnDoOperationBase._GetObjectP(pUnDoOperationBase));
            }
            switch(UnDo.UnDoOperationBase._EnumOperationType(pUnDoOperationBase))
            {
                case UnDo.OperationType.OT_DELETE:
                case UnDo.OperationType.OT_CREATE:
                    if (m_dictionaryObject2CliObject.ContainsKey((long)UnDo.UnDoOperationCreate._GetObjectP((UnDo.UnDoOperationCreate*)pUnDoOperationBase)))
                    {
                        RemoveObject2CliObjectItem(UnDo.UnDoOperationCreate._GetObjectP((UnDo.UnDoOperationCreate*)pUnDoOperationBase));
                    }
                    break;				
            }
        }

        /// <summary>
        /// Called by the native manager before and after it undoes or redoes a record. Each restored
        /// operation becomes a CLIRestoreOperationData with the managed objects mapped to its keys;
        /// after the restore, the object's create, delete or move hook runs. RestoreEvent then
        /// carries them all to its listeners.
        /// </summary>
        private unsafe void Restored(std.RestoreOperationVector* vecRestoreOperation, UnDo.RestoreEvent @event)
        {
            RestoreEventArgs restoreEventArgs = new RestoreEventArgs();
            restoreEventArgs.RestoreEvent = (CLIRestoreEvent)@event;
            for (UnDo.RestoreOperation* pOperation = vecRestoreOperation->_Myfirst; pOperation != vecRestoreOperation->_Mylast; pOperation++)
            {
                CLIRestoreOperationData operationData = new CLIRestoreOperationData();
                operationData.OperationType = (CLIOperationType)pOperation->m_eOperationType;
                operationData.ObjectType = (CLIObjectType)pOperation->m_eObjectType;
                operationData.ParentObjectType = (CLIObjectType)pOperation->m_eParentObjectType;
                operationData.SObjectIndex = pOperation->m_iIndex;
                m_dictionaryObject2CliObject.TryGetValue((long)pOperation->m_pObject, out operationData.SObject);
                m_dictionaryObject2CliObject.TryGetValue((long)pOperation->m_pParentObject, out operationData.ParentSObject);
                m_dictionaryObject2CliObject.TryGetValue((long)pOperation->m_pNewParentObject, out operationData.NewParentSObject);
                restoreEventArgs.OperationDataA.Add(operationData);

                if (@event == UnDo.RestoreEvent.EndRestore)
                {
                    switch (operationData.OperationType)
                    {
                        case CLIOperationType.Create:
                            CreateRestored(operationData.SObject, operationData.ObjectType, operationData.ParentSObject, operationData.ParentObjectType);
                            break;
                        case CLIOperationType.Delete:
                            DeleteRestored(operationData.SObject, operationData.ObjectType, operationData.ParentSObject, operationData.ParentObjectType);
                            break;
                        case CLIOperationType.Move:
                            MoveRestored(operationData.SObject, operationData.ObjectType, operationData.NewParentSObject, operationData.ParentObjectType);
                            break;
                    }
                }
            }
            FireRestoreEvent(restoreEventArgs);
        }

        /// <summary>
        /// Raises RestoreEvent with the given arguments when a handler is attached.
        /// </summary>
        private void FireRestoreEvent(RestoreEventArgs restoreEventArgs)
        {
            if (RestoreEvent != null)
    	    {
    		    RestoreEvent(this, restoreEventArgs);
    		}
        }

        /// <summary>
        /// Resources are released only on explicit disposal; when bDisposing is false, nothing is
        /// done.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                DisposeImpl();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
