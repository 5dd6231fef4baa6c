using System;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //动画录制与播放的接口类，对应本地的CAnimationAPI：自动关键帧、自动保存、录制事件和配置路径转换
    public partial class CCLIAnimationAPI : IDisposable
    {
        private unsafe CAnimationAPI* m_pAnimationAPI;

        private CCLISimulationAnimationManager m_cliSAManager;

        public unsafe CCLIAnimationAPI()
        {
            CAnimationAPI* pAPI = (CAnimationAPI*)NativeHeap.New((uint)sizeof(CAnimationAPI));
            if (pAPI != null)
            {
                pAPI = pAPI->Construct();
            }
            m_pAnimationAPI = pAPI;
        }

        //设置接口使用的仿真动画管理器（可为null）
        public unsafe void SetSAManager(CCLISimulationAnimationManager cliSAManager)
        {
            m_cliSAManager = cliSAManager;
            if (m_pAnimationAPI != null)
            {
                CSimulationAnimationManager* pSAManager = null;
                if (cliSAManager != null)
                {
                    pSAManager = (CSimulationAnimationManager*)((IntPtr)cliSAManager.GetSAManagerPtr()).ToPointer();
                }
                m_pAnimationAPI->SetSAManager(pSAManager);
            }
        }

        public CCLISimulationAnimationManager GetSAManager()
        {
            return m_cliSAManager;
        }

        //自动关键帧数
        public unsafe int GetAutoKeyFrameNum()
        {
            if (m_pAnimationAPI == null) return 0;
            return m_pAnimationAPI->GetAutoKeyFrameNum();
        }

        public unsafe void SetAutoKeyFrameNum(int iAutoKeyFrameNum)
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->SetAutoKeyFrameNum(iAutoKeyFrameNum);
            }
        }

        //是否自动保存
        public unsafe bool GetAutoSave()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetAutoSave();
        }

        public unsafe void SetAutoSave(bool bAutoSave)
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->SetAutoSave(bAutoSave);
            }
        }

        //通知录制状态已改变
        public unsafe void FireRecordEvent()
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->FireRecordEvent();
            }
        }

        //把模型的配置路径转换为仿真动画中的配置路径（"PLCID:"开头）
        public unsafe string ConvertPlcPathToSAPlcPath(string strPlcPath, int iComponentType, CLITargetObjectType targetType)
        {
            if (m_pAnimationAPI == null || strPlcPath == null) return "";
            fixed (char* pszPlcPath = strPlcPath)
            {
                return new string(m_pAnimationAPI->ConvertPlcPathToSAPlcPath(pszPlcPath, iComponentType, (int)targetType));
            }
        }

        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pAnimationAPI != null)
            {
                NativeHeap.Delete(m_pAnimationAPI);
                m_pAnimationAPI = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
