/*
 * Shows a statistics string as lines of wrapped black text in the infopanel. SetStatisticsString
 * splits the string into entries, turns each "key::value" entry into "key:value" and passes the
 * list to SetPropertyInfo, which rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// StatisticsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsInfo : UserControl
    {
        public StatisticsInfo()
        {
            InitializeComponent();
        }

        public void SetStatisticsString(string value)
        {
            // Null or empty input just empties the panel.
            if (string.IsNullOrEmpty(value))
            {
                infopanel.Children.Clear();
                return;
            }

            List<string> lines = new List<string>();
            // Blank entries are dropped, so "a::1;;;;b" yields "a::1" and "b".
            string[] items = value.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in items)
            {
                if (!item.Contains("::"))
                {
                    lines.Add(item);
                    continue;
                }

                string[] partOfItem = item.Split(new string[] { "::" }, StringSplitOptions.None);
                // Only the first two parts are kept, so "a::1::2" shows as "a:1".
                string line = string.Format("{0}:{1}", partOfItem[0], partOfItem[1]);
                lines.Add(line);
            }

            SetPropertyInfo(lines);
        }

        private void SetPropertyInfo(List<string> listInfo)
        {
            // Clearing first makes each call replace the earlier lines rather than add to them.
            infopanel.Children.Clear();
            if (listInfo == null || listInfo.Count == 0)
            {
                return;
            }

            foreach (string item in listInfo)
            {
                TextBlock text = new TextBlock();
                text.Text = item;
                // The fixed width with wrapping breaks long lines instead of widening the panel.
                text.Width = 280;
                text.Margin = new Thickness(10, 10, 0, 0);
                text.Foreground = new SolidColorBrush(Colors.Black);
                text.TextWrapping = TextWrapping.Wrap;

                infopanel.Children.Add(text);
            }
        }
    }
}
