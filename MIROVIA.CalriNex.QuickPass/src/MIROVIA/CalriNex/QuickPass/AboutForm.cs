/*
 * About box: the tool's name, version and what it does.
 */
using System;
using System.Windows.Forms;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 关于页面
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            this.label_version.Text = "版本 " + typeof(AboutForm).Assembly.GetName().Version;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
