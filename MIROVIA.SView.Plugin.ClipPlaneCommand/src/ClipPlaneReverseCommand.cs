/*
 * Sets the section manager's ReverseClipPlane to clipPlaneReverseOpened, redraws and closes. Each
 * run assigns the flag rather than toggling it, so callers set the field first.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneReverseCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;

        public bool clipPlaneReverseOpened = false;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            sviewControl.SectionManager.ReverseClipPlane = clipPlaneReverseOpened;
            sviewControl.Refresh();

            this.Close();
        }
    }
}
