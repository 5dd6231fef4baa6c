/*
 * Stands in for the native engine's animation library (namespace NS_SimulationAnimation) that
 * AnimationDesignerCLI wraps. Getters return the value last set through their setter, or zero,
 * false or null; nothing is played, scheduled, loaded, written, cloned or converted, and no
 * callback is made.
 */
using System;

namespace NS_SimulationAnimation
{
    public struct CTickTimer
    {
    }

    public partial struct CSAnimation
    {
    }

    public partial struct CSTimeline
    {
    }

    public partial struct CSTimelineRange
    {
    }

    public static unsafe class NativeMethods
    {
        public static int CSTimeline_GetKeyNumber(CSTimeline* pSTimeline)
        {
            return 0;
        }

        public static int* CSTimeline_GetKeyFrames(CSTimeline* pSTimeline)
        {
            return null;
        }
    }

    public unsafe partial struct CSBehaviorAction
    {
        private float m_fCurrentTick;
        private int m_iTicksPerSecond;
        private bool m_bPlayRangeSign;
        private float m_fPlayBeginTick;
        private float m_fPlayEndTick;
        private float m_fCurrentTickByPercentage;

        public char* GetName() { return null; }
        public int GetID() { return 0; }
        public float GetCurrentTick() { return m_fCurrentTick; }
        public void SetCurrentTick(float fTick) { m_fCurrentTick = fTick; }
        public float GetAllAniLastTick() { return 0.0f; }
        public float GetAllAniFirstTick() { return 0.0f; }
        public int GetTicksPerSecond() { return m_iTicksPerSecond; }
        public void SetTicksPerSecond(int tps) { m_iTicksPerSecond = tps; }
        public bool IsPlaying() { return false; }
        public bool IsReversePlay() { return false; }
        public void Continue() { }
        public void ContinueReverse() { }
        public void Stop(bool bFlag) { }
        public void Rewind() { }
        public void DeleteAnimation(CSAnimation* pAnimation) { }
        public void DeleteAllAnimations() { }
        public int Reversion() { return 0; }
        public bool IsSetPlayRangeSign() { return m_bPlayRangeSign; }
        public void SetPlayRangeSign(bool bPlayRangeSign) { m_bPlayRangeSign = bPlayRangeSign; }
        public float GetPlayBeginTick() { return m_fPlayBeginTick; }
        public void SetPlayBeginTick(float fBeginTick) { m_fPlayBeginTick = fBeginTick; }
        public float GetPlayEndTick() { return m_fPlayEndTick; }
        public void SetPlayEndTick(float fEndTick) { m_fPlayEndTick = fEndTick; }
        public void ScheduleAllAnimations(bool bReset) { }
        public float GetCurrentTickByPercentage() { return m_fCurrentTickByPercentage; }
        public void SetCurrentTickByPercentage(float percentage) { m_fCurrentTickByPercentage = percentage; }
        public void ExecuteAnimations(float currentFrame, float startFrame) { }
    }

    public unsafe partial struct CProcess
    {
        public CProcessManager* GetParentProcessManager() { return null; }
        public sbyte* GetName() { return null; }
        public sbyte* GetDesc() { return null; }
        public int GetID() { return 0; }
        public CSBehaviorAction* GetBehaviorAction() { return null; }
        public void SetRecordCam(bool bRecCam) { }
        public void SetRecordInstructor(bool bRecIns) { }
        public void SetRecordOnlySelInstructor(bool bRecOnlySelIns) { }
        public void RewindAnimation() { }
        public CProcess* Clone(CProcessManager* pParent) { return null; }
    }

    public unsafe partial struct CProcessManager
    {
        private int m_iCurrentProcessID;

        public CProcessManager* GetParentProcessManager() { return null; }
        public sbyte* GetName() { return null; }
        public sbyte* GetDesc() { return null; }
        public int GetID() { return 0; }
        public int RegisterProcessID() { return 0; }
        public CProcess* GetFirstProcessSite(bool bFlag) { return null; }
        public CProcess* GetNextProcessSite(CProcess* pProcess) { return null; }
        public CProcessManager* GetFirstProcessManagerSite() { return null; }
        public CProcessManager* GetNextProcessManagerSite(CProcessManager* pProcessManager) { return null; }
        public void SetCurrentProcessByID(int iID, bool bUpdateModel, bool bUpdateCam, bool bCamAni) { m_iCurrentProcessID = iID; }
        public int GetCurrentProcessID() { return m_iCurrentProcessID; }
        public int GetProcessIdxByID(int iProcessID) { return 0; }
        public CProcess* GetFocusProcess() { return null; }
        public void SetContinuousPlay(bool bContinuous) { }
        public void SetPlaySpeed(float speed) { }
        public bool IsReverse() { return false; }
        public bool HasAnimation() { return false; }
        public CProcessManager* Clone(CProcessManager* pParent) { return null; }
        public void SaveAs(char* pszFilePath) { }
    }

