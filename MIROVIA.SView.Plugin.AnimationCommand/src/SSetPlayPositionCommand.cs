/*
 * Sets position playback on the animation manager. With API false it negates the current state;
 * with API true it applies PlayPosition and sets Result to true. The command always closes, and
 * Result stays false when the view or manager is missing.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayPositionCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        public bool PlayPosition { get; set; }
        public bool API { get; set; }
        public bool Result { get; set; }
        public SSetPlayPositionCommand()
        {
            // Defaults make a freshly built command toggle, and in API mode request position play
            // on unless PlayPosition is changed.
            PlayPosition = true;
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
                    bool bPositionPlay = sviewControl.GetAnimationManager().IsPositionPlay();
                    sviewControl.GetAnimationManager().SetPositionPlay(!bPositionPlay);
                }
                else
                {
                    // Comparing first skips a redundant write; the outcome is the same whether or
                    // not the state already matched.
                    if (PlayPosition != sviewControl.GetAnimationManager().IsPositionPlay())
                    {
                        sviewControl.GetAnimationManager().SetPositionPlay(PlayPosition);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
