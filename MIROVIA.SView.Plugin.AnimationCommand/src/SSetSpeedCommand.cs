/*
 * Applies Speed to the animation manager's play speed and then fires the animation API's record
 * event. It closes without a change when there is no view, no file path, no animation API or no
 * current behavior action. If the action is playing it is stopped, given the new speed,
 * rescheduled and resumed in the same direction, so the change takes effect mid-play.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetSpeedCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        /// <summary>
        /// Stays 1 when Speed is never set; the value is passed through without range checks.
        /// </summary>
        private double _dPlaySpeed = 1;
        public double Speed {
            get
            {
                return _dPlaySpeed;
            }
            set
            {
                _dPlaySpeed = value;
            }
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null)
            {
                Close();
                return;
            }
            // An empty or null file path means nothing is loaded, so the command exits early.
            if(string.IsNullOrEmpty(sviewControl.ReadFilePath))
            {
                Close();
                return;
            }

            var api = sviewControl.AnimationAPI;
            if(api == null)
            {
                Close();
                return;
            }
            var action = api.GetCurBehaviorAction();
            if(action == null)
            {
                Close();
                return;
            }
            if (action.IsPlaying())
            {
                action.Stop();
                AnimationManager aniManager = sviewControl.GetAnimationManager();
                if (aniManager != null)
                    aniManager.SetPlaySpeed(_dPlaySpeed);
                // Direction is captured before rescheduling so a reversed play resumes reversed.
                bool isRev = action.IsReversePlay();
                action.ScheduleAllAnimations(true);
                if (isRev)
                    action.ContinueReverse();
                else
                    action.Continue();
            }
            else
            {
                // When stopped, only the speed is stored; it applies on the next play.
                AnimationManager aniManager = sviewControl.GetAnimationManager();
                if (aniManager != null)
                    aniManager.SetPlaySpeed(_dPlaySpeed);
            }
            // Fired on both the playing and stopped paths, but not on any early exit.
            api.FireRecordEvent();
            Close();
        }
    }
}
