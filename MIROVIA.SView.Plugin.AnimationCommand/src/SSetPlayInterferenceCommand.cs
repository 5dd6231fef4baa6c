/*
 * Toggles collision playback on the animation manager each run, then closes; with no view or
 * manager it only closes.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayInterferenceCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {

            sviewControl = GetManager().GetSView();
            if (sviewControl != null && (sviewControl.GetAnimationManager() != null))
            {
                // There is no API mode here, so callers cannot request a specific on or off value,
                // only a flip.
                bool bCollisionPlay = sviewControl.GetAnimationManager().IsCollisionPlay();
                sviewControl.GetAnimationManager().SetCollisionPlay(!bCollisionPlay);
            }
            Close();
        }
    }
}
