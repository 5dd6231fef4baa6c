/*
 * Collects envelope options and reports them through ResultDelegate. Toggling the
 * remove-small-parts box enables or disables the percentage input. OK first validates that
 * percentage with CheckPercent; on failure the message goes out through ShowDelegate and no result
 * is sent, otherwise the reused EnvelopeData is filled and sent with status Ok. Both events are
 * invoked without a null check, so they must be subscribed before any button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// EnvelopePage.xaml 的交互逻辑
    /// </summary>
    public partial class EnvelopePage : UserControl
    {
        public delegate void ResultHandle(int status, EnvelopeData data);
        public event ResultHandle ResultDelegate;
        public delegate void ShowHandle(string text);
        public event ShowHandle ShowDelegate;
        private EnvelopeData envelopeData = new EnvelopeData();
        /// <summary>
        /// Holds the last value parsed by CheckPercent; when removal is unchecked nothing is
        /// parsed, so Percent keeps the previous value, which starts at 0.
        /// </summary>
        private float percent;
        /// <summary>
        /// Message set by CheckPercent for OK_Click to pass to ShowDelegate.
        /// </summary>
        private string error = "";

        public EnvelopePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Anything other than true, including an indeterminate null, disables the two labels and
        /// the percentage box.
        /// </summary>
        private void RmvLittle_Click(object sender, RoutedEventArgs e)
        {
            //设置输入框状态
            if (RmvLittle.IsChecked == true)
            {
                label1.IsEnabled = true;
                label2.IsEnabled = true;
                rmvPercent.IsEnabled = true;
            }
            else
            {
                label1.IsEnabled = false;
                label2.IsEnabled = false;
                rmvPercent.IsEnabled = false;
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // When validation fails the data object is left untouched.
            if (!CheckPercent())
            {
                ShowDelegate(error);
                return;
            }
               
            envelopeData.Percent = percent;
            envelopeData.RmvLittle=RmvLittle.IsChecked.Value;
            envelopeData.RmvInner=RmvInModel.IsChecked.Value ;
            ResultDelegate((int)ResultSatus.Ok, envelopeData);
        }

        /// <summary>
        /// 检查要移除的尺寸大小
        /// </summary>
        /// <returns></returns>
        private bool CheckPercent()
        {
            //用户未选择移除小零件
            if (RmvLittle.IsChecked == false)
                return true;
            // Convert.ToSingle parses with the current culture; text that is not a number throws,
            // which is reported as the "enter a number" error.
            try
            {
                percent = Convert.ToSingle(rmvPercent.Text);
            }
            catch
            {
                percent = 0;
                error = "移除小零件选项请输入数字";
                return false;
            }
            // Only the upper limit is checked: 10 passes and 10.5 fails.
            if (percent > 10)
            {
                error = "为保证模型完成，移除小零件选项请不要大于10%";
                return false;
            }
            return true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ResultDelegate((int)ResultSatus.Cancel, null);
        }
    }
}
