/*
 * Sets capping-plane visibility on the section manager from ShowCappingPlane, which defaults to
 * true, then redraws and closes. Each run assigns the value rather than toggling it.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ShowCappingPlaneCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;

        public bool ShowCappingPlane = true;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            sviewControl.SectionManager.SetShowCappingPlane(ShowCappingPlane);
            sviewControl.Refresh();

            this.Close();
        }
    }
}
