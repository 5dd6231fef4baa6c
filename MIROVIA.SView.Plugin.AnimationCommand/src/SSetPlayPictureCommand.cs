/*
 * Controls image playback on the animation manager in two modes: toggling when API is false, or
 * applying PlayImage when API is true, which also sets Result. The command closes afterward, and
 * with no view or manager Result stays false.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayPictureCommand : SAsyncCommand
    {
        public bool PlayImage { get; set; }
        public bool API { get; set; }
        public bool Result { get; set; }

        public SSetPlayPictureCommand()
        {
            PlayImage = true;
            API = false;
            Result = false;
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            // The view is fetched into a local on each run rather than kept in a field.
            var sviewControl = GetManager().GetSView();
            if (sviewControl != null && (sviewControl.GetAnimationManager() != null))
            {
                if (!API)
                {
                    bool bPlayImage = sviewControl.GetAnimationManager().IsPlayImage();
                    sviewControl.GetAnimationManager().SetPlayImage(!bPlayImage);
                }
                else
                {
                    // Only a differing value is written; e.g. PlayImage true while image play is
                    // already on skips the setter yet Result still becomes true.
                    if (PlayImage != sviewControl.GetAnimationManager().IsPlayImage())
                    {
                        sviewControl.GetAnimationManager().SetPlayImage(PlayImage);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
