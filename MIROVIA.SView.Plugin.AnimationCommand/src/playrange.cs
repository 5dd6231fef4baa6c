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
        public event PlayRangePassResultHandler prevent;

        public PlayRange(CCLIProcess step)
        {
            this.InitializeComponent();
            this.step = step;
            this.behaviorAction = step.GetBehaviorAction();
            this.InitControl();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.prevent(this, 0, false, 0.0f, 0.0f);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.behaviorAction == null)
            {
                this.prevent(this, 0, false, 0.0f, 0.0f);
                return;
            }
            if (this.IsValidFormat())
            {
                int num = this.behaviorAction.GetTicksPerSecond();
                bool flag = this.checkBoxAnimationPlayRange.IsChecked.Value;
                string text = this.textAnimationStartFrame.Text;
                string text2 = this.textBoxAnimationEndFrame.Text;
                this.prevent(this, 1, flag, ((float) Convert.ToDouble(text)) * num, ((float) Convert.ToDouble(text2)) * num);
            }
        }

        private bool IsValidFormat()
        {
            bool flag = true;
            string text = this.textAnimationStartFrame.Text;
            try
            {
                Convert.ToDouble(text);
            }
            catch
            {
                flag = false;
            }
            if (!flag)
            {
                return flag;
            }
            string text2 = this.textBoxAnimationEndFrame.Text;
            try
            {
                Convert.ToDouble(text2);
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        private void InitControl()
        {
            if (this.behaviorAction != null)
            {
                bool e = this.behaviorAction.IsSetPlayRangeSign();
                this.checkBoxAnimationPlayRange.IsChecked = new bool?(e);
                string str = null;
                string str2 = null;
                int num = this.behaviorAction.GetTicksPerSecond();
                float num2 = this.behaviorAction.GetPlayBeginTick();
                if ((num2 <= -1E-06) || (num2 >= 1E-06))
                {
                    str = (num2 / num).ToString();
                }
                else
                {
                    float num3 = this.behaviorAction.GetAllAniFirstTick();
                    float num4 = num3 / num;
                    str = num4.ToString();
                    this.behaviorAction.SetPlayBeginTick(num3);
                }
                this.textAnimationStartFrame.Text = str;
                float num5 = this.behaviorAction.GetPlayEndTick();
                if ((num5 <= -1E-06) || (num5 >= 1E-06))
                {
                    str2 = (num5 / num).ToString();
                }
                else
                {
                    float num6 = this.behaviorAction.GetAllAniLastTick();
                    float num7 = num6 / num;
                    str2 = num7.ToString();
                    this.behaviorAction.SetPlayEndTick(num6);
                }
                this.textBoxAnimationEndFrame.Text = str2;
            }
        }
    }
}
