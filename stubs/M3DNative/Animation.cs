/*
 * Stands in for the native engine's animation control file player (AnimationController, whose
 * first int is read as the playing state, and AnimationControlParser) as SAnimationControl in
 * M3DCLI calls it, and for the processes and steps of an opened .sa animation (AnimationTask)
 * as SAnimationTask calls them. Nothing is parsed or played.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AnimationController { }

public struct AnimationControlParser { }

public abstract unsafe partial class NativeModule
{
    public static void AnimationController_Play(AnimationController* self) { }
    public static void AnimationController_Resume(AnimationController* self) { }
    public static void AnimationController_Reset(AnimationController* self) { }
    public static void AnimationController_Destruct(AnimationController* self) { }
    public static void AnimationControlParser_Destruct(AnimationControlParser* self) { }
}

// One process or step of the animation the view opened (.sa): its kind (0 process, 1 step), ids
// and play position. The stand-in view hands out none, and nothing runs.
public struct AnimationTask
{
    public int m_iType;
    public int m_iId;
    public int m_iProcessId;
    public float m_fPercent;
}

public abstract unsafe partial class NativeModule
{
    public static int AnimationTask_GetType(AnimationTask* self) { return self->m_iType; }
    public static int AnimationTask_GetId(AnimationTask* self) { return self->m_iId; }
    public static int AnimationTask_GetProcessId(AnimationTask* self) { return self->m_iProcessId; }
    public static bool AnimationTask_IsRun(AnimationTask* self) { return false; }
    public static void AnimationTask_Active(AnimationTask* self) { }
    public static void AnimationTask_Play(AnimationTask* self) { }
    public static void AnimationTask_Pause(AnimationTask* self) { }
    public static float AnimationTask_Percent(AnimationTask* self) { return self->m_fPercent; }
    public static void AnimationTask_SetPercent(AnimationTask* self, float percent) { self->m_fPercent = percent; }
    public static int AnimationTask_GetStepCount(AnimationTask* self) { return 0; }
    public static AnimationTask* AnimationTask_GetStep(AnimationTask* self, int index) { return null; }
}
