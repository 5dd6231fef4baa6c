using System;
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
    }
}
