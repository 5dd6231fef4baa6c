using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.SViewUserControl
{
    /// <summary>
    /// warning.xaml 的交互逻辑
    /// </summary>
    public partial class Warning : Window
    {
        public Warning()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK按钮，关闭该“警告”提示框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 设置该“警告”提示框显示的的警告内容
        /// </summary>
        /// <param name="strWarningContent">设置的警告内容</param>
        public void SetWarningContent(string strWarningContent)
        {
            textBoxWarningContent.Text = strWarningContent;
        }
    }
}