    public unsafe partial struct CAnimationStepManager
    {
        // Same numbers as AnimationDesignerCLI.CLIAnimationPlayMode, which is cast to this type.
        public enum AnimationPlayMode
        {
            PLAY_MODE_NONE = 0,
            PLAY_MODE_PROCESS = 1,
            PLAY_MODE_FROM_CURPROCESS = 2,
            PLAY_MODE_PROCESSMANAGER = 3,
            PLAY_MODE_FROM_CURPROCESSMANAGER = 4,
            PLAY_MODE_ALL = 5,
            PLAY_MODE_RANDOM = 6
        }

        private int m_iCurrentProcessManagerID;
        private AnimationPlayMode m_ePlayMode;

        public CProcessManager* GetFirstProcessManagerSite() { return null; }
        public CProcessManager* GetNextProcessManagerSite(CProcessManager* pProcessManager) { return null; }
        private CProcessManager* m_pFocusProcessManager;
        public CProcessManager* GetFocusProcessManager() { return m_pFocusProcessManager; }
        public void SetFocusProcessManager(CProcessManager* pProcessManager) { m_pFocusProcessManager = pProcessManager; }
        public int GetCurrentProcessManagerID() { return m_iCurrentProcessManagerID; }
        public void SetCurProcessManagerByID(int id, bool bUpdateModel, bool bUpdateCam, bool bCamAni) { m_iCurrentProcessManagerID = id; }
        public void PlayAnimation(AnimationPlayMode playMode, bool bReverse, bool bChangeProcess) { }
        public void Continue() { }
        public void StopAnimation() { }
        public void PauseAnimation() { }
        public bool IsPlaying() { return false; }
        public bool IsPauseState() { return false; }
        public bool IsAtPlayEnd() { return false; }
        public bool IsAtPlayFirst() { return false; }
        public AnimationPlayMode GetPlayMode() { return m_ePlayMode; }
        public void SetPlayMode(AnimationPlayMode playMode) { m_ePlayMode = playMode; }
        public CProcessManager* AddProcessManager(int iID, char* pszName, CProcessManager* pParent) { return null; }
        public CProcessManager* GetChildAnimationByPlcPath(char* pszPlcPath) { return null; }
    }

    public unsafe partial struct CAnimationCallBack
    {
        private IntPtr m_pfnPlayEnd;
        private IntPtr m_pfnUpdateView;
        private IntPtr m_pfnPlayBegin;
        private IntPtr m_pfnSetTargetState;

        public void SetPlayEndCB(IntPtr pfnPlayEnd) { m_pfnPlayEnd = pfnPlayEnd; }
        public void SetUpdateViewCB(IntPtr pfnUpdateView) { m_pfnUpdateView = pfnUpdateView; }
    }

    // The recording API: keeps its settings and manager; converts no path and fires nothing.
    public unsafe partial struct CAnimationAPI
    {
        private CSimulationAnimationManager* m_pSAManager;
        private int m_iAutoKeyFrameNum;
        private bool m_bAutoSave;
        private bool m_bAutoKey;
        private bool m_bRecStatus;
        private bool m_bShowRecUI;
        private bool m_bLinear;
        private bool m_bEvaluate;

        // Placement construction on a block from NativeHeap.New, which is already zero-filled.
        public CAnimationAPI* Construct()
        {
            fixed (CAnimationAPI* self = &this) { return self; }
        }

        public void SetSAManager(CSimulationAnimationManager* pSAManager) { m_pSAManager = pSAManager; }
        public int GetAutoKeyFrameNum() { return m_iAutoKeyFrameNum; }
        public void SetAutoKeyFrameNum(int iNum) { m_iAutoKeyFrameNum = iNum; }
        public bool GetAutoSave() { return m_bAutoSave; }
        public void SetAutoSave(bool bAutoSave) { m_bAutoSave = bAutoSave; }
        public void FireRecordEvent() { }
        public char* ConvertPlcPathToSAPlcPath(char* pszPlcPath, int iComponentType, int iTargetType) { return null; }
        // Recording: the current behavior action is the manager's current one; the stand-in records nothing.
        public bool IsEnableRec() { return false; }
        public bool IsInsCanRecToCurAni(char* pszSAPlcPath) { return false; }
        public CSBehaviorAction* GetCurBehaviorAction() { return m_pSAManager != null ? m_pSAManager->GetCurrentSA() : null; }
        public void RecInsPosRot(int iCount, char** ppszPlcPaths, char** ppszNames, float* pParentBeginPos, float* pPos,
            float* pParentBeginQuat, float* pQuat, float* pOffsets, bool bAddNewFrame, bool bRefresh,
            CSBehaviorAction* pBehaviorAction) { }
    }

    public unsafe partial struct CSimulationAnimationManager
    {
        private CAnimationCallBack m_animationCB;
        private CAnimationStepManager m_animationStep;
        private float m_fAnimationPlaySpeed;
        private bool m_bContinuousPlay;
        private bool m_bReversePlay;
        private bool m_bCameraPlay;
        private bool m_bPositionPlay;
        private bool m_bVisiblePlay;
        private bool m_bColorPlay;
        private bool m_bClipPlay;
        private bool m_bSoundPlay;
        private bool m_bCollisionPlay;
        private int m_iCurSAID;
        private int m_iCollisionDelay;
        private bool m_bStopPlayAfterCollision;
        private bool m_bPlayImage;
        private bool m_bShowTrochoid;
        private bool m_bClearClipPlane;
        private bool m_bLoadChildrenAnimationWhenOpen;
        private char* m_pszName;
        private char* m_pszSAFilePath;
        private char* m_pszTempFilePath;

