/*
 * Base for commands that run an SMerge job on the viewer: it binds the merge object to the viewer
 * on execute, clears it on close, and turns the job's step counter into a progress value and a
 * title.
 */
using System.Windows;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class MergeCommand : BaseCommand
    {
        // 预合并对象
        protected SMerge sMerge;
        public SMeasure Measure { get; set; }
        public MergeCommand()
        {
            sMerge = new SMerge();
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            base.OnExecute();

            sMerge.SetView(sviewControl.GetNViewer());
        }

        public override void Close()
        {
            base.Close();
            sMerge.Clear();
        }

        public override double GetMergePercent()
        {
            if (mergeCount > 0)
            {
                currentStep = sMerge.GetMergeStep();
                // Progress runs from 0 to 98 rather than 100; for example step 3 of 6 gives 3 / 6
                // * 98 = 49.
                return (double)currentStep / mergeCount * 98.0;
            }
            return 98.0;
        }

        public override string GetTitle()
        {
            string mergingText = ControlResource.FindString("OnMerging");
            string singlePartTex = ControlResource.FindString("SinglePart");
            // currentStep is only refreshed by GetMergePercent, so the title reflects the last
            // progress poll.
            if (currentStep < mergeCount)
            {
                return string.Format("{0} {1}/{2} {3}", mergingText, currentStep, mergeCount, singlePartTex);
            }
            else
            {
                return ControlResource.FindString("DataIntegration");
            }
        }
    }
}
