/*
 * Action for an animation link target: SLink builds it from a "process|step" target path, keeping
 * the process id and the step id (empty when the path had no '|'), and it reports PLAYANIMATION as
 * its type.
 */
namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLinkOpenAniAction : SLinkAction
    {
        private string playMode;
        private string processID;
        private string stepID;


        public string GetStepID()
        {
            return stepID;
        }

        public string GetProcessID()
        {
            return processID;
        }

        public SLinkOpenAniAction(string processID, string stepID)
        {
            this.processID = processID;
            this.stepID = stepID;
        }

        public string GetActionType()
        {
            return SLinkActionType.PLAYANIMATION;
        }

        public void Execute()
        {
        }


    }
}
