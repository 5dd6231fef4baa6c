using System;
using System.Collections;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //动画类，对应CSAnimation
    public class CLISAnimation
    {
        protected unsafe CSAnimation* m_pSAnimation;

        public unsafe CLISAnimation(CSAnimation* pSAnimation)
        {
            this.m_pSAnimation = pSAnimation;
        }

        public unsafe CSAnimation* GetSAnimation()
        {
            return m_pSAnimation;
        }

        //本地动画对象的地址，界面以它作为动画的键
        public unsafe long GetAniPtrAddress()
        {
            return (long)m_pSAnimation;
        }

        public unsafe bool IsSame(CLISAnimation cliAnimation)
        {
            return cliAnimation != null && cliAnimation.m_pSAnimation == m_pSAnimation;
        }

        public unsafe string GetName()
        {
            if (m_pSAnimation == null) return "";
            char* pszName = m_pSAnimation->GetName();
            return pszName != null ? new string(pszName) : "";
        }

        //动画对象在仿真动画中的配置路径
        public unsafe string GetPath()
        {
            if (m_pSAnimation == null) return "";
            char* pszPath = m_pSAnimation->GetPath();
            return pszPath != null ? new string(pszPath) : "";
        }

        public unsafe CLITargetObjectType GetTargetType()
        {
            if (m_pSAnimation == null) return CLITargetObjectType.INS;
            return (CLITargetObjectType)m_pSAnimation->GetTargetType();
        }

        //位置动画
        public unsafe bool IsPosition()
        {
            return m_pSAnimation != null && m_pSAnimation->IsPosition();
        }

        //显隐动画
        public unsafe bool IsVisible()
        {
            return m_pSAnimation != null && m_pSAnimation->IsVisible();
        }

        //颜色动画
        public unsafe bool IsColor()
        {
            return m_pSAnimation != null && m_pSAnimation->IsColor();
        }

        public unsafe float GetFirstTick()
        {
            if (m_pSAnimation == null) return 0.0f;
            return m_pSAnimation->GetFirstTick();
        }

        public unsafe float GetLastTick()
        {
            if (m_pSAnimation == null) return 0.0f;
            return m_pSAnimation->GetLastTick();
        }

        //时间线；没有时为null
        public unsafe CLISTimeline GetTimeLine()
        {
            if (m_pSAnimation == null) return null;
            CSTimeline* pTimeline = m_pSAnimation->GetTimeline();
            if (pTimeline == null) return null;
            return new CLISTimeline(this, pTimeline);
        }

        //子动画（动画文件夹下的动画）
        public unsafe ArrayList GetChildren()
        {
            ArrayList children = new ArrayList();
            if (m_pSAnimation == null) return children;
            int iCount = m_pSAnimation->GetChildNumber();
            for (int i = 0; i < iCount; i++)
            {
                CSAnimation* pChild = m_pSAnimation->GetChild(i);
                if (pChild != null)
                {
                    children.Add(new CLISAnimation(pChild));
                }
            }
            return children;
        }

        public unsafe bool IsLocked(bool bCheckParent)
        {
            return m_pSAnimation != null && m_pSAnimation->IsLocked(bCheckParent);
        }

        public unsafe void SetLockedStatus(bool bLocked, bool bChildren)
        {
            if (m_pSAnimation != null) m_pSAnimation->SetLocked(bLocked, bChildren);
        }

        public unsafe bool IsExpanded()
        {
            return m_pSAnimation != null && m_pSAnimation->IsExpanded();
        }

        public unsafe void SetExpanded(bool bExpanded)
        {
            if (m_pSAnimation != null) m_pSAnimation->SetExpanded(bExpanded);
        }

        public unsafe bool GetDefaultActive()
        {
            return m_pSAnimation != null && m_pSAnimation->GetDefaultActive();
        }

        public unsafe void SetDefaultActive(bool bActive)
        {
            if (m_pSAnimation != null) m_pSAnimation->SetDefaultActive(bActive);
        }

        //干涉检查标志
        public unsafe bool GetCollisionFlg()
        {
            return m_pSAnimation != null && m_pSAnimation->GetCollisionFlg();
        }

        public unsafe void SetCollisionFlg(bool bCollision)
        {
            if (m_pSAnimation != null) m_pSAnimation->SetCollisionFlg(bCollision);
        }

        //循环播放
        public unsafe bool GetLoop(bool bCheckParent)
        {
            return m_pSAnimation != null && m_pSAnimation->GetLoop(bCheckParent);
        }

        public unsafe void SetLoop(bool bLoop, bool bChildren)
        {
            if (m_pSAnimation != null) m_pSAnimation->SetLoop(bLoop, bChildren);
        }

        //删除指定时刻的关键帧
        public unsafe void DeleteKeyFrames(ArrayList keyFrameTicks)
        {
            if (m_pSAnimation == null || keyFrameTicks == null) return;
            int[] ticks = new int[keyFrameTicks.Count];
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i] = Convert.ToInt32(keyFrameTicks[i]);
            }
            fixed (int* pTicks = ticks)
            {
                m_pSAnimation->DeleteKeyFrames(pTicks, ticks.Length);
            }
        }

        //把第iIndex个关键帧复制到iTick时刻
        public unsafe void CopyKeyFrame(int iIndex, int iTick)
        {
            if (m_pSAnimation != null) m_pSAnimation->CopyKeyFrame(iIndex, iTick);
        }

        //在iTick处复制后一个（bNext）或前一个关键帧
        public unsafe void DuplicateNextOrPrevious(int iTick, bool bNext, bool bReplace)
        {
            if (m_pSAnimation != null) m_pSAnimation->DuplicateNextOrPrevious(iTick, bNext, bReplace);
        }

        //镜像（往返）
        public unsafe void MirrorImage(bool bAll)
        {
            if (m_pSAnimation != null) m_pSAnimation->MirrorImage(bAll);
        }

        public unsafe void MirrorImageSelect(CLISTimelineRange cliRange)
        {
            if (m_pSAnimation != null && cliRange != null) m_pSAnimation->MirrorImageSelect(cliRange.GetSTimelineRange());
        }

        //反转
        public unsafe void Reversion()
        {
            if (m_pSAnimation != null) m_pSAnimation->Reversion();
        }

        public unsafe void ReversionTimeLineRange(CLISTimelineRange cliRange)
        {
            if (m_pSAnimation != null && cliRange != null) m_pSAnimation->ReversionTimeLineRange(cliRange.GetSTimelineRange());
        }

        //能否在当前时刻切分
        public unsafe bool IsCanSlice()
        {
            return m_pSAnimation != null && m_pSAnimation->IsCanSlice();
        }

        public unsafe void Slice()
        {
            if (m_pSAnimation != null) m_pSAnimation->Slice();
        }
    }
}
