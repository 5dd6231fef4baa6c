/*
 * Sets the designer parameter IsShowCutLine to the value of the field named
 * clipPlaneReverseOpened, redraws and closes. Each run assigns rather than toggles, so callers set
 * the field first.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneSectionLineCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;

        public bool clipPlaneReverseOpened = false;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            sviewControl.GetDesignerParameters().IsShowCutLine = clipPlaneReverseOpened;
            sviewControl.Refresh();

            this.Close();
        }
    }
}
