/*
 * Undoes StepCount operations through the view control's undo manager in one run, refreshes the
 * view once, then closes the command.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class UndoCommand : SAsyncCommand
    {
        public int StepCount
        {
            get { return stepCount; }
            set { stepCount = value; }
        }
        /// <summary>
        /// Defaults to one; a count of zero or less runs no undo but still refreshes and closes.
        /// </summary>
        int stepCount = 1;
        SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();

            for (int i = 0; i < stepCount; i++)
            {
                sviewControl?.UnDoManager.Undo();
            }

            sviewControl.Refresh();

            this.Close();
        } 

    }
}
