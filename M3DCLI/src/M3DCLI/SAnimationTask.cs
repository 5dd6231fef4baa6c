/*
 * Wraps one process or step of the animation the viewer opened (.sa): its id, kind and play
 * position, and play control. Viewer.AnimationGetInfo hands out the processes, each process its
 * steps. Every call forwards to the native task; with no task it does nothing or gives 0/false.
 */
using System.Collections;

namespace M3DCLI
{
    public partial class SAnimationTask
    {
        public enum SAnimationTask_TYPE
        {
            PROCESS = 0,
            STEP = 1
        }

        protected unsafe AnimationTask* m_nativeTask;

        public unsafe SAnimationTask(AnimationTask* nativeTask)
        {
            m_nativeTask = nativeTask;
        }

        /// <summary>
        /// Hides object.GetType like SViewShape.GetType: through an SAnimationTask reference it
        /// gives the task's kind.
        /// </summary>
        public new unsafe SAnimationTask_TYPE GetType()
        {
            if (m_nativeTask != null)
            {
                return (SAnimationTask_TYPE)Module1.AnimationTask_GetType(m_nativeTask);
            }
            return SAnimationTask_TYPE.PROCESS;
        }

        public unsafe int GetId()
        {
            if (m_nativeTask != null)
            {
                return Module1.AnimationTask_GetId(m_nativeTask);
            }
            return 0;
        }

        public unsafe bool IsRun()
        {
            if (m_nativeTask != null)
            {
                return Module1.AnimationTask_IsRun(m_nativeTask);
            }
            return false;
        }

        public unsafe void Active()
        {
            if (m_nativeTask != null)
            {
                Module1.AnimationTask_Active(m_nativeTask);
            }
        }

        public unsafe void Play()
        {
            if (m_nativeTask != null)
            {
                Module1.AnimationTask_Play(m_nativeTask);
            }
        }

        public unsafe void Pause()
        {
            if (m_nativeTask != null)
            {
                Module1.AnimationTask_Pause(m_nativeTask);
            }
        }

        public unsafe float Percent()
        {
            if (m_nativeTask != null)
            {
                return Module1.AnimationTask_Percent(m_nativeTask);
            }
            return 0;
        }

        public unsafe void SetPercent(float percent)
        {
            if (m_nativeTask != null)
            {
                Module1.AnimationTask_SetPercent(m_nativeTask, percent);
            }
        }
    }

    public partial class SAnimationProcess : SAnimationTask
    {
        public unsafe SAnimationProcess(AnimationTask* nativeTask) : base(nativeTask)
        {
        }

        /// <summary>
        /// The process's steps, wrapped anew on each call.
        /// </summary>
        public unsafe ArrayList GetStepList()
        {
            ArrayList steps = new ArrayList();
            if (m_nativeTask != null)
            {
                int count = Module1.AnimationTask_GetStepCount(m_nativeTask);
                for (int i = 0; i < count; i++)
                {
                    AnimationTask* step = Module1.AnimationTask_GetStep(m_nativeTask, i);
                    if (step != null)
                    {
                        steps.Add(new SAnimationStep(step));
                    }
                }
            }
            return steps;
        }
    }

    public partial class SAnimationStep : SAnimationTask
    {
        public unsafe SAnimationStep(AnimationTask* nativeTask) : base(nativeTask)
        {
        }

        public unsafe int GetProcessId()
        {
            if (m_nativeTask != null)
            {
                return Module1.AnimationTask_GetProcessId(m_nativeTask);
            }
            return 0;
        }
    }
}