        // Placement construction on a block from NativeHeap.New, which is already zero-filled.
        public CSimulationAnimationManager* Construct(int iParam1, int iParam2)
        {
            fixed (CSimulationAnimationManager* self = &this) { return self; }
        }

        public CAnimationCallBack* GetAnimationCallBack()
        {
            fixed (CAnimationCallBack* p = &m_animationCB) { return p; }
        }

        public CAnimationStepManager* GetAnimationStep()
        {
            fixed (CAnimationStepManager* p = &m_animationStep) { return p; }
        }

        public char* GetName() { return m_pszName; }
        public void SetName(char* pszName) { NativeHeap.SetString(ref m_pszName, pszName); }
        public char* GetSAFilePath() { return m_pszSAFilePath; }
        public void SetSAFilePath(char* pszFilePath) { NativeHeap.SetString(ref m_pszSAFilePath, pszFilePath); }
        public char* GetTempFilePath() { return m_pszTempFilePath; }
        public void SetTempFilePath(char* pszFilePath) { NativeHeap.SetString(ref m_pszTempFilePath, pszFilePath); }
        public void ReadFromData(char* pszXmlData) { }
        public void WriteToFile(char* pszFilePath) { }
        public void InitData() { }
        public void ClearData() { }
        public bool HasAnimations() { return false; }
        public void DeleteSpareAnimation() { }
        public int RegisterBehaviorActionID() { return 0; }
        public void AddSimAni(CSBehaviorAction* pBehaviorAction) { }
        public void DeleteSimAni(CSBehaviorAction* pBehaviorAction) { }
        public CSBehaviorAction* GetCurrentSA() { return null; }
        public float GetAnimationPlaySpeed() { return m_fAnimationPlaySpeed; }
        public void SetAnimationPlaySpeed(float playSpeed) { m_fAnimationPlaySpeed = playSpeed; }
        public bool GetContinuousPlay() { return m_bContinuousPlay; }
        public void SetContinuousPlay(bool bContinuousPlay) { m_bContinuousPlay = bContinuousPlay; }
        public bool GetReversePlay() { return m_bReversePlay; }
        public void SetReversePlay(bool bReverse) { m_bReversePlay = bReverse; }
        public bool IsCameraPlay() { return m_bCameraPlay; }
        public void SetCameraPlay(bool bCameraPlay) { m_bCameraPlay = bCameraPlay; }
        public bool IsPositionPlay() { return m_bPositionPlay; }
        public void SetPositionPlay(bool bPositionPlay) { m_bPositionPlay = bPositionPlay; }
        public bool IsVisiblePlay() { return m_bVisiblePlay; }
        public void SetVisiblePlay(bool bVisiblePlay) { m_bVisiblePlay = bVisiblePlay; }
        public bool IsColorPlay() { return m_bColorPlay; }
        public void SetColorPlay(bool bColorPlay) { m_bColorPlay = bColorPlay; }
        public bool IsClipPlay() { return m_bClipPlay; }
        public void SetClipPlay(bool bClipPlay) { m_bClipPlay = bClipPlay; }
        public bool IsSoundPlay() { return m_bSoundPlay; }
        public void SetSoundPlay(bool bSoundPlay) { m_bSoundPlay = bSoundPlay; }
        public bool IsCollisionPlay() { return m_bCollisionPlay; }
        public void SetCollisionPlay(bool bCollisionPlay) { m_bCollisionPlay = bCollisionPlay; }
        public int GetCurSAID() { return m_iCurSAID; }
        public void SetCurSAByID(int SAID) { m_iCurSAID = SAID; }
        public int GetCollisionDelay() { return m_iCollisionDelay; }
        public void SetCollisionDelay(int iCollisionDelay) { m_iCollisionDelay = iCollisionDelay; }
        public bool IsStopPlayAfterCollision() { return m_bStopPlayAfterCollision; }
        public void SetStopPlayAfterCollision(bool bStop) { m_bStopPlayAfterCollision = bStop; }
        public bool IsPlayImage() { return m_bPlayImage; }
        public void SetPlayImage(bool bPlayImage) { m_bPlayImage = bPlayImage; }
        public bool IsShowTrochoid() { return m_bShowTrochoid; }
        public void SetShowTrochoid(bool bShowTrochoid) { m_bShowTrochoid = bShowTrochoid; }
        public bool IsClearClipPlane() { return m_bClearClipPlane; }
        public void SetClearClipPlaneStatus(bool bClearClipPlane) { m_bClearClipPlane = bClearClipPlane; }
        public bool IsLoadChildrenAnimationWhenOpen() { return m_bLoadChildrenAnimationWhenOpen; }
        public void SetLoadChildrenAnimationWhenOpen(bool bLoad) { m_bLoadChildrenAnimationWhenOpen = bLoad; }
    }
}
