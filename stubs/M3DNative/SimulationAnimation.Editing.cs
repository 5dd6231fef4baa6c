/*
 * Stands in for the rest of the native animation library (namespace NS_SimulationAnimation) that
 * AnimationDesignerCLI wraps for the animation plugin (001): the animations of a behavior action
 * and their timelines, key-frame editing, steps and processes, child animations and recording.
 * Like SimulationAnimation.cs: getters return the value last set through their setter, or zero,
 * false or null; the engine creates no animation, timeline, step or process, so nothing is
 * found, recorded, edited, moved, deleted, read or saved (a save reports -1), and no callback is made.
 */
using System;

namespace NS_SimulationAnimation
{
    public unsafe partial struct CSAnimation
    {
        private bool m_bLocked;
        private bool m_bExpanded;
        private bool m_bDefaultActive;
        private bool m_bCollisionFlg;
        private bool m_bLoop;

        public char* GetName() { return null; }
        public char* GetPath() { return null; }
        public int GetTargetType() { return 0; }
        public bool IsPosition() { return false; }
        public bool IsVisible() { return false; }
        public bool IsColor() { return false; }
        public float GetFirstTick() { return 0.0f; }
        public float GetLastTick() { return 0.0f; }
        public CSTimeline* GetTimeline() { return null; }
        public int GetChildNumber() { return 0; }
        public CSAnimation* GetChild(int iIndex) { return null; }
        public bool IsLocked(bool bCheckParent) { return m_bLocked; }
        public void SetLocked(bool bLocked, bool bChildren) { m_bLocked = bLocked; }
        public bool IsExpanded() { return m_bExpanded; }
        public void SetExpanded(bool bExpanded) { m_bExpanded = bExpanded; }
        public bool GetDefaultActive() { return m_bDefaultActive; }
        public void SetDefaultActive(bool bActive) { m_bDefaultActive = bActive; }
        public bool GetCollisionFlg() { return m_bCollisionFlg; }
        public void SetCollisionFlg(bool bCollision) { m_bCollisionFlg = bCollision; }
        public bool GetLoop(bool bCheckParent) { return m_bLoop; }
        public void SetLoop(bool bLoop, bool bChildren) { m_bLoop = bLoop; }
        public void DeleteKeyFrames(int* pTicks, int iCount) { }
        public void CopyKeyFrame(int iIndex, int iTick) { }
        public void DuplicateNextOrPrevious(int iTick, bool bNext, bool bReplace) { }
        public void MirrorImage(bool bAll) { }
        public void MirrorImageSelect(CSTimelineRange* pRange) { }
        public void Reversion() { }
        public void ReversionTimeLineRange(CSTimelineRange* pRange) { }
        public bool IsCanSlice() { return false; }
        public void Slice() { }
    }

    public unsafe partial struct CSTimeline
    {
        public int GetRangeNumber() { return 0; }
        public CSTimelineRange* GetRange(int iIndex) { return null; }
        public void Adjust(int iKeyFrameType, int iTick, int iAdjustType, int* pKeyIndexes, int iKeyIndexCount,
            int* pKeyTicks, int iKeyTickCount, CSTimelineRange** ppRanges, int iRangeCount) { }
    }

    public unsafe partial struct CSTimelineRange
    {
        private int m_iBeginKeyFrameIndex;
        private int m_iEndKeyFrameIndex;

        public int GetBeginKeyFrameIndex() { return m_iBeginKeyFrameIndex; }
        public int GetEndKeyFrameIndex() { return m_iEndKeyFrameIndex; }
    }

    public unsafe partial struct CSBehaviorAction
    {
        public CSAnimation* FindAnimation(char* pszPlcPath, char* pszName, bool bCreate) { return null; }
        public int GetTopAnimationNumber() { return 0; }
        public CSAnimation* GetTopAnimation(int iIndex) { return null; }
        public char* GetSAFilePath() { return null; }
        public char* GetTempFilePath() { return null; }
    }

    public unsafe partial struct CProcess
    {
        public void SetName(sbyte* pszName) { }
        public void SetDesc(sbyte* pszDesc) { }
    }

    public unsafe partial struct CProcessManager
    {
        public void SetName(sbyte* pszName) { }
        public void SetDesc(sbyte* pszDesc) { }
        public CProcess* AddProcess(int iID, char* pszName, bool bSetCurrent) { return null; }
        public void DeleteProcess(CProcess* pProcess, bool bRelease) { }
        public void DeleteChildProcessManager(CProcessManager* pProcessManager, bool bRelease) { }
        public bool MoveProcessToHead(CProcess* pProcess, bool bUpdate) { return false; }
        public bool IsChildAnimation() { return false; }
        public char* GetInstancePlcPath() { return null; }
    }

    public unsafe partial struct CAnimationStepManager
    {
        public void DeleteProcessManager(CProcessManager* pProcessManager, bool bRelease) { }
        public bool MoveProcess(CProcess* pSource, CProcess* pTarget) { return false; }
        public bool MoveProcess(CProcess* pSource, CProcessManager* pTarget) { return false; }
        public bool MoveProcessManager(CProcessManager* pSource, CProcessManager* pTarget) { return false; }
        public CProcessManager* GetNextProcessManager(CProcessManager* pCurrent, bool bSkipChildren, CProcessManager* pParent) { return null; }
        public CProcessManager* GetPreProcessManager(CProcessManager* pCurrent, bool bSkipChildren, CProcessManager* pParent) { return null; }
    }

