/*
 * Action for a view link target: holds the integer view id SLink parses from the target path and
 * reports OPENVIEW as its type.
 */
namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLinkOpenViewAction : SLinkAction
    {
        private int viewID;

        public int getViewID()
        {
            return viewID;
        }

        public SLinkOpenViewAction(int viewID)
        {
            this.viewID = viewID;
        }

        public string GetActionType()
        {
            return SLinkActionType.OPENVIEW;
        }

        public void Execute()
        {
        }
    }
}
