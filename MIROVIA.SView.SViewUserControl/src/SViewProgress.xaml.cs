using System.Windows.Controls;

namespace MIROVIA.SView.SViewUserControl
{
    /// <summary>
    /// 进度提示：保存、关闭等耗时操作时放在三维视图的画布上
    /// </summary>
    public partial class SViewProgress : UserControl
    {
        public SViewProgress()
        {
            InitializeComponent();
        }
    }
}
