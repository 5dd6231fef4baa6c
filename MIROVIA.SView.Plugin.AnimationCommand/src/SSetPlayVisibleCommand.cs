/*
 * Sets visible playback on the animation manager, toggling it when API is false and applying
 * PlayVisible when API is true, which also sets Result. The command closes on every path.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayVisibleCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        /// <summary>
        /// There is no constructor, so this defaults to false, unlike the other play commands; API
        /// mode without setting it turns visible play off.
        /// </summary>
        public bool PlayVisible { get; set; }
        public bool API { get; set; }
        public bool Result { get; set; }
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
                    bool bVisiblePlay = sviewControl.GetAnimationManager().IsVisiblePlay();
                    sviewControl.GetAnimationManager().SetVisiblePlay(!bVisiblePlay);
                }
                else
                {
                    // Writes only when the requested value differs from the current one.
                    if (PlayVisible != sviewControl.GetAnimationManager().IsVisiblePlay())
                    {
                        sviewControl.GetAnimationManager().SetVisiblePlay(PlayVisible);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
