/*
 * Managed front end for a native simulation-animation manager, which it allocates on the native
 * heap and owns. The constructor builds the native manager, then a step manager bound to this
 * object, then a callback wrapper around the native manager's callback object. Dispose releases
 * the wrapper first and the native manager after it. Most public methods forward to the native
 * manager after a null check and return a fixed default (false, 0, -1 or null) when it is gone.
 * Playback control goes through the step manager, while loading, initializing and clearing data
 * also rebind or clear that step manager so its managed step objects follow the native data.
 * Strings cross the boundary by pinning them with fixed for the length of a single call.
 */
using System;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //仿真动画管理类
    public partial class CCLISimulationAnimationManager : IDisposable
    {
        unsafe static CTickTimer* m_pTDriver;
        /// <summary>
        /// Native manager owned by this object; ReleaseNative deletes it and sets this field to
        /// null.
        /// </summary>
        unsafe CSimulationAnimationManager* m_pSAManager;

        /// <summary>
        /// Step manager created in the constructor and rebound to the native step object whenever
        /// data is loaded or initialized. ReleaseNative never clears it.
        /// </summary>
        CCLIAnimationStepManager m_cliAnimationStepManager;

        /// <summary>
        /// Callback wrapper for the native manager's callback object. It is set to null on release,
        /// after which GetCLIAnimationCB returns null.
        /// </summary>
        CCLIAnimationCallBack m_cliAnimationCB;

        static CCLISimulationAnimationManager()
        {
        }


        public unsafe CCLISimulationAnimationManager()
        {
            // A new instance always has a null field here, so every construction creates a native
            // manager.
            if (m_pSAManager == null)
            {
                // Raw memory is allocated first and then constructed in place with Construct(0,
                // 0). Keeping the two steps apart lets a failure during construction still release
                // the memory.
                NS_SimulationAnimation.CSimulationAnimationManager* pManager = (CSimulationAnimationManager*)NativeHeap.New((uint)sizeof(CSimulationAnimationManager));
                bool bConstructed = false;
                CSimulationAnimationManager* pNewManager = null;
                try
                {
                    if (pManager != null)
                    {
                        pNewManager = pManager->Construct(0, 0);
                    }
                    bConstructed = true;
                }
                finally
                {
                    // bConstructed is set only after Construct returns normally. If Construct
                    // throws, the raw block is freed here and the exception then leaves the
                    // constructor.
                    if (!bConstructed)
                    {
                        NativeHeap.Delete(pManager);
                    }
                }
                m_pSAManager = pNewManager;
            }

            // The step manager is given this object, so it is created only after the native
            // manager exists.
            m_cliAnimationStepManager = new CCLIAnimationStepManager(this);

            // The wrapper shares the callback object owned by the native manager and does not own
            // it.
            m_cliAnimationCB = new CCLIAnimationCallBack(m_pSAManager->GetAnimationCallBack());
        }

        //释放回调类和本地仿真动画管理器
        private unsafe void ReleaseNative()
        {
            if (m_cliAnimationCB != null)
            {
                // The wrapper is disposed before the native manager is deleted, so it can still
                // reach the native callback object to clear the function pointers held there.
                m_cliAnimationCB.Dispose();
                m_cliAnimationCB = null;
            }
            if (m_pSAManager != null)
            {
                // Freed through NativeHeap to match the allocation in the constructor.
                NativeHeap.Delete(m_pSAManager);
                m_pSAManager = null;
            }
        }

        //更新所有相关联的CLI类
        public unsafe void UpdataCLIObject()
        {
            if (m_pSAManager != null)
            {
                if (m_cliAnimationStepManager != null)
                {
                    // Clearing comes first, so step objects from the previous data are dropped
                    // before binding to the step object produced by the new native data.
                    m_cliAnimationStepManager.Clear();

                    m_cliAnimationStepManager.SetAnimationStep(m_pSAManager->GetAnimationStep());
                }
            }
        }

        public unsafe System.ValueType GetSAManagerPtr()
        {
            // Returns a boxed IntPtr, which is IntPtr.Zero once the native manager has been
            // released.
            return (IntPtr)m_pSAManager;
        }

        public CCLIAnimationStepManager GetAnimationStepManager()
        {
            return m_cliAnimationStepManager;
        }

        //设置动画播放速度
        public unsafe void SetAnimationPlaySpeed(float playSpeed)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetAnimationPlaySpeed(playSpeed);
            }
        }

        //获取动画播放速度
        public unsafe float GetAnimationPlaySpeed()
        {
            if (m_pSAManager == null)
            {
                // 0 here means there is no native manager, not a real speed.
                return 0;
            }
            return m_pSAManager->GetAnimationPlaySpeed();
        }

        //设置动画重复播放状态
        public unsafe void SetAnimationContinuousState(bool continousPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetContinuousPlay(continousPlay);
            }
        }

        //停止动画播放
        public void StopAnimation()
        {
            if (m_cliAnimationStepManager != null)
            {
                // Stop, pause and play all go through the step manager rather than directly to the
                // native manager.
                m_cliAnimationStepManager.StopAnimation();
            }
        }

        //清除动画数据
        public unsafe void ClearData()
        {
            if (m_pSAManager != null)
            {
                // The step manager is not null-checked here because the constructor sets it and
                // nothing clears it. It is cleared before the native data, in that order.
                m_cliAnimationStepManager.Clear();
                m_pSAManager->ClearData();
            }
        }

        //播放整个动画
        public void PlayAnimation(CLIAnimationPlayMode playMode, bool bReverse, bool bChangeProcess)
        {
            if (m_cliAnimationStepManager != null)
            {
                // The play mode and both flags are passed through unchanged.
                m_cliAnimationStepManager.PlayAnimation(playMode, bReverse, bChangeProcess);
            }
        }

        //获得动画播放的回调类
        public CCLIAnimationCallBack GetCLIAnimationCB()
        {
            return m_cliAnimationCB;
        }

        //获取播放方向
        public unsafe bool GetReversePlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->GetReversePlay();
        }

        //设置播放方向
        public unsafe void SetReversePlay(bool bReverse)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetReversePlay(bReverse);
            }
        }

        //获取动画的当前播放状态
        public bool IsPlaying()
        {
            if (m_cliAnimationStepManager == null)
            {
                return false;
            }
            return m_cliAnimationStepManager.IsPlaying();
        }

        //获取动画是否连续播放
        public unsafe bool GetContinuousPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->GetContinuousPlay();
        }

        //设置动画是否连续播放
        public unsafe void SetContinuousPlay(bool bContinuousPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetContinuousPlay(bContinuousPlay);
            }
        }

        //获取动画是否播放相机，返回true表示播放相机动画
        public unsafe bool IsCameraPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsCameraPlay();
        }

        //设置动画是否播放相机，bCameraPlay为true表示播放相机动画
        public unsafe void SetCameraPlay(bool bCameraPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCameraPlay(bCameraPlay);
            }
        }

        //获取动画是否播放位置，返回true表示播放位置
        public unsafe bool IsPositionPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsPositionPlay();
        }

        //设置动画是否播放位置，bPositionPlay为true表示播放位置
        public unsafe void SetPositionPlay(bool bPositionPlay)
        {
            if (m_pSAManager != null)
            {

                m_pSAManager->SetPositionPlay(bPositionPlay);
            }
        }

        //获取动画是否播放可视度，返回true表示播放可视度
        public unsafe bool IsVisiblePlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsVisiblePlay();
        }

        //设置动画是否播放可视度，bVisiblePlay为true表示播放可视度
        public unsafe void SetVisiblePlay(bool bVisiblePlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetVisiblePlay(bVisiblePlay);
            }
        }

        //获取动画是否播放颜色，返回true表示播放颜色
        public unsafe bool IsColorPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsColorPlay();
        }

        //设置动画是否播放颜色，bColorPlay为true表示播放颜色
        public unsafe void SetColorPlay(bool bColorPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetColorPlay(bColorPlay);
            }
        }

        //获取动画是否播放裁剪面，返回true表示播放裁剪面
        public unsafe bool IsClipPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsClipPlay();
        }

        //设置动画是否播放裁剪面，bClipPlay为true表示播放裁剪面
        public unsafe void SetClipPlay(bool bClipPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetClipPlay(bClipPlay);
            }
        }

        //获取动画是否播放声音，返回true表示播放声音
        public unsafe bool IsSoundPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsSoundPlay();
        }

        //设置动画是否播放声音，bSoundPlay为true表示播放声音
        public unsafe void SetSoundPlay(bool bSoundPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetSoundPlay(bSoundPlay);
            }
        }

        //获取动画是否支持碰撞检测，返回true表示播放碰撞检测的对象，false表示没有播放碰撞检测的对象
        public unsafe bool IsCollisionPlay()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsCollisionPlay();
        }

        //设置动画是否支持碰撞检测，bCollisionPlay为ture表示播放碰撞检测的对象，false表示没有播放碰撞检测的对象
        public unsafe void SetCollisionPlay(bool bCollisionPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCollisionPlay(bCollisionPlay);
            }
        }

        //判断是否有行为动作
        public unsafe bool HasAnimations()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->HasAnimations();
        }

        //初始化数据
        public unsafe void InitData()
        {
            if (m_pSAManager != null)
            {
                // Native data is initialized first, and the step manager is then bound to the step
                // object that InitData leaves. Unlike UpdataCLIObject, the old step objects are
                // not cleared first.
                m_pSAManager->InitData();

                if (m_cliAnimationStepManager != null)
                {
                    m_cliAnimationStepManager.SetAnimationStep(m_pSAManager->GetAnimationStep());
                }
            }
        }

        //获取动画管理器的名称
        public unsafe String GetName()
        {
            // Stays null when there is no native manager.
            String strManagerName = null;
            if (m_pSAManager != null)
            {
                char* pszManagerName = m_pSAManager->GetName();
                // The native characters are copied into a new managed string, which does not refer
                // to native memory afterwards.
                strManagerName = new String(pszManagerName);
            }

            return strManagerName;
        }

        //设置动画管理器的名称
        public unsafe void SetName(String strName)
        {
            if (m_pSAManager != null)
            {
                // fixed pins the string only for this call and passes a pointer to its first
                // character, which is valid only until the block ends. A null string is passed as
                // a null pointer.
                fixed (char* pszName = strName)
                {
                    m_pSAManager->SetName(pszName);
                }
            }
        }

        //设置仿真动画文件路径名称
        public unsafe void SetSAFilePath(String strFilePath)
        {
            if (m_pSAManager != null)
            {
                fixed (char* pszFilePath = strFilePath)
                {
                    m_pSAManager->SetSAFilePath(pszFilePath);
                }
            }
        }

        //设置动画临时文件路径
        public unsafe void SetTempFilePath(String strFilePath)
        {
            if (m_pSAManager != null)
            {
                fixed (char* pszFilePath = strFilePath)
                {
                    m_pSAManager->SetTempFilePath(pszFilePath);
                }
            }
        }

        //从XML数据读入动画，并更新相关联的CLI类
        public unsafe void ReadFromData(String strXmlData)
        {
            // A null string is rejected, so nothing is read and the step manager keeps its current
            // binding.
            if (m_pSAManager != null && strXmlData != null)
            {
                fixed (char* pszXmlData = strXmlData)
                {
                    m_pSAManager->ReadFromData(pszXmlData);
                }
                // Rebinding runs after every read, because ReadFromData reports no success or
                // failure here.
                UpdataCLIObject();
            }
        }

        //把动画写入文件
        public unsafe void WriteToFile(String strFilePath)
        {
            if (m_pSAManager != null && strFilePath != null)
            {
                fixed (char* pszFilePath = strFilePath)
                {
                    m_pSAManager->WriteToFile(pszFilePath);
                }
            }
        }

        //删除备用仿真动画
        //读取动画文件，成功后重建CLI对象
        public unsafe bool ReadFromFile(String strFilePath)
        {
            // A missing native manager or a null path returns false without calling native code.
            if (m_pSAManager == null || strFilePath == null) return false;
            bool bRead;
            fixed (char* pszFilePath = strFilePath)
            {
                bRead = m_pSAManager->ReadFromFile(pszFilePath);
            }
            // Step objects are rebuilt only on success, so a failed read leaves the current
            // managed step binding in place.
            if (bRead)
            {
                UpdataCLIObject();
            }
            return bRead;
        }

        //新建行为动作（iType为行为动作类型）；本地未能创建时为null
        public unsafe CLISBehaviorAction AddSimAni(int iID, int iType, int iParentID, String strName, String strDesc, String strFilePath)
        {
            if (m_pSAManager == null) return null;
            CSBehaviorAction* pBehaviorAction;
            // All three strings are pinned together; any of them may be null and is then passed as
            // a null pointer.
            fixed (char* pszName = strName, pszDesc = strDesc, pszFilePath = strFilePath)
            {
                pBehaviorAction = m_pSAManager->AddSimAni(iID, iType, iParentID, pszName, pszDesc, pszFilePath);
            }
            // null means the native manager created nothing; otherwise the caller gets a new
            // wrapper that does not own the native action.
            if (pBehaviorAction == null) return null;
            return new CLISBehaviorAction(pBehaviorAction);
        }

        public unsafe void DeleteSpareAnimation()
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->DeleteSpareAnimation();
            }
        }

        //删除备用动画中对象的原始位置
        public void DelSpareAniInitTargetObject()
        {
        }

        //根据ID设置当前仿真动画
        public unsafe void SetCurSAByID(int SAID)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCurSAByID(SAID);
            }
        }

        //获取当前仿真动画的ID
        public unsafe int GetCurSAID()
        {
            if (m_pSAManager == null)
            {
                // 0 is returned when there is no native manager.
                return 0;
            }
            return m_pSAManager->GetCurSAID();
        }

        //注册行为动作的父子关系，并返回ID
        public unsafe int RegisterBehaviorActionID()
        {
            if (m_pSAManager == null)
            {
                // -1 means no native manager exists to hand out an ID.
                return -1;
            }
            return m_pSAManager->RegisterBehaviorActionID();
        }

        //增加仿真（行为动作）
        public unsafe void AddSimAni(CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pSAManager != null)
            {
                // The wrapper's native pointer is passed as it is, so a wrapper already emptied by
                // DeleteSimAni passes null.
                m_pSAManager->AddSimAni(cliBehaviorAction.GetSBehaviorAction());
            }
        }

        //获取碰撞延时
        public unsafe int GetCollisionDelay()
        {
            if (m_pSAManager == null)
            {
                // -1 is returned when there is no native manager.
                return -1;
            }
            return m_pSAManager->GetCollisionDelay();
        }

        //设置碰撞延时
        public unsafe void SetCollisionDelay(int iCollisionDelay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCollisionDelay(iCollisionDelay);
            }
        }

        //获取碰撞检测后是否立即停止
        public unsafe bool IsStopPlayAfterCollision()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsStopPlayAfterCollision();
        }

        //设置碰撞检测后是否立即停止
        public unsafe void SetStopPlayAfterCollision(bool bStopPlayAfterCollision)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetStopPlayAfterCollision(bStopPlayAfterCollision);
            }
        }

        //是否播放图像

        public unsafe bool IsPlayImage()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsPlayImage();
        }

        //设置是否播放图像
        public unsafe void SetPlayImage(bool bPlayImage)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetPlayImage(bPlayImage);
            }
        }

        //设置是否显示刺点图
        public unsafe void SetShowTrochoid(bool bShowTrochoid)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetShowTrochoid(bShowTrochoid);
            }
        }

        //是否显示刺点图
        public unsafe bool IsShowTrochoid()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsShowTrochoid();
        }

        //设置播放完成后是否清除切面状态
        public unsafe void SetClearClipPlaneStatus(bool bClearClipPlane)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetClearClipPlaneStatus(bClearClipPlane);
            }
        }

        //播放完成后是否清除切面状态
        public unsafe bool IsClearClipPlane()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsClearClipPlane();
        }

        //暂停播放
        public void PauseAnimation()
        {
            if (m_cliAnimationStepManager != null)
            {
                m_cliAnimationStepManager.PauseAnimation();
            }
        }

        //删除指定动画
        public unsafe void DeleteSimAni(CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pSAManager != null)
            {
                // After the native action is deleted, this wrapper's pointer is set to null, so
                // its later calls take their null branches and return defaults.
                m_pSAManager->DeleteSimAni(cliBehaviorAction.GetSBehaviorAction());
                cliBehaviorAction.SetSBehaviorAction(null);
            }
        }

        //获取仿真动画文件路径名称
        public unsafe String GetSAFilePath()
        {
            String strFilePath = null;
            if (m_pSAManager != null)
            {
                char *pszFilePath = m_pSAManager->GetSAFilePath();
                // The native path is copied into a managed string; null is returned when there is
                // no native manager.
                strFilePath = new String(pszFilePath);
            }

            return strFilePath;
        }

        //获取当前的行为动作，只有在load之后才有效
        public unsafe CLISBehaviorAction GetCurrentSA()
        {
            if (m_pSAManager == null)
            {
                return null;
            }

            // Each call builds a new wrapper, so compare results with CLISBehaviorAction.IsSame
            // rather than by reference.
            NS_SimulationAnimation.CSBehaviorAction* pSAction = m_pSAManager->GetCurrentSA();
            if (pSAction != null)
            {
                return new CLISBehaviorAction(pSAction);
            }

            return null;
        }

        //是否暂停状态播放
        public bool IsPauseState()
        {
            if (m_cliAnimationStepManager == null)
            {
                return false;
            }
            return m_cliAnimationStepManager.IsPauseState();
        }

        //获取动画文件的名称和路径
        public unsafe String GetTempFilePath()
        {
            String strFilePath = null;
            if (m_pSAManager != null)
            {
                char* pszFilePath = m_pSAManager->GetTempFilePath();
                // Copied into a managed string in the same way as GetSAFilePath.
                strFilePath = new String(pszFilePath);
            }

            return strFilePath;
        }

        //设置/获取打开时是否加载子动画
        public unsafe bool IsLoadChildrenAnimationWhenOpen()
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            return m_pSAManager->IsLoadChildrenAnimationWhenOpen();
        }

        public unsafe void SetLoadChildrenAnimationWhenOpen(bool bLoad)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetLoadChildrenAnimationWhenOpen(bLoad);
            }
        }

        //是否为播放结束状态
        public bool IsAtPlayEnd()
        {
            // Play-state queries go to the step manager and return false only when there is none.
            if (m_cliAnimationStepManager == null)
            {
                return false;
            }
            return m_cliAnimationStepManager.IsAtPlayEnd();
        }

        //是否为播放开始状态
        public bool IsAtPlayFirst()
        {
            if (m_cliAnimationStepManager == null)
            {
                return false;
            }
            return m_cliAnimationStepManager.IsAtPlayFirst();
        }
        /// <summary>
        /// Only explicit disposal releases the callback wrapper and the native manager; with false,
        /// nothing is done.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                ReleaseNative();
            }
        }
        #region IDisposable 成员
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
