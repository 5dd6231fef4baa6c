using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MIROVIA.SView.SViewUserControl
{
    /// <summary>
    /// 信息提示框：放在视图画布上，显示标题（如热点名称）和若干行说明（如热点描述）
    /// </summary>
    public partial class PropertyInfo : UserControl
    {
        public PropertyInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        public void SetPropertyTitle(string title)
        {
            textBoxTitle.Text = title;
        }

        /// <summary>
        /// 设置说明，每项一行
        /// </summary>
        public void SetPropertyInfo(List<string> listInfo)
        {
            infopanel.Children.Clear();
            if (listInfo == null || listInfo.Count == 0)
            {
                return;
            }

            foreach (string item in listInfo)
            {
                TextBlock text = new TextBlock();
                text.Text = item;
                text.Width = 280;
                text.Margin = new Thickness(10, 10, 0, 0);
                text.Foreground = new SolidColorBrush(Colors.Black);
                text.TextWrapping = TextWrapping.Wrap;

                infopanel.Children.Add(text);
            }
        }
    }
}
