using System;
using System.Collections.Generic;
using System.Collections; 
namespace AnimationDesignerCLI
{
    //动画管理类的回调类
    public partial class CCLIAnimationCallBack : IDisposable
    {
        private unsafe CAnimationCallBack * m_pAnimationCB;

        private ArrayList m_playEndCBList;

        private IntPtr m_playEndCBPtr;

        private System.Runtime.InteropServices.GCHandle m_invokePlayEndCBHandle;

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
