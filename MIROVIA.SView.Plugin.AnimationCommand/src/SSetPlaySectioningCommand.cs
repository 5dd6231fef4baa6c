/*
 * Sets clip playback, exposed here as sectioning. API false toggles IsClipPlay; API true applies
 * PlayClip and sets Result. The command closes itself on every path, and without a view or
 * animation manager Result stays false.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlaySectioningCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        public bool PlayClip { get; set; }
        public bool API { get; set; }
        public bool Result { get; set; }
        public SSetPlaySectioningCommand()
        {
            // PlayClip maps to the manager's clip-play flag and defaults to true.
            PlayClip = true;
            API = false;
            Result = false;
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {

            sviewControl = GetManager().GetSView();
            if (sviewControl != null && (sviewControl.GetAnimationManager() != null))
            {
                if (!API)
                {
                    bool bClipPlay = sviewControl.GetAnimationManager().IsClipPlay();
                    sviewControl.GetAnimationManager().SetClipPlay(!bClipPlay);
                }
                else
                {
                    // Compared before writing so an equal value costs no setter call; Result is
                    // set either way.
                    if (PlayClip != sviewControl.GetAnimationManager().IsClipPlay())
                    {
                        sviewControl.GetAnimationManager().SetClipPlay(PlayClip);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
