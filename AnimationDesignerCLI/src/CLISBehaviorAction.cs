/*
 * Managed handle around a native behavior-action pointer, which it neither creates nor frees. The
 * pointer arrives through the constructor or SetSBehaviorAction and may be null. In that case each
 * method takes its null branch and either does nothing or returns a default: an empty string, 0,
 * 10 ticks per second, false, null or an empty list. Tick, range and playback methods forward
 * directly to the native object. FindAnimation and GetTopAnimation wrap the native animation
 * pointers they get back in new CLISAnimation objects. Several wrappers may refer to one native
 * object, so identity is checked by native pointer with IsSame.
 */
using System;
using System.Collections;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //行为动作类
    public class CLISBehaviorAction : IDisposable
    {
        /// <summary>
        /// Pointer that this wrapper does not own. It is protected, and IsSame compares it directly
        /// across instances.
        /// </summary>
        protected unsafe NS_SimulationAnimation.CSBehaviorAction* m_pSBehaviorAction;

        //透过接口产生本地对象
        public unsafe CLISBehaviorAction(NS_SimulationAnimation.CSBehaviorAction* pSBehaviorAction)
        {
            // null is accepted and leaves every method on its default branch.
            this.m_pSBehaviorAction = pSBehaviorAction;
        }

        private void ReleaseNative()
        {
        }

        public unsafe NS_SimulationAnimation.CSBehaviorAction* GetSBehaviorAction()
        {
            return m_pSBehaviorAction;
        }

        /// <summary>
        /// Returns a boxed IntPtr, which is IntPtr.Zero when no native object is held.
        /// </summary>
        public unsafe System.ValueType GetSBehaviorActionPtr()
        {
            return (IntPtr)m_pSBehaviorAction;
        }

        /// <summary>
        /// The manager's DeleteSimAni calls this with null after deleting the native action.
        /// </summary>
        public unsafe void SetSBehaviorAction(NS_SimulationAnimation.CSBehaviorAction* behaviorAction)
        {
            m_pSBehaviorAction = behaviorAction;
        }

        //获取行为动作名称
        public unsafe String GetName()
        {

            // Returns "" rather than null when there is no native object.
            if (m_pSBehaviorAction != null)
            {
                char* lpszName = m_pSBehaviorAction->GetName();
                return new String(lpszName);
            }

            else return "";
        }

        //行为动作运动

        //获取当前播放点
        public unsafe float GetCurrentTick()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->GetCurrentTick();
            }
            return 0.0f;
        }

        //设置当前播放点
        public unsafe void SetCurrentTick(float fTick)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->SetCurrentTick(fTick);
            }
        }

        //获取最后一个行为动作的终止时间点
        public unsafe float GetAllAniLastTick()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->GetAllAniLastTick();
            }
            return 0.0f;
        }

        //获取第一个行为动作的起始时间点
        public unsafe float GetAllAniFirstTick()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->GetAllAniFirstTick();
            }

            return 0.0f;
        }

        //获取动作播放后的速度，动作的刻=t（毫秒）*每秒播放的刻
        public unsafe int GetTicksPerSecond()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->GetTicksPerSecond();
            }
            // 10 is returned when there is no native object, unlike the 0 returned by the tick
            // getters, so this branch never yields a zero rate.
            return 10;
        }

        //设置动作播放后的速度，动作的刻=t（毫秒）*每秒播放的刻
        public unsafe void SetTicksPerSecond(int tps)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->SetTicksPerSecond(tps);
            }
        }

        //行为动作是否播放
        public unsafe bool IsPlaying()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->IsPlaying();
            }
            return false;
        }

        //行为动作是否反向播放
        public unsafe bool IsReversePlay()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->IsReversePlay();
            }
            return false;
        }

        //继续播放
        public unsafe void Continue()
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->Continue();
            }
        }

        //继续反向播放
        public unsafe void ContinueReverse()
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->ContinueReverse();
            }
        }

        //停止播放
        public unsafe void Stop()
        {
            if (m_pSBehaviorAction != null)
            {
                // Stop is always called with false; this wrapper does not expose the flag.
                m_pSBehaviorAction->Stop(false);
            }
        }

        //倒带（将时间设置到0）
        public unsafe void Rewind()
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->Rewind();
            }
        }

        //删除某个行为动作
         public unsafe void DeleteAnimation(CLISAnimation cliAnimation)
        {
            if (m_pSBehaviorAction != null)
            {
                // The animation's native pointer is handed to native code; the CLISAnimation
                // wrapper itself is left unchanged.
                m_pSBehaviorAction->DeleteAnimation(cliAnimation.GetSAnimation());
            }
        }

        //删除所有行为动作
        public unsafe void DeleteAllAnimations()
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->DeleteAllAnimations();
            }
        }

        public unsafe bool IsSame(CLISBehaviorAction cliBehaviorAction)
        {
            bool bSame = false;
            // Two wrappers are the same when they hold the same native pointer, including when
            // both hold null. A null argument is never the same.
            if (cliBehaviorAction != null && cliBehaviorAction.m_pSBehaviorAction == m_pSBehaviorAction)
            {
                bSame = true;
            }
            return bSame;
        }

        public unsafe int Reversion()
        {
            if (m_pSBehaviorAction != null)
            {
                return m_pSBehaviorAction->Reversion();
            }
            // 0 is returned when there is no native object.
            return 0;
        }

        //是否设置了动作播放范围的标志位
        public unsafe bool IsSetPlayRangeSign()
        {
            if (m_pSBehaviorAction == null)
            {
                return false;
            }
            return m_pSBehaviorAction->IsSetPlayRangeSign();
        }

        //设置动作播放范围的标志位
        public unsafe void SetPlayRangeSign(bool bPlayRangeSign)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->SetPlayRangeSign(bPlayRangeSign);
            }
        }

        //获取指定的动作播放的开始帧
        public unsafe float GetPlayBeginTick()
        {
            if (m_pSBehaviorAction == null)
            {
                return 0.0f;
            }
            return m_pSBehaviorAction->GetPlayBeginTick();
        }

        //获取指定的动作播放的终止帧
        public unsafe float GetPlayEndTick()
        {
            if (m_pSBehaviorAction == null)
            {
                return 0.0f;
            }
            return m_pSBehaviorAction->GetPlayEndTick();
        }

        //设置指定的动作播放的开始帧
        public unsafe void SetPlayBeginTick(float fBeginTick)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->SetPlayBeginTick(fBeginTick);
            }
        }

        //设置指定的动作播放的终止帧
        public unsafe void SetPlayEndTick(float fEndTick)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->SetPlayEndTick(fEndTick);
            }
        }

        //调度所有活动的行为动作
        public unsafe void ScheduleAllAnimations(bool bReset)
        {
            if (m_pSBehaviorAction != null)
            {
                m_pSBehaviorAction->ScheduleAllAnimations(bReset);
            }
        }

        //按百分比情况设置动作播放点
        public unsafe void SetCurrentTickByPercentage(float percentage)
        {
            if (m_pSBehaviorAction != null)
            {
                // The value is passed unchanged; its scale is whatever the native side expects.
                m_pSBehaviorAction->SetCurrentTickByPercentage(percentage);
            }
        }

        //执行由当前帧至指定帧之间的行为动作
        public unsafe void ExecuteAnimations(float currentFrame, float startFrame)
        {
            if (m_pSBehaviorAction != null)
            {
                // The arguments reach native code in the order current frame, then start frame.
                m_pSBehaviorAction->ExecuteAnimations(currentFrame, startFrame);
            }
        }

        //获取动作播放时当前的百分比
        public unsafe float GetCurrentTickByPercentage()
        {
            if (m_pSBehaviorAction == null)
            {
                return 0.0f;
            }
            return m_pSBehaviorAction->GetCurrentTickByPercentage();
        }

        //获取当前行为动作的唯一ID
        public unsafe int GetID()
        {
            int iID = 0;
            if (m_pSBehaviorAction != null)
            {
                iID = m_pSBehaviorAction->GetID();
            }
            // 0 is returned when there is no native object.
            return iID;
        }
        //按配置路径（及名称）查找行为动作中的动画；没有时为null
        public unsafe CLISAnimation FindAnimation(string strPlcPath, string strName, bool bCreate)
        {
            // A missing native object or a null path returns null. A null name is passed as a null
            // pointer, and bCreate is passed through.
            if (m_pSBehaviorAction == null || strPlcPath == null) return null;
            CSAnimation* pAnimation;
            fixed (char* pszPlcPath = strPlcPath, pszName = strName)
            {
                pAnimation = m_pSBehaviorAction->FindAnimation(pszPlcPath, pszName, bCreate);
            }
            if (pAnimation == null) return null;
            // Each call returns a new wrapper around the found native animation.
            return new CLISAnimation(pAnimation);
        }

        //顶层动画
        public unsafe ArrayList GetTopAnimation()
        {
            // The result is never null, and it is empty when there is no native object.
            ArrayList animations = new ArrayList();
            if (m_pSBehaviorAction == null) return animations;
            // The count is read once, then each index from 0 to count - 1 is fetched. Null entries
            // are skipped, so the list can be shorter than the count: a count of 3 with a null at
            // index 1 gives two wrappers.
            int iCount = m_pSBehaviorAction->GetTopAnimationNumber();
            for (int i = 0; i < iCount; i++)
            {
                CSAnimation* pAnimation = m_pSBehaviorAction->GetTopAnimation(i);
                if (pAnimation != null)
                {
                    animations.Add(new CLISAnimation(pAnimation));
                }
            }
            return animations;
        }

        //行为动作所在的动画文件路径
        public unsafe string GetSAFilePath()
        {
            if (m_pSBehaviorAction == null) return "";
            char* pszPath = m_pSBehaviorAction->GetSAFilePath();
            // A null native path becomes "", so callers always get a non-null string.
            return pszPath != null ? new string(pszPath) : "";
        }

        //行为动作的临时文件路径
        public unsafe string GetTempFilePath()
        {
            if (m_pSBehaviorAction == null) return "";
            char* pszPath = m_pSBehaviorAction->GetTempFilePath();
            // Same rule as GetSAFilePath: a missing object or null path gives "".
            return pszPath != null ? new string(pszPath) : "";
        }

        /// <summary>
        /// Only explicit disposal reaches ReleaseNative; the native object is never freed through
        /// this wrapper.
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
