/*
 * A dialog control that shows and edits the play range, in seconds, of the behavior action of the
 * process passed to the constructor. Construction reads the stored begin and end ticks and divides
 * them by ticks per second. OK parses both boxes, multiplies them back to ticks and reports them
 * with code 1 through resultEvent; Cancel, or a process without a behavior action, reports code 0
 * and no range.
 */
namespace MIROVIA.SView.Plugin.AnimationCommand
{
    using AnimationDesignerCLI;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PlayRange : UserControl
    {
        private CCLIProcess step;
        private CLISBehaviorAction behaviorAction;
        /// <summary>
        /// Raised with this control, a result code (1 for OK, 0 otherwise), the checkbox state, and
        /// the begin and end in ticks; both buttons raise it directly.
        /// </summary>
        public event PlayRangePassResultHandler resultEvent;

        public PlayRange(CCLIProcess step)
        {
            this.InitializeComponent();
            this.step = step;
            this.behaviorAction = step.GetBehaviorAction();
            this.InitControl();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.resultEvent(this, 0, false, 0.0f, 0.0f);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.behaviorAction == null)
            {
                this.resultEvent(this, 0, false, 0.0f, 0.0f);
                return;
            }
            // Invalid text raises no event and leaves the dialog open. With 25 ticks per second, a
            // start of "2" is reported as 50 ticks.
            if (this.IsValidFormat())
            {
                int ticksPerSecond = this.behaviorAction.GetTicksPerSecond();
                bool bSetRange = this.checkBoxAnimationPlayRange.IsChecked.Value;
                string startText = this.textAnimationStartFrame.Text;
                string endText = this.textBoxAnimationEndFrame.Text;
                this.resultEvent(this, 1, bSetRange, ((float) Convert.ToDouble(startText)) * ticksPerSecond, ((float) Convert.ToDouble(endText)) * ticksPerSecond);
            }
        }

        private bool IsValidFormat()
        {
            bool isValid = true;
            string startText = this.textAnimationStartFrame.Text;
            try
            {
                Convert.ToDouble(startText);
            }
            catch
            {
                isValid = false;
            }
            if (!isValid)
            {
                return isValid;
            }
            string endText = this.textBoxAnimationEndFrame.Text;
            try
            {
                Convert.ToDouble(endText);
            }
            catch
            {
                isValid = false;
            }
            return isValid;
        }

        private void InitControl()
        {
            if (this.behaviorAction != null)
            {
                bool bSetRange = this.behaviorAction.IsSetPlayRangeSign();
                this.checkBoxAnimationPlayRange.IsChecked = new bool?(bSetRange);
                string startText = null;
                string endText = null;
                int ticksPerSecond = this.behaviorAction.GetTicksPerSecond();
                float beginTick = this.behaviorAction.GetPlayBeginTick();
                // Any tick within 1e-6 of zero counts as unset. The first tick across all
                // animations is then shown and also written back, so opening the dialog can change
                // the stored range; a begin of 0 with a first tick of 50 at 25 ticks per second
                // shows "2".
                if ((beginTick <= -1E-06) || (beginTick >= 1E-06))
                {
                    startText = (beginTick / ticksPerSecond).ToString();
                }
                else
                {
                    float firstTick = this.behaviorAction.GetAllAniFirstTick();
                    startText = (firstTick / ticksPerSecond).ToString();
                    this.behaviorAction.SetPlayBeginTick(firstTick);
                }
                this.textAnimationStartFrame.Text = startText;
                float endTick = this.behaviorAction.GetPlayEndTick();
                if ((endTick <= -1E-06) || (endTick >= 1E-06))
                {
                    endText = (endTick / ticksPerSecond).ToString();
                }
                else
                {
                    float lastTick = this.behaviorAction.GetAllAniLastTick();
                    endText = (lastTick / ticksPerSecond).ToString();
                    this.behaviorAction.SetPlayEndTick(lastTick);
                }
                this.textBoxAnimationEndFrame.Text = endText;
            }
        }
    }
}
