using System;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //子动画：挂在某个实例上的动画（新建、从动画文件导入或引用别的实例的动画），其下是它自己的过程
    public unsafe class CCLIChildAnimation : CCLIProcessManager
    {
        public CCLIChildAnimation(CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
            : base(pProcessManager, cliAnimationStepManager)
        {
        }

        public CCLIChildAnimation(CCLIAnimationStepManager cliAnimationStepManager)
            : base(cliAnimationStepManager)
        {
        }

        //子动画所属实例的配置路径
        public string GetInstancePlcPath()
        {
            if (m_pProcessManager == null) return "";
            char* pszPlcPath = m_pProcessManager->GetInstancePlcPath();
            return pszPlcPath != null ? new string(pszPlcPath) : "";
        }
    }
}
