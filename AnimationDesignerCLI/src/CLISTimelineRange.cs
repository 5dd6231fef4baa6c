using System;
using System.Collections;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //时间线上的一段范围（起止两个关键帧之间），对应CSTimelineRange
    public class CLISTimelineRange
    {
        private unsafe CSTimelineRange* m_pSTimelineRange;
        private CLISTimeline m_Timeline;

        public unsafe CLISTimelineRange(CLISTimeline cliTimeline, CSTimelineRange* pSTimelineRange)
        {
            this.m_pSTimelineRange = pSTimelineRange;
            this.m_Timeline = cliTimeline;
        }

        public unsafe CSTimelineRange* GetSTimelineRange()
        {
            return m_pSTimelineRange;
        }

        //本地范围对象的地址，界面以它作为范围的键
        public unsafe long GetTLRangePtrAddress()
        {
            return (long)m_pSTimelineRange;
        }

        public CLISTimeline GetCLISTimeline()
        {
            return m_Timeline;
        }

        public unsafe int GetBeginKeyFrameIndex()
        {
            if (m_pSTimelineRange == null) return 0;
            return m_pSTimelineRange->GetBeginKeyFrameIndex();
        }

        public unsafe int GetEndKeyFrameIndex()
        {
            if (m_pSTimelineRange == null) return 0;
            return m_pSTimelineRange->GetEndKeyFrameIndex();
        }

        //范围内各关键帧的序号（起止两帧及其间的帧）
        public ArrayList GetKeyFrameIndexArray()
        {
            ArrayList indexes = new ArrayList();
            int iBegin = GetBeginKeyFrameIndex();
            int iEnd = GetEndKeyFrameIndex();
            for (int i = iBegin; i <= iEnd; i++)
            {
                indexes.Add(i);
            }
            return indexes;
        }
    }
}
