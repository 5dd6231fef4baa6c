/*
 * Mirrors an unmanaged tree of process managers and their steps with managed wrappers.
 * CCLIAnimationStepManager holds the top-level CCLIProcessManager list, and each
 * CCLIProcessManager holds an ArrayList of CCLIProcess step wrappers and an ArrayList of child
 * manager wrappers; all of them share one back-reference to the step manager. SetAnimationStep
 * rebuilds a level by walking the unmanaged First/Next lists and recursing into children, and it
 * must run before any lookup. Add and delete calls change the unmanaged side first and then patch
 * the managed lists, while move calls patch them only after the unmanaged call returns true. ID
 * and name lookups walk the managed tree depth-first, and playback calls go straight to the
 * unmanaged step manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NS_SimulationAnimation;
using System.Collections;

namespace AnimationDesignerCLI
{
    //+-------------------------
    /**
     *	\brief ÅF¦Šâˆ¬Ž¿‚ÌStepŠÇ—ƒNƒ‰ƒX
     */
    //+-------------------------
    public unsafe class CCLIProcessManager : IDisposable
    {
        public CCLIProcessManager(CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
        {
            // Stores the pointer but leaves both lists empty; SetAnimationStep is what fills them.
            m_pProcessManager = pProcessManager;
            m_arrCLIProcess = new ArrayList();
            m_arrCLIChildProcessManager = new ArrayList();

            m_cliAnimationStepManager = cliAnimationStepManager;
        }

        public CCLIProcessManager(CCLIAnimationStepManager cliAnimationStepManager)
        {
            m_arrCLIProcess = new ArrayList();
            m_arrCLIChildProcessManager = new ArrayList();

            // Unbound form: GetName, GetID and the other accessors return "", -1 or 0 until
            // SetAnimationStep binds a manager.
            m_pProcessManager = null;

            m_cliAnimationStepManager = cliAnimationStepManager;
        }

        /// <summary>
        /// The two wrapper lists below are copies built from this pointer, and they stay in line
        /// with it only through the edit methods of these classes.
        /// </summary>
        protected CProcessManager* m_pProcessManager;

        /**
         *	\brief ÅF¦CProcess‚É‘Î‰‚·‚éCCLIProcess‚ðŠÇ—‚·‚éId
		 *	\see CCLIProcess
         */
        protected ArrayList m_arrCLIProcess;            

        /**
         *	\brief ÅF¦CProcessManger‚É‘Î‰‚·‚éCCLIProcessManager‚ðŠÇ—‚·‚éId
		 *	\see CCLIProcessManager
         */
        protected ArrayList m_arrCLIChildProcessManager;                                            

        /**
         *	\brief ÅF¦CAnimationStepManager‚É‘Î‰‚µ‚½CCLIAnimationStepManger‚Ö‚Ìƒ|ƒCƒ“ƒ^
		 *	\see CAnimationStepManager, CCLIAnimationStepManager
         */
        protected CCLIAnimationStepManager m_cliAnimationStepManager; 

        private void CleanUp()
        {
        }

        /**
        *	\brief ÅF¦CCLIAnimationStepManger‚ðŽæ“¾‚·‚é
		*
        *	\param [out]	CCLIAnimationStepManger‚Ö‚Ìƒ|ƒCƒ“ƒ^
        */
        public CCLIAnimationStepManager GetAnimationStepManager()
        {
            return this.m_cliAnimationStepManager;
        }

        /**
         *	\brief ÅF¦•¡ŽGŽ¿—pProcessManager‚ÉC^ƒLƒƒƒXƒg‚¹ˆÚs‚·‚é‚½‚ß‚ÌŠÖ”
		 *
         *	\param [in]  pProcessManager     ÝŒv’†‚ÌpProcessManager
         */
        public virtual void SetAnimationStep(CProcessManager* pProcessManager)
        {
            // Both lists are cleared first, so a repeated call rebuilds from scratch instead of
            // appending duplicate wrappers.
            m_arrCLIProcess.Clear();
            m_arrCLIChildProcessManager.Clear();
            m_pProcessManager = pProcessManager;

		    // List‚ð‚­‚ñ‚·‚é
		    {
			    // pProcessManager is dereferenced without a check, so callers must pass a bound
			    // manager. The do/while follows GetNextProcessSite until null, so wrapper order
			    // matches the unmanaged order.
			    CProcess* pStep = pProcessManager->GetFirstProcessSite( false );
			    if( pStep != null )
			    {
				    do
				    {
					    CCLIProcess step = new CCLIProcess();
					    this.m_arrCLIProcess.Add( step );
					    step.SetAnimationStep( pStep );
                        // Each step records this manager's ID, which MoveProcess later uses to
                        // find the list holding the step.
                        step.SetProcessManagerID(pProcessManager->GetID());
					    pStep = pProcessManager->GetNextProcessSite( pStep );
				    }while( pStep != null );
			    }
		    }

            // ChildProcess‚ðŽæ“¾
            {
                CProcessManager* pChildProcessManager = pProcessManager->GetFirstProcessManagerSite();
                if (pChildProcessManager != null)
                {
                    do
                    {
                        // The wrapper type is chosen per child: those flagged by IsChildAnimation
                        // get the CCLIChildAnimation subclass, and SetAnimationStep is virtual so
                        // that subclass can override the build.
                        CCLIProcessManager processMan = pChildProcessManager->IsChildAnimation() ?
                            new CCLIChildAnimation(m_cliAnimationStepManager) : new CCLIProcessManager(m_cliAnimationStepManager);
                        this.m_arrCLIChildProcessManager.Add( processMan );
                        // Recursion: each child rebuilds its own steps and children, so one call
                        // on a root mirrors the whole subtree.
                        processMan.SetAnimationStep( pChildProcessManager );
                        pChildProcessManager = pProcessManager->GetNextProcessManagerSite(pChildProcessManager);
                    }while (pChildProcessManager != null);
                }
            }
        }

        public string GetName()
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return "";

            return new string(pProcessManager->GetName());
        }

        /**
         *	\brief ÅF¦Process¶¬Žž‚ÉŒÂ•Ê‚ÉŠ„‚èU‚ç‚ê‚é¯•ÊID‚ðŽæ“¾
         */
        public int GetID()
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return -1;

            return pProcessManager->GetID();
        }

        /**
         *	\brief ÅF¦‘@ProcessManager—Þ‚ÌƒNƒ‰ƒX‚ÌŽŸ‚É“Ë‚Á‚Ž‚èProcessManager‚É‘Š“–‚·‚éColas
		 *	\see CCLIProcessCla
         */
        public int GetProcessCount()
        {
            return this.m_arrCLIProcess.Count;
        }

        public CCLIProcess GetProcessByIndex(int iIdx)
        {
            // An index at or past the end returns null instead of throwing.
            if (iIdx >= this.m_arrCLIProcess.Count) return null;

            return (CCLIProcess)this.m_arrCLIProcess[iIdx];
        }

        /**
        *	\brief ÅF¦ÅF¦StepManager—ÞŒÅ—L‚Ìˆ—ŽÀsƒŠƒXƒg‚ðŽæ“¾‚·‚é
        */
        public ArrayList GetStepList()
        {
            // Returns the live field, not a copy; CCLIAnimationStepManager.MoveProcess removes
            // wrappers from it directly.
            return this.m_arrCLIProcess;
        }

        public ArrayList GetProcessList()
        {
            // Returns the live child-manager list, not steps; FindProcessManagerByName,
            // FindOwnerList and FindCLIProcessManager recurse through it, and AddProcess appends
            // to it.
            return this.m_arrCLIChildProcessManager;
        }

        public void SetCurProcessByID(int ID, bool bUpdateModel, bool bUpdateCam, bool bCamAni)
        {
            CProcessManager* pProcessManager;
            int tempID = 0;
            if (this.m_pProcessManager != null)
            {
                // The current step is set with the caller's flags, then this manager is made
                // current at step-manager level with all three flags false.
                this.m_pProcessManager->SetCurrentProcessByID(ID, bUpdateModel, bUpdateCam, bCamAni);
                pProcessManager = m_pProcessManager;
                if (pProcessManager == null)
                    tempID = -1;
                else
                    tempID = pProcessManager->GetID();

                m_cliAnimationStepManager.SetCurProcessManagerByID(tempID, false, false, false);
            }

        }

        public void SetCurProcessByID(int iStepID)
        {
            if (this.m_pProcessManager != null)
            {
                // Short form: it passes true for bUpdateModel and false for both camera flags, and
                // it leaves the current manager at step-manager level unchanged.
                this.m_pProcessManager->SetCurrentProcessByID(iStepID, true, false, false);
            }
        }

        /**
         *	\brief ÅF¦Œ»Ý‚ÌProcess‚ð“¾‚é
         */
        public CCLIProcess GetCurrentProcess()
        {
            CCLIProcess cliRetProcess = null;
            if (this.m_pProcessManager == null) return cliRetProcess;
            
            // A manager with any children delegates entirely to them and ignores its own steps,
            // and the first child that reports a current step wins. Only a manager with no
            // children compares its steps with the unmanaged current process ID.
            if (this.m_arrCLIChildProcessManager.Count > 0)
            {
                for (int i = 0; i < this.m_arrCLIChildProcessManager.Count; i++)
                {
                    CCLIProcessManager childProcessManager = (CCLIProcessManager)this.m_arrCLIChildProcessManager[i];
                    if (childProcessManager != null)
                    {
                        cliRetProcess = childProcessManager.GetCurrentProcess();

                        if (cliRetProcess != null)
                        {
                            return cliRetProcess;
                        }
                    }
                }
            }
            else
            {
                int iCurProcessID = m_pProcessManager->GetCurrentProcessID();
                for (int i = 0; i < this.m_arrCLIProcess.Count; i++)
                {
                    CCLIProcess wkProcess = (CCLIProcess)this.m_arrCLIProcess[i];
                    // Linear scan by step ID; if no wrapper matches, for example because the list
                    // was not rebuilt, null is returned.
                    if (wkProcess.GetID().Equals(iCurProcessID))
                    {
                        cliRetProcess = wkProcess;
                        return cliRetProcess;
                    }
                }
            }
            return cliRetProcess;
        }

        // ‹ó‚ÌProcess‚ð¶¬‚µ‚½Œã‚ÉProcess“à–¼‘O‚ðÝ’è‚·‚éŠÖ”
        public CCLIProcess AddStep(CProcess* pProcess)
        {
            CCLIProcess cliProcess = null;

            if (pProcess == null)
            {
                return cliProcess;
            }

            // The wrapper is appended at the end of the managed list.
            cliProcess = new CCLIProcess();

            this.m_arrCLIProcess.Add(cliProcess);

            cliProcess.SetAnimationStep(pProcess);
            // The manager ID comes from the step's own parent rather than from this manager, so a
            // step owned elsewhere is recorded with that owner's ID.
            cliProcess.SetProcessManagerID(pProcess->GetParentProcessManager()->GetID());

            return cliProcess;
        }

        public CCLIProcess GetProcessByID(int iProcessID)
        {

            CCLIProcess wkProcess = null;
            // Only this manager's own steps are searched, not its children, and the first wrapper
            // with a matching ID is returned.
            if (this.m_arrCLIProcess.Count <= 0)
            {
                return wkProcess;
            }

            for (int i = 0; i < this.m_arrCLIProcess.Count; i++)
            {
                wkProcess = (CCLIProcess)this.m_arrCLIProcess[i];
                if (wkProcess != null &&
                   wkProcess.GetID().Equals(iProcessID))
                {
                    return wkProcess;
                }
            }
            return null;
        }

        /**
		 *	\brief ÅF¦Process‚Ì«Ši‚Ìæ“¾
		 *	
		 *	\param [in]	iProcessID  Process‚Ì “à•”ID
		 *	
		 *	\return Process‚Ì«Ši
		 *	
		 *	\since H24-07-26(U) 14:35
		 */
        public int GetProcessIdxByID(int iProcessID)
        {
            CProcessManager* pProcessManager = m_pProcessManager; if (pProcessManager == null) return -1;
            // The position comes from the unmanaged manager, not from the managed list; -1 means
            // unbound.
            return pProcessManager->GetProcessIdxByID(iProcessID);
        }

        public System.ValueType GetProcessManager()
        {
            // Boxed pointer; callers unbox it to IntPtr and cast it to CProcessManager*.
            return (System.IntPtr)m_pProcessManager;
        }

        /**
         * \brief pProcess Šµ—Ä–¼‚ðŽæ“¾
         */
        public string GetDesc()
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return "";

            return new string(pProcessManager->GetDesc());
        }

        public int RegisterProcessID()
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            // Returns 0 when unbound, where GetID returns -1.
            if (pProcessManager == null) return 0;

            return pProcessManager->RegisterProcessID();
        }

        /**
         *	\brief ÅF¦Process‚ÌªìŠÖ”
         *	
         *	\param [in]  pProcessManager	í—ÞðˆÙ(“ž’B“I‡‹°)
         *	\param [out]  CCLIProcessManager*	•Ô‚¹‚éƒ|ƒCƒ“ƒ^
         *	\return Process
         */
        public virtual CCLIProcessManager AddChildProcess(CProcessManager* pProcessManager)
        {
            CCLIProcessManager processMan = null;
            if (pProcessManager == null)
            {
                return processMan;
            }

            // Always creates the plain wrapper, without the IsChildAnimation check that
            // SetAnimationStep makes; the method is virtual, so a subclass may do otherwise.
            processMan = new CCLIProcessManager(m_cliAnimationStepManager);

            this.m_arrCLIChildProcessManager.Add(processMan);

            // The new wrapper is appended at the end of the child list and then mirrors the added
            // manager's whole subtree.
            processMan.SetAnimationStep(pProcessManager);

            return processMan;
        }

        /**
         *	\brief 复制该ProcessManager到指定的ProcessManager下
         *	\return 新ProcessManager；复制失败时为null
         */
        public CCLIProcessManager Clone(CCLIProcessManager parentProcessManager)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null || parentProcessManager == null) return null;
            CProcessManager* pParent = (CProcessManager*)((IntPtr)parentProcessManager.GetProcessManager()).ToPointer();
            if (pParent == null) return null;
            // Same pattern as CCLIProcess.Clone: the pointer is unboxed, the unmanaged manager
            // copies itself under the parent, and the parent's AddChildProcess wraps and mirrors
            // the copy.
            CProcessManager* pClone = pProcessManager->Clone(pParent);
            if (pClone == null) return null;
            return parentProcessManager.AddChildProcess(pClone);
        }

        /**
         *	\brief 把该ProcessManager（子动画）另存为动画文件
         */
        public void SaveAs(string strFilePath)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null || strFilePath == null) return;
            // fixed pins the string and passes its UTF-16 characters directly, unlike SetName's
            // ANSI copy; the pointer is only valid inside the block.
            fixed (char* pszFilePath = strFilePath)
            {
                pProcessManager->SaveAs(pszFilePath);
            }
        }

        public int GetChildProcessManagerCount()
        {
            return this.m_arrCLIChildProcessManager.Count;
        }

        public CCLIProcessManager GetChildProcessManagerByIndex(int iIdx)
        {
            // An index at or past the end returns null.
            if (iIdx >= this.m_arrCLIChildProcessManager.Count) return null;

            return (CCLIProcessManager)this.m_arrCLIChildProcessManager[iIdx];
        }

        public CCLIProcessManager GetChildProcessManagerByID(int iProcessManagerID)
        {
            CCLIProcessManager wkProcessManager = null;
            if (this.m_arrCLIChildProcessManager.Count <= 0)
            {
                return wkProcessManager;
            }

            // Depth-first: each child is compared, then its whole subtree, before the next
            // sibling, and this manager itself is never compared. With children A (id 2, child C
            // id 5) and B (id 5), a search for 5 returns C.
            for (int i = 0; i < this.m_arrCLIChildProcessManager.Count; i++)
            {
                wkProcessManager = (CCLIProcessManager)this.m_arrCLIChildProcessManager[i];
                if (wkProcessManager != null)
                {
                    CProcessManager* pChildProcessManager = wkProcessManager.m_pProcessManager;
                    int id;
                    // A child whose pointer is null counts as ID -1.
                    if (pChildProcessManager == null) id = -1;
                    else id = pChildProcessManager->GetID();

                    if (id.Equals(iProcessManagerID))
                    {
                        return wkProcessManager;
                    }

                    CCLIProcessManager cliProMan = wkProcessManager.GetChildProcessManagerByID(iProcessManagerID);
                    if (cliProMan != null)
                    {
                        return cliProMan;
                    }
                }
            }
            return null;
        }

        public void InsertStep(CCLIProcess pCLIStep, int iIdx)
        {
            // An index equal to Count appends, and a larger one is ignored without notice. Only
            // the managed list changes here.
            if (pCLIStep == null || iIdx > this.m_arrCLIProcess.Count)
            {
                return;
            }

            this.m_arrCLIProcess.Insert(iIdx, pCLIStep);
            // Rewrites the step's manager ID to this manager so later MoveProcess lookups find the
            // right list; this dereferences m_pProcessManager, so the manager must be bound.
            pCLIStep.SetProcessManagerID(m_pProcessManager->GetID());
        }

        public int FindCLIProcessIndex(CCLIProcess process)
        {
            if (process == null)
            {
                return -1;
            }

            for (int i = 0; i < this.m_arrCLIProcess.Count; i++)
            {
                CCLIProcess wkProcess = (CCLIProcess)this.m_arrCLIProcess[i];
                // Reference comparison: it finds this exact wrapper, not another wrapper with the
                // same step ID.
                if ((wkProcess != null) && (process == wkProcess))
                {
                    return i;
                }
            }

            return -1;
        }

        public CCLIProcess FindProcessByAnimationID(int iBehaviorActionID)
        {
            CCLIProcess cliProcess = null;
            if (this.m_arrCLIProcess.Count <= 0 && this.m_arrCLIChildProcessManager.Count <= 0)
            {
                return cliProcess;
            }

            // Own steps are searched before any child, then children depth-first, matching on each
            // step's behavior-action ID; the first hit in this order wins.
            for (int i = 0; i < this.m_arrCLIProcess.Count; i++)
            {
                if (((CCLIProcess)(this.m_arrCLIProcess[i])).GetBehaviorAction().GetID().Equals(iBehaviorActionID))
                {
                    return (CCLIProcess)this.m_arrCLIProcess[i];
                }
            }

            for (int i = 0; i < this.m_arrCLIChildProcessManager.Count; i++)
            {
                CCLIProcessManager childProcessManager = (CCLIProcessManager)this.m_arrCLIChildProcessManager[i];
                if (childProcessManager != null)
                {
                    cliProcess = childProcessManager.FindProcessByAnimationID(iBehaviorActionID);
                    if (cliProcess != null)
                    {
                        return cliProcess;
                    }
                }
            }

            return cliProcess;
        }

        public void SetName(string strName)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return;
            IntPtr pszName = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(strName);
            pProcessManager->SetName((sbyte*)pszName.ToPointer());
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pszName);
        }

        public void SetDesc(string strDesc)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return;
            IntPtr pszDesc = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(strDesc);
            pProcessManager->SetDesc((sbyte*)pszDesc.ToPointer());
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pszDesc);
        }

        /**
         *	\brief 新建步骤（iProcessID为-1时由本地分配ID），bSetCurrent为真时设为当前步骤
         *	\return 新步骤；本地未能创建时为null
         */
        public CCLIProcess AddStep(int iProcessID, string strName, bool bSetCurrent)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null) return null;
            CProcess* pProcess;
            fixed (char* pszName = strName)
            {
                pProcess = pProcessManager->AddProcess(iProcessID, pszName, bSetCurrent);
            }
            return AddStep(pProcess);
        }

        //删除步骤
        public void DeleteProcess(CCLIProcess process, bool bRelease)
        {
            if (process == null) return;
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager != null)
            {
                // The unmanaged step is deleted with bRelease passed through, and the wrapper is
                // removed even when this manager is unbound. The removed wrapper keeps its old
                // pointer.
                pProcessManager->DeleteProcess((CProcess*)((IntPtr)process.GetProcess()).ToPointer(), bRelease);
            }
            this.m_arrCLIProcess.Remove(process);
        }

        //删除子ProcessManager
        public void DeleteChildProcessManager(CCLIProcessManager processManager, bool bRelease)
        {
            if (processManager == null) return;
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager != null)
            {
                // Uses the child's pointer field directly. Only this manager's own child list is
                // edited, so a manager deeper in the tree is not removed from the managed side
                // here.
                pProcessManager->DeleteChildProcessManager(processManager.m_pProcessManager, bRelease);
            }
            this.m_arrCLIChildProcessManager.Remove(processManager);
        }

        public CCLIProcess FindProcessByName(string strName)
        {
            foreach (CCLIProcess process in this.m_arrCLIProcess)
            {
                // Exact, case-sensitive match over own steps only, and the first match wins.
                if (process != null && process.GetName() == strName) return process;
            }
            return null;
        }

        //下一个步骤；已是最后一个时为null
        public CCLIProcess GetNextProcess(CCLIProcess process)
        {
            int iIdx = FindCLIProcessIndex(process);
            // Example: with 3 steps, index 2 gives 3 >= 3 and returns null; a wrapper that is not
            // in the list gives -1 and also returns null.
            if (iIdx < 0 || iIdx + 1 >= this.m_arrCLIProcess.Count) return null;
            return (CCLIProcess)this.m_arrCLIProcess[iIdx + 1];
        }

        //processManager是否为本ProcessManager的下级（子或更下层）
        public bool IsChildProcessManager(CCLIProcessManager processManager)
        {
            if (processManager == null) return false;
            foreach (CCLIProcessManager child in this.m_arrCLIChildProcessManager)
            {
                if (child == null) continue;
                // Depth-first over the managed tree; this manager counts only if it appears
                // somewhere in its own subtree.
                if (child == processManager || child.IsChildProcessManager(processManager)) return true;
            }
            return false;
        }

        //把步骤移到最前
        public bool MoveProcessToHead(CCLIProcess process, bool bUpdate)
        {
            CProcessManager* pProcessManager = m_pProcessManager;
            if (pProcessManager == null || process == null) return false;
            // The managed list changes only after the unmanaged move succeeds; Remove then
            // Insert(0) keeps a single copy and puts it first.
            if (!pProcessManager->MoveProcessToHead((CProcess*)((IntPtr)process.GetProcess()).ToPointer(), bUpdate)) return false;
            this.m_arrCLIProcess.Remove(process);
            this.m_arrCLIProcess.Insert(0, process);
            return true;
        }

        public virtual CCLIProcessManager GetParentProcessManager()
        {
            if (m_pProcessManager->GetParentProcessManager() != null)
            {
                // The parent wrapper is located by name through the step manager's tree search,
                // which returns the first name match in depth-first order.
                return m_cliAnimationStepManager.FindProcessManagerByName(new string(m_pProcessManager->GetParentProcessManager()->GetName()));
            }

            return null;
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp is empty, so disposing releases neither the pointer nor the wrappers.
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    //+-------------------------
    /**
     *	\brief ÅF¦i<<#>>j—ÞŽo—pAnimationStet‚ÌŠÇ—ƒNƒ‰ƒX
     */
    //+-------------------------
    public unsafe class CCLIAnimationStepManager : IDisposable
    {
        /// <summary>
        /// Back-reference handed out by GetSAManager; nothing else in this class uses it.
        /// </summary>
        private CCLISimulationAnimationManager m_SAManager;
        /**
         *	\brief ÅF¦C++‘¤Step‚ÌŠÇ—ƒNƒ‰ƒX‚É‘Î‚·‚éƒ|ƒCƒ“ƒ^
		 *	\see CAnimationStepManager
         */
        private CAnimationStepManager* m_pStepManager;

        /// <summary>
        /// Top-level wrappers only; children hang off each wrapper's child list, so lookups recurse
        /// through GetProcessList.
        /// </summary>
        private ArrayList m_arrCLIProcessManager;

        public CCLIAnimationStepManager(CAnimationStepManager* pStepManager, CCLISimulationAnimationManager SAManager)
        {
            m_pStepManager = pStepManager;
            m_arrCLIProcessManager = new ArrayList();

            m_SAManager = SAManager;
        }

        public CCLIAnimationStepManager(CCLISimulationAnimationManager SAManager)
        {
            // m_pStepManager keeps its default null, so every playback call is a no-op until
            // SetAnimationStep binds it.
            m_arrCLIProcessManager = new ArrayList();

            m_SAManager = SAManager;
        }

        private void CleanUp()
        {
        }

        /**
        *	\brief ÅF¦CCLISimulationAnimationManager‚ðŽæ“¾‚·‚é
        *
        *	\param [out]	CCLISimulationAnimationManager‚Ö‚Ìƒ|ƒCƒ“ƒ^
        */
        public CCLISimulationAnimationManager GetSAManager()
        {
            return this.m_SAManager;
        }

        public void Clear()
        {
            // Drops the wrapper tree and unbinds; the unmanaged step manager is not touched.
            m_arrCLIProcessManager.Clear();
            m_pStepManager = null;
        }

        // 本地StepManager下的ProcessManager逐一包装成CCLIProcessManager
        public void SetAnimationStep(CAnimationStepManager* pStepManager)
        {
            // The list is cleared before the null check, so passing null empties the tree and
            // unbinds.
            m_arrCLIProcessManager.Clear();
            m_pStepManager = pStepManager;
            if (pStepManager == null) return;

            CProcessManager* pProcessManager = pStepManager->GetFirstProcessManagerSite();
            while (pProcessManager != null)
            {
                // As in CCLIProcessManager.SetAnimationStep, the IsChildAnimation flag picks the
                // wrapper type, and each wrapper then builds its own subtree.
                CCLIProcessManager processMan = pProcessManager->IsChildAnimation() ?
                    new CCLIChildAnimation(this) : new CCLIProcessManager(this);
                this.m_arrCLIProcessManager.Add(processMan);
                processMan.SetAnimationStep(pProcessManager);
                pProcessManager = pStepManager->GetNextProcessManagerSite(pProcessManager);
            }
        }

        // 按名称查找ProcessManager（包括子ProcessManager）
        public CCLIProcessManager FindProcessManagerByName(string strName)
        {
            return FindProcessManagerByName(this.m_arrCLIProcessManager, strName);
        }

        private static CCLIProcessManager FindProcessManagerByName(ArrayList arrProcessManager, string strName)
        {
            // Depth-first by exact name: a manager is compared before its children, and its whole
            // subtree before the next sibling.
            foreach (CCLIProcessManager processMan in arrProcessManager)
            {
                if (processMan == null) continue;
                if (processMan.GetName() == strName) return processMan;

                CCLIProcessManager childProcessMan = FindProcessManagerByName(processMan.GetProcessList(), strName);
                if (childProcessMan != null) return childProcessMan;
            }
            return null;
        }

        public System.ValueType GetAnimationStepPtr()
        {
            return (System.IntPtr)m_pStepManager;
        }

        public CCLIProcessManager GetCLIProcessManagerByIndex(int iIdx)
        {
            // An index at or past the end returns null; only top-level managers are indexed.
            if (iIdx >= this.m_arrCLIProcessManager.Count) return null;

            return (CCLIProcessManager)this.m_arrCLIProcessManager[iIdx];
        }

        /**
        *	\brief ÅF¦ŠÄŽ‹ProcessManager‚ðƒŠƒXƒg“à‚©‚çuv‚·‚é
        *
        *	\param [in] iID ƒŠƒXƒgˆêÚ‚Identify ID
        *
        *	\return uvÏ‚œ‚½‚ÍŒÂ¬Ïˆ—p“à•ôProcessManager‚Ìˆê°
        *
        *	\since H24-06-21(^) 23:113
        */
        public CCLIProcessManager GetCLIProcessManagerByID(int iID)
        {
            CCLIProcessManager cliProcessManager;
            CCLIProcessManager cliRetProcessMan = null;
            // Each top-level manager is compared first, then its subtree through
            // GetChildProcessManagerByID, and the loop stops at the first hit. With top level [A
            // id 1 (child C id 4), B id 4], a search for 4 returns C, not B.
            for (int i = 0; i < this.m_arrCLIProcessManager.Count; i++)
            {
                cliProcessManager = (CCLIProcessManager)this.m_arrCLIProcessManager[i];
                if (cliProcessManager != null)
                {
                    if (cliProcessManager.GetID().Equals(iID))
                    {
                        cliRetProcessMan = cliProcessManager;
                        break;
                    }

                    cliRetProcessMan = cliProcessManager.GetChildProcessManagerByID(iID);
                    if (cliRetProcessMan != null)
                    {
                        break;
                    }
                }
            }

            return cliRetProcessMan;
        }

        public int GetCLIProcessManagerCount()
        {
            return this.m_arrCLIProcessManager.Count;
        }

        /*
		**	\brief	ù‚ÉXV‚³‚ê‚Ä‚¢‚éProcessManager‚Ìuî•ñvŽæ“¾
		**
		**	\param			i_[o—Í	
		**	\retval			“ž’B‚Æƒˆ“à•Ô‰ñ’l—p‚ÌuStepc‚¢vî•ñ
		*/
        public CCLIProcessManager GetCurrentCLIProcessManager()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return null;

            // The current ID comes from the unmanaged side; a wrapper tree that was not rebuilt
            // after changes can make the lookup return null.
            int iCurrentProcessManagerID = pStepManager->GetCurrentProcessManagerID();

            return GetCLIProcessManagerByID(iCurrentProcessManagerID);
        }

        /*
		**	\brief	‚€ŽœÉ‚ÌProcess‚Ìì¬
		*/
        public CCLIProcess GetCurrentCLIProcess()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return null;

            int iCurrentProcessManagerID = pStepManager->GetCurrentProcessManagerID();
            CCLIProcessManager cliProcMan = GetCLIProcessManagerByID(iCurrentProcessManagerID);
            if (cliProcMan == null) return null;

            // Delegates to that manager's GetCurrentProcess, which passes into its children when
            // it has any.
            return cliProcMan.GetCurrentProcess();
        }

        public void PlayAnimation(CLIAnimationPlayMode playMode, bool bReverse, bool bChangeProcess)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {

                // The managed and unmanaged play-mode enums are cast by numeric value, so their
                // members must line up.
                pStepManager->PlayAnimation((CAnimationStepManager.AnimationPlayMode)playMode, bReverse, bChangeProcess);
            }
        }

        public void Continue()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {
                pStepManager->Continue();
            }
        }

        public void StopAnimation()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {
                pStepManager->StopAnimation();
            }
        }

        public bool IsPlaying()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return false;

            return pStepManager->IsPlaying();
        }

        /*
        **	\brief	J‚Ì“à—eXV‚ð‚±‚Ìå“ž’BSkill(ProcessManager)‚É‚·‚é•ˆméØŒÀ‚Ì1‚©
        **
        **	\param i_[o—Í]	[‚ÉˆÚs‚·‚éStep‚Ì ww—p¯•ÊID
        */
        public void SetCurProcessManagerByID(int id, bool bUpdateModel, bool bUpdateCam, bool bCamAni)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {
                pStepManager->SetCurProcessManagerByID(id, bUpdateModel, bUpdateCam, bCamAni);
            }
        }




        public void Rewind(CLIAnimationPlayMode playMode, bool bReverse)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            // Each link of the chain (step manager, focus manager, focus process) is checked for
            // null before the rewind.
            if (pStepManager != null && pStepManager->GetFocusProcessManager() != null && pStepManager->GetFocusProcessManager()->GetFocusProcess() != null)
            {

                pStepManager->GetFocusProcessManager()->GetFocusProcess()->RewindAnimation();
            }
        }

        public CCLIProcessManager AddProcess(CCLIProcessManager process, CCLIProcessManager parentProcessManager)
        {
            // Only the managed tree is edited: the wrapper is appended to the parent's child list,
            // or to the top level when the parent is null. Nothing is created on the unmanaged
            // side.
            if (parentProcessManager != null)
            {
                parentProcessManager.GetProcessList().Add(process);
            }
            else
            {
                m_arrCLIProcessManager.Add(process);
            }

            return process;
        }

        /**
         *	\brief 新建ProcessManager（ID与名称），加到parentProcessManager下（为null时加到顶层）
         *	\return 新ProcessManager；本地未能创建时为null
         */
        public CCLIProcessManager AddProcess(int iProcessID, string strProcessName, CCLIProcessManager parentProcessManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return null;
            CProcessManager* pParent = null;
            if (parentProcessManager != null)
            {
                // A null parent passes a null pointer to AddProcessManager.
                pParent = (CProcessManager*)((IntPtr)parentProcessManager.GetProcessManager()).ToPointer();
            }
            CProcessManager* pProcessManager;
            // fixed pins the name and passes its UTF-16 characters; a null name gives a null
            // pointer.
            fixed (char* pszName = strProcessName)
            {
                pProcessManager = pStepManager->AddProcessManager(iProcessID, pszName, pParent);
            }
            if (pProcessManager == null) return null;

            // Always the plain wrapper class; it mirrors the new manager, then AddProcess places
            // it at the end of the parent's list or the top level.
            CCLIProcessManager processMan = new CCLIProcessManager(this);
            processMan.SetAnimationStep(pProcessManager);
            return AddProcess(processMan, parentProcessManager);
        }

        /**
         *	\brief 按实例的配置路径查找该实例的子动画（ProcessManager）
         */
        public CCLIProcessManager GetChildAnimationByPlcPath(string strPlcPath)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || strPlcPath == null) return null;
            CProcessManager* pProcessManager;
            fixed (char* pszPlcPath = strPlcPath)
            {
                pProcessManager = pStepManager->GetChildAnimationByPlcPath(pszPlcPath);
            }
            if (pProcessManager == null) return null;

            // An existing wrapper for the found pointer is reused, matched by pointer identity.
            // Otherwise a fresh wrapper is built but not added to the tree, so later tree searches
            // will not return it.
            CCLIProcessManager processMan = FindCLIProcessManager(this.m_arrCLIProcessManager, pProcessManager);
            if (processMan == null)
            {
                processMan = new CCLIProcessManager(this);
                processMan.SetAnimationStep(pProcessManager);
            }
            return processMan;
        }

        private static CCLIProcessManager FindCLIProcessManager(ArrayList arrProcessManager, CProcessManager* pProcessManager)
        {
            foreach (CCLIProcessManager processMan in arrProcessManager)
            {
                if (processMan == null) continue;
                // The boxed pointers are unboxed to IntPtr and compared by address.
                if ((IntPtr)processMan.GetProcessManager() == (IntPtr)pProcessManager) return processMan;

                CCLIProcessManager childProcessMan = FindCLIProcessManager(processMan.GetProcessList(), pProcessManager);
                if (childProcessMan != null) return childProcessMan;
            }
            return null;
        }

        //删除ProcessManager（顶层或子级）
        public void DeleteProcessManager(CCLIProcessManager processManager, bool bRelease)
        {
            if (processManager == null) return;
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {
                // The unmanaged delete comes first; then the wrapper is removed from whichever
                // list holds it, top level or any depth. If no list holds it, nothing managed
                // changes.
                pStepManager->DeleteProcessManager((CProcessManager*)((IntPtr)processManager.GetProcessManager()).ToPointer(), bRelease);
            }
            ArrayList owner = FindOwnerList(this.m_arrCLIProcessManager, processManager);
            if (owner != null) owner.Remove(processManager);
        }

        //把步骤移到目标步骤之后（可跨ProcessManager）
        public bool MoveProcess(CCLIProcess sourceProcess, CCLIProcess targetProcess)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || sourceProcess == null || targetProcess == null) return false;
            if (!pStepManager->MoveProcess((CProcess*)((IntPtr)sourceProcess.GetProcess()).ToPointer(),
                (CProcess*)((IntPtr)targetProcess.GetProcess()).ToPointer())) return false;

            // The source and target lists are found through the manager IDs stored in the step
            // wrappers, so those IDs must be current.
            CCLIProcessManager sourceManager = GetCLIProcessManagerByID(sourceProcess.GetProcessManagerID());
            CCLIProcessManager targetManager = GetCLIProcessManagerByID(targetProcess.GetProcessManagerID());
            // Removing the source before reading the target index keeps the index right when both
            // steps share a list. With [A,B,C], moving A after C gives IndexOf(C)=1, so A is
            // inserted at 2. InsertStep also rewrites A's manager ID.
            if (sourceManager != null) sourceManager.GetStepList().Remove(sourceProcess);
            if (targetManager != null)
            {
                targetManager.InsertStep(sourceProcess, targetManager.FindCLIProcessIndex(targetProcess) + 1);
            }
            return true;
        }

        //把步骤移到目标ProcessManager的最前
        public bool MoveProcess(CCLIProcess sourceProcess, CCLIProcessManager targetManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || sourceProcess == null || targetManager == null) return false;
            if (!pStepManager->MoveProcess((CProcess*)((IntPtr)sourceProcess.GetProcess()).ToPointer(),
                (CProcessManager*)((IntPtr)targetManager.GetProcessManager()).ToPointer())) return false;

            CCLIProcessManager sourceManager = GetCLIProcessManagerByID(sourceProcess.GetProcessManagerID());
            if (sourceManager != null) sourceManager.GetStepList().Remove(sourceProcess);
            // The target manager is used as given rather than looked up by ID; index 0 puts the
            // step first.
            targetManager.InsertStep(sourceProcess, 0);
            return true;
        }

        //把ProcessManager移到目标ProcessManager之后
        public bool MoveProcessManager(CCLIProcessManager sourceManager, CCLIProcessManager targetManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || sourceManager == null || targetManager == null) return false;
            if (!pStepManager->MoveProcessManager((CProcessManager*)((IntPtr)sourceManager.GetProcessManager()).ToPointer(),
                (CProcessManager*)((IntPtr)targetManager.GetProcessManager()).ToPointer())) return false;

            ArrayList sourceOwner = FindOwnerList(this.m_arrCLIProcessManager, sourceManager);
            // The source is removed before the target's index is read, so a move within one list
            // lands right after the target. [A,B,C], moving A after C: [B,C], IndexOf(C)=1, insert
            // at 2 → [B,C,A].
            if (sourceOwner != null) sourceOwner.Remove(sourceManager);
            ArrayList targetOwner = FindOwnerList(this.m_arrCLIProcessManager, targetManager);
            if (targetOwner != null) targetOwner.Insert(targetOwner.IndexOf(targetManager) + 1, sourceManager);
            return true;
        }

        //后一个ProcessManager（本地按播放顺序给出）
        public CCLIProcessManager GetNextProcessManager(CCLIProcessManager currentManager, bool bSkipChildren, CCLIProcessManager parentManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || currentManager == null) return null;
            // The unmanaged side chooses the next manager, and its wrapper is found by pointer
            // anywhere in the tree; null is returned if no wrapper exists. A null parentManager
            // passes a null pointer.
            CProcessManager* pNext = pStepManager->GetNextProcessManager((CProcessManager*)((IntPtr)currentManager.GetProcessManager()).ToPointer(),
                bSkipChildren, parentManager != null ? (CProcessManager*)((IntPtr)parentManager.GetProcessManager()).ToPointer() : null);
            if (pNext == null) return null;
            return FindCLIProcessManager(this.m_arrCLIProcessManager, pNext);
        }

        //前一个ProcessManager
        public CCLIProcessManager GetPreProcessManager(CCLIProcessManager currentManager, bool bSkipChildren, CCLIProcessManager parentManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || currentManager == null) return null;
            // Mirror of GetNextProcessManager for the previous manager, with the same pointer
            // lookup and null cases.
            CProcessManager* pPre = pStepManager->GetPreProcessManager((CProcessManager*)((IntPtr)currentManager.GetProcessManager()).ToPointer(),
                bSkipChildren, parentManager != null ? (CProcessManager*)((IntPtr)parentManager.GetProcessManager()).ToPointer() : null);
            if (pPre == null) return null;
            return FindCLIProcessManager(this.m_arrCLIProcessManager, pPre);
        }

        //找到包含processManager的列表（顶层列表或某个ProcessManager的子列表）
        private static ArrayList FindOwnerList(ArrayList arrProcessManager, CCLIProcessManager processManager)
        {
            // This level is checked before any subtree. The list object itself is returned so the
            // caller can Remove or Insert in place.
            if (arrProcessManager.Contains(processManager)) return arrProcessManager;
            foreach (CCLIProcessManager processMan in arrProcessManager)
            {
                if (processMan == null) continue;
                ArrayList owner = FindOwnerList(processMan.GetProcessList(), processManager);
                if (owner != null) return owner;
            }
            return null;
        }

        public int FindProcessManagerIndex(CCLIProcessManager processManager)
        {
            if (processManager == null)
            {
                return -1;
            }

            // Reference match on the top level only; a child manager gives -1.
            for (int i = 0; i < this.m_arrCLIProcessManager.Count; i++)
            {
                CCLIProcessManager wkProcessMan = (CCLIProcessManager)this.m_arrCLIProcessManager[i];
                if ((wkProcessMan != null) && (processManager == wkProcessMan))
                {
                    return i;
                }
            }

            return -1;
        }

        public void InsertProcessManager(CCLIProcessManager processManager, int iIdx)
        {
            // Top-level list only: an index equal to Count appends, and a larger one is ignored.
            // The unmanaged side is not changed.
            if (processManager == null || iIdx > this.m_arrCLIProcessManager.Count)
            {
                return;
            }

            this.m_arrCLIProcessManager.Insert(iIdx, processManager);
        }

        public void PauseAnimation()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {
                pStepManager->PauseAnimation();
            }
        }

        public bool IsPauseState()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return false;

            return pStepManager->IsPauseState();
        }

        /*
		**	\brief	“ü—Íî•ñŽæ“¾
		*/
        public CCLIProcessManager GetFocusProcessManager()
        {
            CCLIProcessManager cliProcMan = null;
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return cliProcMan;

            CProcessManager* pFocusProcessManager = pStepManager->GetFocusProcessManager();
            if (pFocusProcessManager != null)
            {
                // Looked up by ID in the whole wrapper tree, so a focus manager at any depth is
                // found.
                cliProcMan = GetCLIProcessManagerByID(pFocusProcessManager->GetID());
            }

            return cliProcMan;
        }

        /*
		**	\brief	Makes the given process manager the one the focus-dependent calls (play speed, continuous play, rewind) act on.
		*/
        public void SetFocusProcessManager(CCLIProcessManager cliProcessManager)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null || cliProcessManager == null) return;

            // Only the unmanaged top-level managers are walked, matched by ID; if none matches,
            // the focus stays as it was.
            for (CProcessManager* pProcessManager = pStepManager->GetFirstProcessManagerSite(); pProcessManager != null; pProcessManager = pStepManager->GetNextProcessManagerSite(pProcessManager))
            {
                if (pProcessManager->GetID() == cliProcessManager.GetID())
                {
                    pStepManager->SetFocusProcessManager(pProcessManager);
                    return;
                }
            }
        }


        public void SetPlayMode(CLIAnimationPlayMode playMode)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null)
            {

                pStepManager->SetPlayMode((CAnimationStepManager.AnimationPlayMode)playMode);
            }
        }

        public CLIAnimationPlayMode GetPlayMode()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null)
                return CLIAnimationPlayMode.PLAY_MODE_NONE;

            return (CLIAnimationPlayMode)pStepManager->GetPlayMode();
        }

        /*
        **	\brief	ŽwŽ¦pÌ“¯ÉˆêŽŸ“¹½‚“à
        **	
        **	\param [in]		iBehaviorActionID	BehaviorAction‚Ì ID–u
        **	\param [out]      CCLIProcess*	ŒÂ¬Ïî•ñ‚ÌProcess
        **	\return œŽå‚ÉŠiŽqŽœÌ˜^‰æŒ‹‚Ì‚ÈÊp‚Å‚ÌŽœÌ CCLIProcess
        */
        public CCLIProcess FindProcessByAnimationID(int iBehaviorActionID)
        {
            CCLIProcess cliProcessMan = null;
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null && (this.m_arrCLIProcessManager.Count > 0))
            {
                // Top-level managers in order, each searching its own steps before its children;
                // the first hit wins.
                for (int i = 0; i < this.m_arrCLIProcessManager.Count; i++)
                {
                    cliProcessMan = ((CCLIProcessManager)this.m_arrCLIProcessManager[i]).FindProcessByAnimationID(iBehaviorActionID);
                    if (cliProcessMan != null)
                    {
                        break;
                    }
                }

                return cliProcessMan;
            }

            return cliProcessMan;
        }

        public void SetContinuousPlay(bool bContinuous)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null && pStepManager->GetFocusProcessManager() != null)
            {
                // The focus-dependent setters and queries below act on the focus manager only, and
                // do nothing or return false when there is none.
                pStepManager->GetFocusProcessManager()->SetContinuousPlay(bContinuous);
            }

        }

        public void SetPlaySpeed(float speed)
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null && pStepManager->GetFocusProcessManager() != null)
            {
                pStepManager->GetFocusProcessManager()->SetPlaySpeed(speed);
            }
        }

        public bool IsReversePlay()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null && pStepManager->GetFocusProcessManager() != null)
            {
                return pStepManager->GetFocusProcessManager()->IsReverse();
            }

            return false;
        }

        public bool HasAnimation()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager != null && pStepManager->GetFocusProcessManager() != null)
            {
                return pStepManager->GetFocusProcessManager()->HasAnimation();
            }

            return false;
        }

        public bool IsAtPlayEnd()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return false;

            // An unbound step manager reports false for both the end and start checks.
            return pStepManager->IsAtPlayEnd();
        }

        public bool IsAtPlayFirst()
        {
            CAnimationStepManager* pStepManager = m_pStepManager;
            if (pStepManager == null) return false;

            return pStepManager->IsAtPlayFirst();
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp is empty, so neither the wrapper tree nor the pointer is released.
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
