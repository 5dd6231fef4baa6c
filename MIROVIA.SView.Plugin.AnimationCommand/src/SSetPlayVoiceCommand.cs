/*
 * Toggles sound playback on the animation manager and, each time it toggles, shows a fixed notice
 * in a modal message box.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayVoiceCommand : SAsyncCommand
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
                bool bSoundPlay = sviewControl.GetAnimationManager().IsSoundPlay();
                sviewControl.GetAnimationManager().SetSoundPlay(!bSoundPlay);
                // MessageBox.Show blocks until dismissed, so Close runs only after the user closes
                // the box.
                MessageBox.Show("声音播放采用老版设计器方式实现， 效果不好");
            }
            Close();
        }
    }
}
