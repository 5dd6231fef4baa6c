/*
 * Writes a play range onto an animation step's behavior action. LayoutManager and AnimationStep
 * must be set before execution, or nothing happens. OnExecute caches the step's behavior action
 * and docks a PlayRange page. The page's result callback stores the flag and begin and end ticks
 * on status 1 and applies them, undocks the page on statuses 0 and 1, and closes the command on
 * any status.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using AnimationDesignerCLI;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    internal class SSetPlayRangeCommand : SAsyncCommand
    {
        private PlayRange g_playRangeDlg;
        private CLISBehaviorAction behaviorAction;
        private bool bSetRange;
        private float fBeginTick;
        private float fEndTick;
        private LayoutManager _layoutManager;
        private CCLIProcess _step;

        public LayoutManager LayoutManager
        {
            get { return _layoutManager; }
            set { _layoutManager = value; }
        }
        public CCLIProcess AnimationStep
        {
            get { return _step; }
            set { _step = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            if (LayoutManager == null || AnimationStep == null)
            {
                return;
            }

            // Cached here so SetPlayRange can apply the values later without going back to the
            // step.
            behaviorAction = AnimationStep.GetBehaviorAction();
            LoadRangeControl();
        }

        void LoadRangeControl()
        {
            g_playRangeDlg = new PlayRange(AnimationStep);
            g_playRangeDlg.resultEvent += new PlayRangePassResultHandler(PassResult);
            AddPageToPane(g_playRangeDlg, "WorkshopsPage");
        }

        /// <summary>
        /// The parameters shadow the fields of the same name, hence the this-qualified copies
        /// below.
        /// </summary>
        void PassResult(object sender, int status, bool bSetRange, float fBeginTick, float fEndTick)
        {
            switch (status)
            {
                case 0: // close
                    AddPageToPane(null, "WorkshopsPage");
                    break;
                case 1: // ok
                    this.bSetRange = bSetRange;
                    this.fBeginTick = fBeginTick;
                    this.fEndTick = fEndTick;

                    AddPageToPane(null, "WorkshopsPage");
                    // The page is undocked before the values are written.
                    SetPlayRange();
                    break;
            }
            // Any status ends the command, including values other than 0 and 1, which do not
            // undock the page.
            this.Close();
        }

        void SetPlayRange()
        {
            if (behaviorAction == null)
            {
                return;
            }
            // The sign and both ticks are written together, so an Ok always overwrites any earlier
            // range.
            behaviorAction.SetPlayRangeSign(bSetRange);

            behaviorAction.SetPlayBeginTick(fBeginTick);

            behaviorAction.SetPlayEndTick(fEndTick);
        }
    }
}
