/*
 * Toggles playback: starts the whole animation when it is stopped and pauses it when it is
 * playing. With no view or animation manager it does nothing.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SReversePlayCommand : SAsyncCommand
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
                if (!sviewControl.GetAnimationManager().IsPlaying())
                {
                    sviewControl.GetAnimationManager().PlayAnimation(AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_ALL, true, true);
                }
                else
                {
                    sviewControl.GetAnimationManager().PauseAnimation();
                }
            }
            // Close runs on every path, so the command ends even when no view is loaded.
            Close();
        }
    }
}
