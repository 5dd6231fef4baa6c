using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using AnimationDesignerCLI;
using Xunit;

namespace SView.Tests.AnimationDesignerCLI
{
    /// <summary>Play-end notification from the engine to the listeners the plugin pages add.</summary>
    public class CCLIAnimationCallBackTests
    {
        [Fact]
        public void PlayEnd_ReachesAddedListenersOnly()
        {
            using (CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager())
            {
                CCLIAnimationCallBack callBack = manager.GetCLIAnimationCB();
                List<long> heard = new List<long>();
                CLIPlayEndCB kept = (action, instance) => heard.Add(((IntPtr)action.GetSBehaviorActionPtr()).ToInt64());
                CLIPlayEndCB removed = (action, instance) => heard.Add(-1);
                callBack.AddPlayEndCB(kept);
                callBack.AddPlayEndCB(removed);
                callBack.RemovePlayEndCB(removed);

                // The engine ends playback through the function pointer the wrapper handed it.
                IntPtr playEnd = (IntPtr)typeof(CCLIAnimationCallBack)
                    .GetField("m_playEndCBPtr", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(callBack);
                CLIInvokePlayEndCB engine = (CLIInvokePlayEndCB)Marshal.GetDelegateForFunctionPointer(playEnd, typeof(CLIInvokePlayEndCB));
                engine(new IntPtr(42), IntPtr.Zero);

                Assert.Equal(new long[] { 42 }, heard);
            }
        }
    }
}
