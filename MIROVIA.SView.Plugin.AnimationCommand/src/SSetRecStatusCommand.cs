/*
 * Toggles the animation recording state: it reads the current record status from the view's
 * animation API, sets the opposite value, and then closes. If the view or the API is missing,
 * nothing is toggled but the command still closes.
 */
using MIROVIA.SView.Base;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetRecStatusCommand : SAsyncCommand
    {
         SViewControl sviewControl=null;

        protected override void OnAsyncExecute(string[] args)
        {
        }


        public override void OnExecute()
        {
            sviewControl =GetManager().GetSView();
            if (sviewControl != null && sviewControl.AnimationAPI != null)
            {
                bool isRecording = sviewControl.AnimationAPI.GetRecStatus();
                sviewControl.AnimationAPI.SetRecStatus( !isRecording);
            }
            Close();
        }
    }
}
