using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using AnimationDesignerCLI;
using Xunit;

namespace SView.Tests.AnimationDesignerCLI
{
    /// <summary>Play-end and update-view notifications from the engine to the listeners the plugin
    /// pages and the viewer's animation manager add.</summary>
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

        [Fact]
        public void UpdateView_ReachesEveryAddedListener()
        {
            using (CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager())
            {
                CCLIAnimationCallBack callBack = manager.GetCLIAnimationCB();
                List<string> heard = new List<string>();
                callBack.AddUpdateViewCB((action, instance) => heard.Add("refresh " + action.ToInt64()));
                callBack.AddUpdateViewCB((action, instance) => heard.Add("redraw " + action.ToInt64()));

                // The engine asks for a redraw through the function pointer the wrapper handed it.
                CLIUpdateViewCB forwarder = (CLIUpdateViewCB)typeof(CCLIAnimationCallBack)
                    .GetField("m_invokeUpdateViewCB", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(callBack);
                CLIUpdateViewCB engine = (CLIUpdateViewCB)Marshal.GetDelegateForFunctionPointer(
                    Marshal.GetFunctionPointerForDelegate(forwarder), typeof(CLIUpdateViewCB));
                engine(new IntPtr(7), IntPtr.Zero);

                Assert.Equal(new[] { "refresh 7", "redraw 7" }, heard);
            }
        }
    }
}
