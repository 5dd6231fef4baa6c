using System.Windows.Controls.Ribbon;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 主窗口的Ribbon菜单，CenterTitle为RibbonWindow标题栏居中显示的标题
    /// </summary>
    public class MainRibbon : Ribbon
    {
        public string CenterTitle
        {
            get { return Title as string; }
            set { Title = value; }
        }
    }
}
