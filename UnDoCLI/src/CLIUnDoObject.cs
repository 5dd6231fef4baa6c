/*
 * Base class for managed scene objects that take part in undo. The manager calls its create,
 * delete and move hooks during a restore, and every hook here does nothing, so subclasses override
 * only the hooks they need.
 */
using System;
using System.Collections.Generic;

namespace UnDoCLI
{
    public class CLIUnDoObject : IDisposable
    {
        public CLIUnDoObject() {}

        private void DisposeImpl() {}

        public virtual void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties) {}

        public virtual void UnDoCreateRestore(object cliObject, object cliParentObject) {}

        public virtual void UnDoDeleteRestore(object cliObject, object cliParentObject) {}

        public virtual void UnDoMoveRestore(object cliObject, object cliParentObject) {}

        /// <summary>
        /// By default both property hooks return null instead of a dictionary.
        /// </summary>
        public virtual Dictionary<string, string> UnDoRecordPrePropertyValues() { return null; }

        public virtual Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues) { return null; }

        /// <summary>
        /// Sets the parent to null but leaves eParentObjectType unchanged; UnDoGetPreObject below
        /// does the same for the previous object and its type.
        /// </summary>
        public virtual void UnDoGetObjectParent(object pObject, ref object pParentObject, ref CLIObjectType eParentObjectType) 
        { 
            pParentObject = null; 
        }

        public virtual void UnDoGetPreObject(object pObject, object pParentObject, ref object pPreObject, ref CLIObjectType ePreObjectType) 
        { 
            pPreObject = null; 
        }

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
