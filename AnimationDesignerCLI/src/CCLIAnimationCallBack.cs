/*
 * Bridges four kinds of native animation notifications (play end, play begin, view update and
 * target-state change) to lists of managed delegates. For each kind, a private Invoke method is
 * turned into a native function pointer and handed to the wrapped native callback object. When
 * native code calls that pointer, the Invoke method walks a snapshot of its list and calls each
 * registered delegate in order. The play-end forwarder is handed over in the constructor, and the
 * other three on their first Add. Add and Remove do nothing while the native pointer is null, and
 * disposing detaches every forwarder from native code before releasing the managed side.
 */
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
        /// <summary>
        /// Wrapped native callback object, which this class neither allocates nor frees. It may be
        /// null, and then every Add and Remove call is a no-op.
        /// </summary>
        private unsafe CAnimationCallBack * m_pAnimationCB;

        /// <summary>
        /// Registered play-end delegates. ArrayList keeps duplicates, so a delegate added twice is
        /// called twice, and one Remove drops only one copy.
        /// </summary>
        private ArrayList m_playEndCBList;

        /// <summary>
        /// Native-callable pointer to InvokePlayEndCB. It is usable only while
        /// m_invokePlayEndCBHandle keeps the delegate behind it reachable.
        /// </summary>
        private IntPtr m_playEndCBPtr;

        /// <summary>
        /// Normal GCHandle that keeps the play-end forwarding delegate reachable for as long as
        /// native code may call it; it is freed in ReleaseNative.
        /// </summary>
        private System.Runtime.InteropServices.GCHandle m_invokePlayEndCBHandle;

        private ArrayList m_updateViewCBList = new ArrayList();

        /// <summary>
        /// Forwarding delegate for view updates, held in a field so it stays reachable after its
        /// function pointer is given to native code. It stays null until the first AddUpdateViewCB.
        /// </summary>
        private CLIUpdateViewCB m_invokeUpdateViewCB;

        private ArrayList m_playBeginCBList = new ArrayList();

        /// <summary>
        /// Same lazy pattern as m_invokeUpdateViewCB, applied to play-begin notifications.
        /// </summary>
        private CLIPlayBeginCB m_invokePlayBeginCB;

        private ArrayList m_setTargetStateCBList = new ArrayList();

        private CLISetTargetStateCB m_invokeSetTargetStateCB;

        //包装本地回调类，并把播放结束的转发函数交给它
        public unsafe CCLIAnimationCallBack(CAnimationCallBack* pAnimationCB)
        {
            m_pAnimationCB = pAnimationCB;
            m_playEndCBList = new ArrayList();

            // The delegate lives only in a local variable, so the GCHandle taken next is what
            // keeps it alive after the constructor returns. Without the handle, native code could
            // call a pointer whose delegate has been collected.
            CLIInvokePlayEndCB invokePlayEndCB = new CLIInvokePlayEndCB(InvokePlayEndCB);
            m_invokePlayEndCBHandle = GCHandle.Alloc(invokePlayEndCB);
            m_playEndCBPtr = Marshal.GetFunctionPointerForDelegate(invokePlayEndCB);
            // Play-end forwarding is installed here even before any handler exists. With a null
            // pointer nothing is registered, and a later SetAnimationCallBack does not register it
            // either.
            if (m_pAnimationCB != null)
            {
                m_pAnimationCB->SetPlayEndCB(m_playEndCBPtr);
            }
        }

        //本地播放结束时调用，依次通知已添加的播放结束回调
        private unsafe void InvokePlayEndCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            // One wrapper is made per notification and shared by all handlers of that call. It
            // wraps the native pointer without owning it.
            CLISBehaviorAction cliBehaviorAction = new CLISBehaviorAction((CSBehaviorAction*)pBehaviorAction.ToPointer());
            // The ToArray snapshot lets a handler add or remove handlers during dispatch without
            // breaking the loop; such changes take effect from the next notification.
            foreach (CLIPlayEndCB pPlayEndCB in m_playEndCBList.ToArray())
            {
                pPlayEndCB(cliBehaviorAction, pInstance);
            }
        }

        //本地需要刷新视图时调用，依次通知已添加的刷新视图回调
        private void InvokeUpdateViewCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            // Unlike play end, the raw pointers are passed straight through without wrapping.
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
                // The forwarder is registered only once. Later adds just grow the list, which that
                // single forwarder reads on every call.
                if (m_invokeUpdateViewCB == null)
                {
                    m_invokeUpdateViewCB = new CLIUpdateViewCB(InvokeUpdateViewCB);
                    m_pAnimationCB->SetUpdateViewCB(Marshal.GetFunctionPointerForDelegate(m_invokeUpdateViewCB));
                }
            }
        }

        //移除刷新视图回调类
        public unsafe void RemoveUpdateViewCB(CLIUpdateViewCB pUpdateViewCB)
        {
            if (m_pAnimationCB != null)
            {
                // Removing a delegate that is not in the list does nothing. The forwarder stays
                // registered even when the list becomes empty, so native calls then reach no
                // handler.
                m_updateViewCBList.Remove(pUpdateViewCB);
            }
        }

        //本地开始播放时调用，依次通知已添加的开始播放回调
        private void InvokePlayBeginCB(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            foreach (CLIPlayBeginCB pPlayBeginCB in m_playBeginCBList.ToArray())
            {
                pPlayBeginCB(pBehaviorAction, pInstance);
            }
        }

        //添加开始播放回调类，第一次添加时把转发函数交给本地回调类
        public unsafe void AddPlayBeginCB(CLIPlayBeginCB pPlayBeginCB)
        {
            if (m_pAnimationCB != null)
            {
                m_playBeginCBList.Add(pPlayBeginCB);
                if (m_invokePlayBeginCB == null)
                {
                    m_invokePlayBeginCB = new CLIPlayBeginCB(InvokePlayBeginCB);
                    m_pAnimationCB->SetPlayBeginCB(Marshal.GetFunctionPointerForDelegate(m_invokePlayBeginCB));
                }
            }
        }

        //移除开始播放回调类
        public unsafe void RemovePlayBeginCB(CLIPlayBeginCB pPlayBeginCB)
        {
            if (m_pAnimationCB != null)
            {
                m_playBeginCBList.Remove(pPlayBeginCB);
            }
        }

        //本地设置目标对象状态时调用，依次通知已添加的回调
        private void InvokeSetTargetStateCB(IntPtr pTargetList, IntPtr pInstance)
        {
            foreach (CLISetTargetStateCB pSetTargetStateCB in m_setTargetStateCBList.ToArray())
            {
                pSetTargetStateCB(pTargetList, pInstance);
            }
        }

        //添加设置目标对象状态回调类，第一次添加时把转发函数交给本地回调类
        public unsafe void AddSetTargetStateCB(CLISetTargetStateCB pSetTargetStateCB)
        {
            if (m_pAnimationCB != null)
            {
                m_setTargetStateCBList.Add(pSetTargetStateCB);
                if (m_invokeSetTargetStateCB == null)
                {
                    m_invokeSetTargetStateCB = new CLISetTargetStateCB(InvokeSetTargetStateCB);
                    m_pAnimationCB->SetSetTargetStateCB(Marshal.GetFunctionPointerForDelegate(m_invokeSetTargetStateCB));
                }
            }
        }

        //移除设置目标对象状态回调类
        public unsafe void RemoveSetTargetStateCB(CLISetTargetStateCB pSetTargetStateCB)
        {
            if (m_pAnimationCB != null)
            {
                m_setTargetStateCBList.Remove(pSetTargetStateCB);
            }
        }

        /// <summary>
        /// Native code is told to drop all four function pointers before the managed delegates are
        /// released. Reversing the order would leave native code holding pointers to delegates that
        /// may be collected.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            if (m_pAnimationCB != null)
            {
                m_pAnimationCB->SetPlayEndCB(IntPtr.Zero);
                m_pAnimationCB->SetUpdateViewCB(IntPtr.Zero);
                m_pAnimationCB->SetPlayBeginCB(IntPtr.Zero);
                m_pAnimationCB->SetSetTargetStateCB(IntPtr.Zero);
            }
            m_invokeUpdateViewCB = null;
            m_invokePlayBeginCB = null;
            m_invokeSetTargetStateCB = null;
            // The IsAllocated check makes a second call harmless instead of freeing the handle
            // twice.
            if (m_invokePlayEndCBHandle.IsAllocated)
            {
                m_invokePlayEndCBHandle.Free();
            }
            m_playEndCBPtr = IntPtr.Zero;
        }

        /// <summary>
        /// Only the pointer is replaced; forwarders already handed to the previous native object
        /// are not handed to this one. A null argument makes later Add and Remove calls no-ops.
        /// </summary>
        public unsafe void SetAnimationCallBack(CAnimationCallBack* pAnimationCB)
        {
            m_pAnimationCB = pAnimationCB;
        }

        //添加播放结束回调类
        public unsafe void AddPlayEndCB(CLIPlayEndCB pPlayEndCB)
        {
            // Adding only stores the delegate, because the play-end forwarder was registered with
            // native code in the constructor.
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
        /// <summary>
        /// Only the explicit-dispose path releases anything; with false, nothing is done.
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
