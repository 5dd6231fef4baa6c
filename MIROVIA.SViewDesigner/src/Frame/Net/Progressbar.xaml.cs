/*
 * A WPF progress overlay with a title and a percentage bar that attaches itself, centred, to the
 * layout panel of a given SViewDesignerFrame and detaches on request. Show adds it to that panel
 * only when it is not already a child, and Hide removes it only when it is. Without a frame, both
 * do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SViewDesigner.Frame.Net
{
    /// <summary>
    /// Interaction logic for Progressbar.xaml
    /// </summary>
    public partial class Progressbar : UserControl
    {
        #region field

        /// <summary>
        /// Host frame whose SViewLayout receives this control; it stays null with the parameterless
        /// constructor.
        /// </summary>
        protected SViewDesignerFrame m_sviewDesignerFrame = null;

        #endregion

        #region function

        public Progressbar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sViewFrame">SView编辑器面板类</param>
        public Progressbar(SViewDesignerFrame sViewFrame)
        {
            m_sviewDesignerFrame = sViewFrame;
            InitializeComponent();
        }

        /// <summary>
        /// 设置进度条标题
        /// </summary>
        /// <param name="title">进度条标题</param>
        public void SetTitle(string title)
        {
            Title.Content = title;
        }

        /// <summary>
        /// 设置进度百分比
        /// </summary>
        /// <param name="percent">进度百分比节</param>
        public void SetProgress(float percent)
        {
            // The float widens to double, and WPF coerces Value into the bar's Minimum to Maximum
            // range.
            progressBarPercent.Value = percent;
        }

        /// <summary>
        /// 显示进度条
        /// </summary>
        public virtual void Show()
        {
            if (m_sviewDesignerFrame != null)
            {
                // The Contains check makes repeated Show calls harmless, since adding an element
                // that already has a parent throws.
                if (!m_sviewDesignerFrame.SViewLayout.Children.Contains(this))
                {
                    // Centring makes the control sit in the middle of the layout instead of
                    // stretching across it.
                    this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    this.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                    m_sviewDesignerFrame.SViewLayout.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        public virtual void Hide()
        {
            if (m_sviewDesignerFrame != null)
            {
                // Hide is likewise harmless when the control is not shown.
                if (m_sviewDesignerFrame.SViewLayout.Children.Contains(this))
                {
                    m_sviewDesignerFrame.SViewLayout.Children.Remove(this);
                }
            }
        }

        #endregion
    }
}
