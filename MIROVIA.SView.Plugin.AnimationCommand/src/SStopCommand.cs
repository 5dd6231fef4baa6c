/*
 * Stops the running animation through the view's animation manager and then closes. If the view or
 * the manager is missing, it closes without stopping anything.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SStopCommand : SAsyncCommand
    {
         SViewControl sviewControl=null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl != null&&sviewControl.GetAnimationManager()!=null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
            Close();
        }
    }
}
