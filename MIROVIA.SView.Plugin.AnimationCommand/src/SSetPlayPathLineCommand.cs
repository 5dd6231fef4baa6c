/*
 * Toggles whether the view's SAManager shows the trochoid path, then closes the command.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SSetPlayPathLineCommand : SAsyncCommand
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
                // The animation manager is only checked as a precondition; the change itself goes
                // through SAManager, and a second run restores the earlier display.
                sviewControl.SAManager.SetShowTrochoid(!sviewControl.SAManager.IsShowTrochoid());
            }
            Close();
        }
    }
}
