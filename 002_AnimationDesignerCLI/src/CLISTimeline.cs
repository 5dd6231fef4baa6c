using System;
using System.Collections;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    public class CLISTimeline : IDisposable
    {
        private unsafe CSTimeline* m_pSTimeline;
        private CLISAnimation m_Animation;

        public unsafe CLISTimeline(CLISAnimation mAnimation, CSTimeline* pSTimeline)
        {
            this.m_pSTimeline = pSTimeline;
            this.m_Animation = mAnimation;
        }

        private void Cleanup()
        {
            // 又不需要处理
        }

        public unsafe CSTimeline* GetSTimeline()
        {
            return m_pSTimeline;
        }

        public CLISAnimation GetAnimation()
        {
            return this.m_Animation;
        }

        public unsafe ArrayList GetKeyFrames()
        {
            if (m_pSTimeline == null)
            {
                return null;
            }
            int index;
            int keyNumber;
            ArrayList keyFrames = new ArrayList();

            keyNumber = NativeMethods.CSTimeline_GetKeyNumber(m_pSTimeline);
            int* pKeyTick = NativeMethods.CSTimeline_GetKeyFrames(m_pSTimeline);
            for (index = 0; index < keyNumber; index++)
            {
                keyFrames.Add(*(pKeyTick + index));
            }

            return keyFrames;
        }

        public unsafe int GetKeyFrameByIndex(int index)
        {
            CSTimeline* pSTimeline = this.m_pSTimeline;
            if (pSTimeline != null && index >= 0 && index < NativeMethods.CSTimeline_GetKeyNumber(pSTimeline))
            {
                return *(NativeMethods.CSTimeline_GetKeyFrames(this.m_pSTimeline) + index);
            }
            return 0;
        }

        public unsafe void SetKeyFrameByIndex(int index, int nTick)
        {
            CSTimeline* pSTimeline = this.m_pSTimeline;
            if (pSTimeline != null && index >= 0 && index < NativeMethods.CSTimeline_GetKeyNumber(pSTimeline))
            {
                *(NativeMethods.CSTimeline_GetKeyFrames(this.m_pSTimeline) + index) = nTick;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSame(CLISTimeline cliTimeline)
        {
            bool flag = false;
            if (cliTimeline != null && cliTimeline.m_pSTimeline == this.m_pSTimeline)
            {
                flag = true;
            }
            return flag;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
