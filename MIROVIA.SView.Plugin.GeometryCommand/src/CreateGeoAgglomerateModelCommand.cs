/*
 * Holds option data and two commands that run whole-model operations on a worker thread.
 * LinesMergeCommand takes the top model in OnExecute and starts MergeThread at once, which counts
 * items with GetMergeCount and merges lines unless that count is zero. EnvelopeCommand binds its
 * SEnvelope to the viewer and shows an EnvelopePage. On an Ok result it copies the EnvelopeData
 * options into SEnvelope and runs Envelope on a worker thread, and a successful run deletes the
 * top model's children through the UI dispatcher.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// Options that LinesMergePage hands back with its result through ResultDelegate into
    /// PassResult.
    /// </summary>
    public class MergeData
    {
        public String Name;
        public String ModelPath;
        public bool MergeBody;
        public bool MergeFace;
        public bool MergeLine;
        public bool ExceptRefLine;
        public bool ExceptLineSet;
        public bool ExceptBorder;
        public bool MergeRefLine;
        public bool MergeLineset;
        public int Level;
    }
    /// <summary>
    /// Options read by EnvelopeCreateThread; both removal flags start true and Percent starts at 0
    /// unless the page sets them.
    /// </summary>
    public class EnvelopeData
    {
        public float Percent;
        public bool RmvLittle = true;
        public bool RmvInner = true;
    }
    public class LinesMergeCommand : MergeCommand
    {
        private SModel TopModel;
        private LinesMergePage mergePage;
        public LinesMergeCommand()
        {
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            base.OnExecute();
            // TopModel must be set before the thread starts, because MergeThread reads it on the
            // worker thread.
            TopModel = sviewControl.GetTopModel();
                       
            thread = new Thread(MergeThread);
            thread.Start();
        }
        private void InitControl()
        {
            if (mergePage == null)
                mergePage = new LinesMergePage();
            
            mergePage.ResultDelegate += new LinesMergePage.ResultHandle(PassResult);
            AddPageToPane(mergePage, "WorkshopsPage");
        }
        private void PassResult(int status, MergeData data)
        {
            switch (status)
            {
                case (int)ResultSatus.Cancel:
                    CancelCommand();
                    break;
                case (int)ResultSatus.Ok:
                    FinishCreate(data);
                    break;
                default:
                    break;
            }
        }

        private void CancelCommand()
        {
            Close();
        }

        public void FinishCreate(MergeData data)
        {
            isShow = true;
            SetPaneVisibly("WorkshopsPage", false);
            
            thread = new Thread(MergeThread);
            thread.Start();
        }
        private void MergeThread()
        {
            ArrayList topmodels = new ArrayList();
            topmodels.Add(TopModel);
            // A zero count means nothing to merge, so the command closes without calling
            // MergeLines. Close runs on both paths, so the pane is cleared either way.
            mergeCount = GetMergeCount(topmodels);
            if (mergeCount == 0)
            {
                Close();
                return;
            }

            sMerge.MergeLines(TopModel);
            Close();
        }
        public override void Close()
        {
            base.Close();
            AddPageToPane(null, "WorkshopsPage");
        }
    }
    public class EnvelopeCommand : BaseCommand
    {
        public EnvelopeCommand()
        {
            // The page and SEnvelope are built once per command and reused on each execution;
            // Close only clears sEnvelope.
            envelopePage = new EnvelopePage();
            sEnvelope = new SEnvelope();
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }
        private EnvelopePage envelopePage;
        private SEnvelope sEnvelope;
        public override void OnExecute()
        {
            base.OnExecute();
            sEnvelope.SetView(sviewControl.GetNViewer());
            InitControl();
        }
        private void InitControl()
        {
            envelopePage.ResultDelegate += new EnvelopePage.ResultHandle(PassResult);
            AddPageToPane(envelopePage, "WorkshopsPage");
        }

        public void SetShowEvent(EnvelopePage.ShowHandle function)
        {
            envelopePage.ShowDelegate += function;
        }

        private void PassResult(int status, EnvelopeData data)
        {
            switch (status)
            {
                case (int)ResultSatus.Cancel:
                    CancelCommand();
                    break;
                case (int)ResultSatus.Ok:
                    FinishCreate(data);
                    // The undo history is cleared as soon as the worker is started, not after it
                    // finishes.
                    sviewControl.UnDoManager.Clear();
                    break;
                default:
                    break;
            }
        }

        private void CancelCommand()
        {
            Close();
        }

        public void FinishCreate(EnvelopeData data)
        {
            isShow = true;
            SetPaneVisibly("WorkshopsPage", false);
            thread = new Thread(EnvelopeCreateThread);
            // The options travel as the thread argument and are cast back with as in
            // EnvelopeCreateThread.
            thread.Start(data);
        }
        private void EnvelopeCreateThread(object threadArgument)
        {
            base.SetBlock();
            EnvelopeData data = threadArgument as EnvelopeData;
            sEnvelope.SetRmvInner(data.RmvInner);
            sEnvelope.SetRmvLittle(data.RmvLittle);
            sEnvelope.SetPercent(data.Percent);
            SModel model = sviewControl.GetTopModel();
            ArrayList topmodels = new ArrayList();
            topmodels.Add(model);
            // mergeCount is set before Envelope starts, so GetMergePercent has its total while the
            // work runs.
            mergeCount = GetMergeCount(topmodels);
            bool ret = sEnvelope.Envelope(model);
            // Model changes go through the dispatcher onto the UI thread. Children are copied into
            // a List because ModelManager.Delete takes one, and nothing is deleted when Envelope
            // returned false. BeginInvoke does not wait, so Close below may run before the
            // deletion.
            sviewControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { if (ret) { List<SModel> models = new List<SModel>(); foreach (SModel child in model.GetChildren()) models.Add(child); sviewControl.ModelManager.Delete(models); } }));
            Close();
        }

        public override void Close()
        {
            base.Close();
            sEnvelope.Clear();
        }
        /// <summary>
        /// Stores the SEnvelope step in currentStep, which GetTitle reads; step 10 with mergeCount
        /// 40 gives 10 / 40 * 100 = 25. A zero count reports 100 instead of dividing by zero.
        /// </summary>
        public override double GetMergePercent()
        {
            if (mergeCount > 0)
            {
                currentStep = sEnvelope.GetStep();
                return (double)currentStep / mergeCount * 100d;
            }
            else
                return 100d;
        }
        public override string GetTitle()
        {
            // Uses currentStep as last stored by GetMergePercent, so the title switches to the
            // complete text once the step reaches mergeCount.
            if (currentStep < mergeCount)
                return ControlResource.FindString("OnEnveloping");
            else
                return ControlResource.FindString("EnvelopeComplete");
        }
    }
}
