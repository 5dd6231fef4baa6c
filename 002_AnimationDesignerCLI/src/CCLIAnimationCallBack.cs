using System;
using System.Collections.Generic;
using System.Collections; 
using System.Runtime.InteropServices;
using NS_SimulationAnimation;
namespace AnimationDesignerCLI
{
    //动画管理类的回调类
    public partial class CCLIAnimationCallBack : IDisposable
    {
        private unsafe CAnimationCallBack * m_pAnimationCB;

        private ArrayList m_playEndCBList;

        private IntPtr m_playEndCBPtr;

        private System.Runtime.InteropServices.GCHandle m_invokePlayEndCBHandle;

        private ArrayList m_updateViewCBList = new ArrayList();

        private CLIUpdateViewCB m_invokeUpdateViewCB;

        //包装本地回调类，并把播放结束的转发函数交给它
        public unsafe CCLIAnimationCallBack(CAnimationCallBack* pAnimationCB)
        {
            m_pAnimationCB = pAnimationCB;
            m_playEndCBList = new ArrayList();

            CLIInvokePlayEndCB invokePlayEndCB = new CLIInvokePlayEndCB(InvokePlayEndCB);
            m_invokePlayEndCBHandle = GCHandle.Alloc(invokePlayEndCB);
            m_playEndCBPtr = Marshal.GetFunctionPointerForDelegate(invokePlayEndCB);
            if (m_pAnimationCB != null)
            {
                m_pAnimationCB->SetPlayEndCB(m_playEndCBPtr);
            }
        }

        //本地播放结束时调用，依次通知已添加的播放结束回调
        private unsafe void InvokePlayEndCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            CLISBehaviorAction cliBehaviorAction = new CLISBehaviorAction((CSBehaviorAction*)pBehaviorAction.ToPointer());
            foreach (CLIPlayEndCB pPlayEndCB in m_playEndCBList.ToArray())
            {
                pPlayEndCB(cliBehaviorAction, pInstance);
            }
        }

        //本地需要刷新视图时调用，依次通知已添加的刷新视图回调
        private void InvokeUpdateViewCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            foreach (CLIUpdateViewCB pUpdateViewCB in m_updateViewCBList.ToArray())
            {
                pUpdateViewCB(pBehaviorAction, pInstance);
            }
        }

        //添加刷新视图回调类，第一次添加时把转发函数交给本地回调类
        public unsafe void AddUpdateViewCB(CLIUpdateViewCB pUpdateViewCB)
        {
            if (m_pAnimationCB != null)
            {
                m_updateViewCBList.Add(pUpdateViewCB);
                if (m_invokeUpdateViewCB == null)
                {
                    m_invokeUpdateViewCB = new CLIUpdateViewCB(InvokeUpdateViewCB);
                    m_pAnimationCB->SetUpdateViewCB(Marshal.GetFunctionPointerForDelegate(m_invokeUpdateViewCB));
                }
            }
        }

        private unsafe void ReleaseNative()
        {
            if (m_pAnimationCB != null)
            {
                m_pAnimationCB->SetPlayEndCB(IntPtr.Zero);
                m_pAnimationCB->SetUpdateViewCB(IntPtr.Zero);
            }
            m_invokeUpdateViewCB = null;
            if (m_invokePlayEndCBHandle.IsAllocated)
            {
                m_invokePlayEndCBHandle.Free();
            }
            m_playEndCBPtr = IntPtr.Zero;
        }

        public unsafe void SetAnimationCallBack(CAnimationCallBack* pAnimationCB)
        {
            m_pAnimationCB = pAnimationCB;
        }

        //添加播放结束回调类
        public unsafe void AddPlayEndCB(CLIPlayEndCB pPlayEndCB)
        {
            if (m_pAnimationCB != null)
            {
                m_playEndCBList.Add(pPlayEndCB);
            }
        }

        //移除播放结束回调类
        public unsafe void RemovePlayEndCB(CLIPlayEndCB pPlayEndCB)
        {
            if (m_pAnimationCB != null)
            {
                m_playEndCBList.Remove(pPlayEndCB);
            }
        }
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
