using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// 播放时显示在视图画布底部的动画步骤描述
    /// </summary>
    public class AnimationStepDesc : UserControl
    {
        private TextBlock _descText;

        public AnimationStepDesc()
        {
            _descText = new TextBlock();
            _descText.TextWrapping = TextWrapping.Wrap;
            _descText.Foreground = Brushes.White;
            _descText.Margin = new Thickness(8, 4, 8, 4);

            Border border = new Border();
            border.Background = new SolidColorBrush(Color.FromArgb(0x99, 0, 0, 0));
            border.CornerRadius = new CornerRadius(3);
            border.Child = _descText;
            this.Content = border;
            this.IsHitTestVisible = false;
        }

        /// <summary>
        /// 设置描述，每项一行
        /// </summary>
        public void SetDescription(List<string> descList)
        {
            _descText.Text = string.Join("\n", descList);
        }
    }
}
