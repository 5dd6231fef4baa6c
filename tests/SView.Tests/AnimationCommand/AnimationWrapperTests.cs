extern alias M3DNative;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using AnimationDesignerCLI;
using Xunit;
using Native = M3DNative::NS_SimulationAnimation;

namespace SView.Tests.AnimationCommand
{
    /// <summary>The animation plugin's pages and commands run on classes of 002 that cannot be loaded
    /// without WPF from 001 itself; these are the wrapper jobs they rest on: the key-frame editor's
    /// record/tick events, the animation pane's play-begin and target-state callbacks, the step list
    /// the pane walks when deleting, and the process tree it guards when pasting.</summary>
    public unsafe class AnimationWrapperTests
    {
        [Fact]
        public void RecordAndTickEvents_ReachTheKeyFrameEditorUntilItUnsubscribes()
        {
            using (CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager())
            using (CCLIAnimationAPI api = new CCLIAnimationAPI())
            {
                api.SetSAManager(manager);
                List<string> heard = new List<string>();
                SRecordEventHandler onRecord = e => heard.Add("record");
                SCurrentTickChangedEventHandler onTick = e => heard.Add("tick");
                api.RecordEvent += onRecord;
                api.CurrentTickChangedEvent += onTick;

                api.FireRecordEvent();
                api.FireCurrentTickChangedEvent();
                api.RecordEvent -= onRecord;
                api.CurrentTickChangedEvent -= onTick;
                api.FireRecordEvent();
                api.FireCurrentTickChangedEvent();

                Assert.Equal(new[] { "record", "tick" }, heard);
            }
        }

        [Fact]
        public void PlayBeginAndTargetState_ReachAddedListenersOnly()
        {
            using (CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager())
            {
                CCLIAnimationCallBack callBack = manager.GetCLIAnimationCB();
                List<string> heard = new List<string>();
                CLIPlayBeginCB removedBegin = (action, instance) => heard.Add("removed");
                CLISetTargetStateCB removedState = (targets, instance) => heard.Add("removed");
                callBack.AddPlayBeginCB((action, instance) => heard.Add("begin " + action.ToInt64()));
                callBack.AddPlayBeginCB(removedBegin);
                callBack.AddSetTargetStateCB((targets, instance) => heard.Add("state " + targets.ToInt64()));
                callBack.AddSetTargetStateCB(removedState);
                callBack.RemovePlayBeginCB(removedBegin);
                callBack.RemoveSetTargetStateCB(removedState);

                // The engine calls through the function pointers the wrapper handed it.
                Forwarder<CLIPlayBeginCB>(callBack, "m_invokePlayBeginCB")(new IntPtr(3), IntPtr.Zero);
                Forwarder<CLISetTargetStateCB>(callBack, "m_invokeSetTargetStateCB")(new IntPtr(5), IntPtr.Zero);

                Assert.Equal(new[] { "begin 3", "state 5" }, heard);
            }
        }

        [Fact]
        public void StepList_NextStepByOrder_DeletedStepLeavesTheList()
        {
            CCLIProcessManager process = new CCLIProcessManager(NewNative<Native.CProcessManager>(), null);
            CCLIProcess first = NewStep();
            CCLIProcess second = NewStep();
            CCLIProcess third = NewStep();
            process.InsertStep(first, 0);
            process.InsertStep(second, 1);
            process.InsertStep(third, 2);

            Assert.Same(second, process.GetNextProcess(first));
            Assert.Null(process.GetNextProcess(third));

            process.DeleteProcess(second, true);

            Assert.Same(third, process.GetNextProcess(first));
            Assert.Equal(2, process.GetProcessCount());
            Assert.Null(process.GetNextProcess(second));
        }

        [Fact]
        public void ProcessTree_ChildProcessesAtAnyDepthAreChildren_ParentAndSiblingsAreNot()
        {
            CCLIProcessManager root = new CCLIProcessManager(NewNative<Native.CProcessManager>(), null);
            CCLIProcessManager child = root.AddChildProcess(NewNative<Native.CProcessManager>());
            CCLIProcessManager grandChild = child.AddChildProcess(NewNative<Native.CProcessManager>());
            CCLIProcessManager sibling = root.AddChildProcess(NewNative<Native.CProcessManager>());

            Assert.True(root.IsChildProcessManager(child));
            Assert.True(root.IsChildProcessManager(grandChild));
            Assert.False(child.IsChildProcessManager(root));
            Assert.False(child.IsChildProcessManager(sibling));
            Assert.False(child.IsChildProcessManager(child));

            root.DeleteChildProcessManager(child, true);
            Assert.False(root.IsChildProcessManager(grandChild));
        }

        [Fact]
        public void PivotTranslation_IsPositionPlusPivotMinusTheRotatedPivot()
        {
            CLIAniPoint position = new CLIAniPoint { X = 10, Y = 0, Z = 0 };
            CLIAniPoint pivot = new CLIAniPoint { X = 1, Y = 0, Z = 0 };
            // 90 degrees about Z turns the pivot (1,0,0) into (0,1,0).
            CLIAniQuat quarterTurn = new CLIAniQuat { X = 0, Y = 0, Z = (float)Math.Sqrt(0.5), W = (float)Math.Sqrt(0.5) };
            CLIAniQuat none = new CLIAniQuat { W = 1 };

            CLIAniPoint turned = CCLIAnimationAPI.UniTanslationToMtxTanslation(position, quarterTurn, pivot);
            CLIAniPoint unturned = CCLIAnimationAPI.UniTanslationToMtxTanslation(position, none, pivot);

            Assert.Equal(new[] { 11f, -1f, 0f }, new[] { turned.X, turned.Y, turned.Z }, new Close());
            Assert.Equal(new[] { 10f, 0f, 0f }, new[] { unturned.X, unturned.Y, unturned.Z }, new Close());
        }

        private static T Forwarder<T>(CCLIAnimationCallBack callBack, string field) where T : class
        {
            Delegate forwarder = (Delegate)typeof(CCLIAnimationCallBack)
                .GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(callBack);
            return (T)(object)Marshal.GetDelegateForFunctionPointer(Marshal.GetFunctionPointerForDelegate(forwarder), typeof(T));
        }

        private static CCLIProcess NewStep()
        {
            CCLIProcess step = new CCLIProcess();
            step.SetAnimationStep(NewNative<Native.CProcess>());
            return step;
        }

        // A zeroed native object, as the engine's allocator gives it.
        private static T* NewNative<T>() where T : unmanaged
        {
            return (T*)M3DNative::NativeHeap.New((uint)sizeof(T));
        }

        private class Close : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-5f; }
            public int GetHashCode(float value) { return 0; }
        }
    }
}
