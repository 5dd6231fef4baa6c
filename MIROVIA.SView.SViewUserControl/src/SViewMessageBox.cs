using System.Windows.Forms;

namespace MIROVIA.SView.SViewUserControl
{
    /// <summary>
    /// 提示框：topMost为true时提示框显示在所有窗口之上
    /// </summary>
    public static class SViewMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, bool topMost)
        {
            return Show(text, caption, buttons, MessageBoxIcon.None, topMost);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            if (!topMost)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            using (Form owner = new Form())
            {
                owner.TopMost = true;
                return MessageBox.Show(owner, text, caption, buttons, icon);
            }
        }
    }
}
