/*
 * Sets camera playback, exposed here as scene play. API false toggles IsCameraPlay; API true
 * applies PlayScene and sets Result. The command closes on every path, leaving Result false when
 * no view or animation manager exists.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlaySceneCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        public bool PlayScene { get; set; }
        public bool API { get; set; }
        public bool Result { get; set; }
        public SSetPlaySceneCommand()
        {
            Result = false;
            // PlayScene maps to the manager's camera-play flag; it defaults to true.
            PlayScene = true;
            API = false;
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
                    bool bCameraPlay = sviewControl.GetAnimationManager().IsCameraPlay();
                    sviewControl.GetAnimationManager().SetCameraPlay(!bCameraPlay);
                }
                else
                {
                    // A write happens only on mismatch, e.g. PlayScene false while camera play is
                    // on turns it off; equal values leave it as is.
                    if (PlayScene != sviewControl.GetAnimationManager().IsCameraPlay())
                    {
                        sviewControl.GetAnimationManager().SetCameraPlay(PlayScene);
                    }
                    Result = true;
                }
            }
            Close();
        }
    }
}
