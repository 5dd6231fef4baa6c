/*
 * Sets color playback on the animation manager. By default it toggles the current state; with API
 * set it drives the state to PlayColor and reports through Result. The command closes itself on
 * every path.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayColorCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        public bool PlayColor { get; set; }
        /// <summary>
        /// Selects the mode: false toggles the current state, true applies PlayColor as a target
        /// value.
        /// </summary>
        public bool API { get; set; }
        /// <summary>
        /// Becomes true only in API mode when a view and animation manager exist; it stays false in
        /// toggle mode and when either is missing.
        /// </summary>
        public bool Result { get; set; }
        public SSetPlayColorCommand()
        {
            PlayColor = true;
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
                    bool bColorPlay = sviewControl.GetAnimationManager().IsColorPlay();
                    sviewControl.GetAnimationManager().SetColorPlay(!bColorPlay);
                }
                else
                {
                    // Writes only on a change, so PlayColor true against an already-on state
                    // leaves it untouched but still sets Result.
                    if (PlayColor != sviewControl.GetAnimationManager().IsColorPlay())
                    {
                        sviewControl.GetAnimationManager().SetColorPlay(PlayColor);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
