/*
 * Executing this command only fetches the view control from the manager and keeps it; it changes
 * nothing in the view and does not close itself.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneCutCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;

        public bool clipPlaneCutOpened = false;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
        }
    }
}
