/*
 * Wraps a pointer to an unmanaged CProcess step so managed callers can read and edit it. The
 * wrapper holds only that pointer and the ID of the manager whose list holds it, and the caller
 * sets both after construction through SetAnimationStep and SetProcessManagerID. Every accessor
 * checks the pointer first and returns "", -1 or a wrapper around null while it is unset. Strings
 * are read by copying an sbyte* into a new string, and written through an ANSI HGlobal copy that
 * is freed as soon as the setter returns.
 */
using System;

using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    /**
	 *	\brief ProcessŒ^‚Ìƒ‰ƒbƒpAProcess‚Ìe‚ÍProcessManager
	 */
    public unsafe class CCLIProcess : IDisposable
    {
        public CCLIProcess()
        {
            // The wrapper starts unbound, and every accessor treats a null pointer as "no step"
            // until SetAnimationStep is called.
            m_pProcess = null;
        }

        protected CProcess* m_pProcess;
        /// <summary>
        /// Set by the caller, not read from the step, so it must be rewritten when the step changes
        /// lists; InsertStep does this, and CCLIAnimationStepManager.MoveProcess finds the source
        /// list by this value.
        /// </summary>
        protected int		m_iProcessManagerID;

        private void CleanUp()
        {
        }

        public void SetAnimationStep(CProcess* pProcess)
        {
            // Only stores the pointer; Dispose frees nothing, so the step itself is never released
            // through this wrapper.
            m_pProcess = pProcess;
        }

        public void SetProcessManagerID(int iProcessManagerID)
        {
            m_iProcessManagerID = iProcessManagerID;
        }
        public int GetProcessManagerID()
        {
            return m_iProcessManagerID;
        }
        /**
		 *	\brief ä‚™Šü‚¦‚éProcessManager–¼‚ð“¾‚é
		 *	
		 *	\return ProcessManager–¼
		 */
        public string GetProcessManagerName()
        {
            // A missing step or a missing parent both give an empty string instead of a
            // dereference of null.
            if (m_pProcess == null || m_pProcess->GetParentProcessManager() == null) return "";

            sbyte* szTemp = m_pProcess->GetParentProcessManager()->GetName();

            if (szTemp != null)
                return new string(szTemp); ;

            return "";
        }
        
        /**
		 *	\brief ÅF¦Processƒ^ƒOID‚Ì•K—v‚Ì‚È‚¢Process –¼‚ð“¾‚é
		 *	
		 *	\return ä‚Ì–¼‘O
		 */
        public string GetName()
        {
            sbyte* szTemp;
            if (m_pProcess == null)
                return "";
            szTemp = m_pProcess->GetName();
            if (szTemp != null)
                return new string(szTemp);

            return "";
        }
        /**
		 *	\brief ÅF¦Processƒ^ƒOID‚Ì•K—v‚Ì‚È‚¢Process ID‚ð“¾‚é
		 *	
		 *	\return ä‚ÌID
		 */
        public int GetID()
        {
            if (m_pProcess == null) return -1;
            return m_pProcess->GetID();
        }

        public CLISBehaviorAction GetBehaviorAction()
        {
            // An unbound wrapper still yields an object, not null; it wraps a null pointer.
            if (m_pProcess == null) return new CLISBehaviorAction(null);
            return new CLISBehaviorAction(m_pProcess->GetBehaviorAction());
        }

        /**
		 *	\brief 复制该步骤到指定的ProcessManager下
		 *	\return 新步骤；复制失败时为null
		 */
        public CCLIProcess Clone(CCLIProcessManager parentProcessManager)
        {
            if (m_pProcess == null || parentProcessManager == null) return null;
            // The parent pointer arrives as a boxed IntPtr from GetProcessManager, so it is
            // unboxed and cast back to a typed pointer.
            CProcessManager* pParent = (CProcessManager*)((IntPtr)parentProcessManager.GetProcessManager()).ToPointer();
            if (pParent == null) return null;
            CProcess* pClone = m_pProcess->Clone(pParent);
            if (pClone == null) return null;
            // AddStep appends the copy's wrapper to the parent's step list and records the
            // parent's ID; a null at any earlier stage returns null.
            return parentProcessManager.AddStep(pClone);
        }

        public System.ValueType GetProcess()
        {
            // Boxes the raw pointer; Clone and the managers' delete and move methods unbox and
            // cast it back.
            return (System.IntPtr)m_pProcess;
        }

        public string GetDesc()
        {
            sbyte* szTemp;
            if (m_pProcess == null)
                return "";
            szTemp = m_pProcess->GetDesc();
            if (szTemp != null)
                return new string(szTemp);

            return "";
        }

        public void SetName(string strName)
        {
            if (m_pProcess == null) return;
            // A null string gives IntPtr.Zero, so a null pointer is passed; the buffer is freed
            // right after the call, so a pointer kept by the step would dangle.
            IntPtr pszName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(strName);
            m_pProcess->SetName((sbyte*)pszName.ToPointer());
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pszName);
        }

        public void SetDesc(string strDesc)
        {
            if (m_pProcess == null) return;
            IntPtr pszDesc = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(strDesc);
            m_pProcess->SetDesc((sbyte*)pszDesc.ToPointer());
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pszDesc);
        }

        /**
		 *	\brief ä‚Ì˜^‰æó‘Ô‚ðÝ’è
		 *	
		 *	\param [in]	bRecCam	J‚Ì˜^‰æ
		 *	\param [in]	bRecIns	ˆí먂Ì˜^‰æ
		 *	\param [in]	bRecOnlySelIns	‘I‘ð’†‚Ìˆí먂Ì‚Ý˜^‰æ
		 *	
		 *	\since H24-07-xx(x) Žž•ªXXXX
		 */
        public void SetRecordState( bool bRecCam, bool bRecIns, bool bRecOnlySelIns )
        {
            if (m_pProcess == null) return;
            // The three record flags are set one after another; an unbound wrapper ignores the
            // whole call.
            m_pProcess->SetRecordCam(bRecCam);
            m_pProcess->SetRecordInstructor(bRecIns);
            m_pProcess->SetRecordOnlySelInstructor(bRecOnlySelIns);
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp is empty, so disposing releases no memory.
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
