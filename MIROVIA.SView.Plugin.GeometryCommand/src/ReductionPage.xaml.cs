/*
 * Dialog page that reads a reduction percentage and validates it. A valid value goes to
 * ResultDelegate with the Ok status. An invalid value sends an error text to ShowDelegate and
 * produces no result.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// ReductionPage.xaml 的交互逻辑
    /// </summary>
    public partial class ReductionPage : UserControl
    {
        /// <summary>
        /// Holds the message from the most recent failed CheckPercent call.
        /// </summary>
        private string error = "";
        private float percent;

        public ReductionPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Accepts values greater than 0 and up to 100. For example, "50" passes, while "0", "150"
        /// and non-numeric text fail, and each failure sets its own error text.
        /// </summary>
        private bool CheckPercent()
        {
            try
            {
                percent = Convert.ToSingle(reductPercent.Text);
            }
            catch
            {
                percent = 0;
                error = "移除小零件选项请输入数字";
                return false;
            }
            if (percent > 100.0 || percent <= 0)
            {
                error = "请填写正确的简化比例";
                return false;
            }
            return true;
        }

       //收集界面数据。
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // On invalid input the page stays open and only the message is raised.
            if (!CheckPercent())
            {
                if (ShowDelegate != null)
                    ShowDelegate(error);   
                return;
            }
            ResultDelegate((int)ResultSatus.Ok, percent);
            
        }
        
        public delegate void ResultHandle(int status, float data);
        public event ResultHandle ResultDelegate;
        public delegate void ShowHandle(string text);
        public event ShowHandle ShowDelegate;

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports 0 as the data, which lies outside the accepted range.
            ResultDelegate((int)ResultSatus.Cancel, 0);
        }
    }
}