    public unsafe partial struct CAnimationCallBack
    {
        public void SetPlayBeginCB(IntPtr pfnPlayBegin) { m_pfnPlayBegin = pfnPlayBegin; }
        public void SetSetTargetStateCB(IntPtr pfnSetTargetState) { m_pfnSetTargetState = pfnSetTargetState; }
    }

    public unsafe partial struct CAnimationAPI
    {
        public bool GetAutoKey() { return m_bAutoKey; }
        public void SetAutoKey(bool bAutoKey) { m_bAutoKey = bAutoKey; }
        public bool GetRecStatus() { return m_bRecStatus; }
        public void SetRecStatus(bool bRecStatus) { m_bRecStatus = bRecStatus; }
        public bool GetShowRecUI() { return m_bShowRecUI; }
        public void SetShowRecUI(bool bShow) { m_bShowRecUI = bShow; }
        public bool GetLinear() { return m_bLinear; }
        public void SetLinear(bool bLinear) { m_bLinear = bLinear; }
        public bool GetEvaluateFlag() { return m_bEvaluate; }
        public void SetEvaluateFlag(bool bEvaluate) { m_bEvaluate = bEvaluate; }
        public CSBehaviorAction* GetCurProcessBehaviorAction() { return null; }
        public void AutoSaveSAFile() { }
        public int SaveSAFile() { return -1; }
        public void UpdateKeyEditor() { }
        public void FireCurrentTickChangedEvent() { }
        public char* ConvertSAPlcPathToDisPlcPath(char* pszSAPlcPath, bool bUseDLL) { return null; }
        public void SetActiveAnimationFolder(CSAnimation* pFolder) { }
        public CSAnimation* CreateAmimationFolder(CSAnimation* pParent, char* pszName, CSBehaviorAction* pBehaviorAction) { return null; }
        public CProcessManager* CreateChildAnimation(char* pszName, char* pszPlcPath) { return null; }
        public CProcessManager* ImportChildAnimation(char* pszName, char* pszFilePath, char* pszPlcPath) { return null; }
        public CProcessManager* ReferenceChildAnimation(char* pszName, char* pszSrcPlcPath, char* pszRefPlcPath) { return null; }
        public void DelInitIns(char* pszPlcPath, int iComponentType) { }
        public int GetInterpolatorKeyNumber(CSAnimation* pAnimation, int iInterpolatorType) { return 0; }
        public int GetInterpolatorKeyTick(CSAnimation* pAnimation, int iInterpolatorType, int iKey) { return 0; }
        public char* GetInterpolatorKeyValue(CSAnimation* pAnimation, int iInterpolatorType, int iKey, int iValue) { return null; }
        public void RecInsPosRot(char* pszPlcPath, char* pszName, float* pPivot, float* pPos, float* pQuat, bool bAddNewFrame,
            bool bRefresh, bool bFlag1, bool bFlag2, CSBehaviorAction* pBehaviorAction, CSAnimation* pParent) { }
        public void RecInsPosRotFollowPath(int iCount, char** ppszPlcPaths, char** ppszNames, float* pStartPos, float* pStartQuat,
            float* pEndPos, int iEndPosCount, float* pPathPoints, int iPathPointCount, int* pTimes, int iTimeCount,
            float* pOriginQuat, CSBehaviorAction* pBehaviorAction) { }
        public void RecCameraPosRotFollowPath(float* pTarget, float* pPathPoints, int iPathPointCount, float* pQuats, int iQuatCount,
            float fOrthoScale, float* pAspects, bool bSamePosAsCamera, int iRecTime, CSBehaviorAction* pBehaviorAction) { }
        public void RecCameraTargetRot(int iProjectionType, float* pSceneCenter, float* pViewMatrix, float fAspect, float* pScreenSize,
            bool bAddNewFrame) { }
        public void RecVisible(int iCount, char** ppszPlcPaths, char** ppszNames, bool bVisible, bool bFade,
            CSBehaviorAction* pBehaviorAction, CSAnimation* pParent) { }
        public void RecColor(int iCount, char** ppszPlcPaths, char** ppszNames, float* pOriginalColors, float* pColor, bool bFade) { }
        public void RecColorWink(int iCount, char** ppszPlcPaths, char** ppszNames, float* pOriginalColors, float* pColor,
            int iWinkCount, float fDuration) { }
        public void RecImageVisible(char* pszActionID, char* pszImagePath, float* pOffset, float* pScale, bool bVisible,
            CSBehaviorAction* pBehaviorAction) { }
        public bool RecSound(char* pszRelativePath, char* pszName, char* pszFilePath) { return false; }
        public void RecToolInfo(char* pszPlcPath, char* pszToolPath, char* pszPathID, char* pszInfo, bool bFlag,
            CSBehaviorAction* pBehaviorAction, CSAnimation* pAnimation) { }
        public void CaptureClipPlane(int iCount, char** ppszIDs, char** ppszNames, float* pPositions, float* pNormals) { }
    }

    public unsafe partial struct CSimulationAnimationManager
    {
        public bool ReadFromFile(char* pszFilePath) { return false; }
        public CSBehaviorAction* AddSimAni(int iID, int iType, int iParentID, char* pszName, char* pszDesc, char* pszFilePath) { return null; }
    }
}
