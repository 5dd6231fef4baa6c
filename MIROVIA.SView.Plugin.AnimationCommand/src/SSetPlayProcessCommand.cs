/*
 * Moves the current behavior action's playback position to the value held in Percent, which the
 * caller sets before execution. OnExecute finds the view, its animation API and the current
 * action, and closes without change if any of them is null. A playing action is stopped,
 * repositioned through SetPlayProcess and then continued, so the jump does not happen while it is
 * running. The command always ends by calling Close.
 */
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using System.Windows;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayProcessCommand : SAsyncCommand
    {
        double _percent;
        public double Percent
        {   
            get { return _percent; }
            set { _percent = value; }
        }
        SViewControl sviewControl=null;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null) { Close(); return; }
            CCLIAnimationAPI animationAPI = sviewControl.AnimationAPI;
            if (animationAPI == null) { Close(); return; }
            CLISBehaviorAction action = animationAPI.GetCurBehaviorAction();
            if (action == null) { Close(); return; }
            bool isPlaying = false;
            // Remembers whether the action was playing, so that only an action that was running is
            // continued after the jump.
            if (action.IsPlaying())
            {
                action.Stop();
                isPlaying = true;
            }
            SetPlayProcess();
            if (isPlaying) action.Continue();
            Close();
        }
        /// <summary>
        /// Repeats the null checks from OnExecute because it reads the shared sviewControl field on
        /// its own.
        /// </summary>
        void SetPlayProcess()
        {
            if (sviewControl == null) return;
            CCLIAnimationAPI animationAPI =sviewControl.AnimationAPI;
            if (animationAPI == null) return;
            CLISBehaviorAction action = animationAPI.GetCurBehaviorAction();
            if (action == null)
                return;

            // Clears the selection in the view before the animations are scheduled and run at the
            // new tick.
            sviewControl.Selector.Clear();
            action.ScheduleAllAnimations(true);
            // Percent is multiplied by 10 before the float cast, so a Percent of 2.5 passes 25 to
            // SetCurrentTickByPercentage.
            action.SetCurrentTickByPercentage((float)_percent *10);
            // Runs the animations at the tick just set, so the scene matches the new position and
            // does not wait for playback.
            action.ExecuteAnimations(action.GetCurrentTick(), 0);

            // Fires the tick-changed event last, so listeners read the tick that was already
            // applied.
            animationAPI.FireCurrentTickChangedEvent();
        }
    }
}
