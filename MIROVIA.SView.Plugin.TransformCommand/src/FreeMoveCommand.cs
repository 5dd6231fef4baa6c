using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;
using System.ComponentModel;
using System.Windows;

namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 构件自由移动、旋转：在浮动窗口中打开FreeMoveDlg，关闭窗口或点“关闭”时结束命令
    /// </summary>
    class FreeMoveCommand : MIROVIA.SView.Base.SAsyncCommand
    {
        SViewControl m_sviewControl;
        FreeMoveDlg m_freeMoveDlg;
        Window m_window;

        protected override void OnAsyncExecute(String[] args)
        {

        }

        /// <summary>
        /// 开始执行
        /// </summary>
        public override void OnExecute()
        {
            m_sviewControl = GetManager().GetSView();
            m_freeMoveDlg = new FreeMoveDlg(m_sviewControl);
            m_freeMoveDlg.resultEvent += OnResult;
            m_freeMoveDlg.showMessageEvent += OnShowMessage;

            m_window = new Window();
            m_window.Title = ControlResource.FindString("FreeMove");
            m_window.Content = m_freeMoveDlg;
            m_window.SizeToContent = SizeToContent.WidthAndHeight;
            m_window.ResizeMode = ResizeMode.NoResize;
            m_window.ShowInTaskbar = false;
            m_window.Topmost = true;
            if (Application.Current != null && Application.Current.MainWindow != m_window)
            {
                m_window.Owner = Application.Current.MainWindow;
            }
            m_window.Closing += OnWindowClosing;
            m_window.Show();
        }

        private void OnResult(object sender, int result)
        {
            if (result == (int)ResultType.Close)
            {
                Close();
            }
        }

        private void OnShowMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                UIHelper.ShowWarning(m_sviewControl, ControlResource.FindString("Warning"), message);
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            m_window = null;
            Close();
        }

        /// <summary>
        /// 关闭命令：解绑拖拽器、恢复拾取和渲染设置，关闭窗口
        /// </summary>
        public override void Close()
        {
            if (m_freeMoveDlg != null)
            {
                m_freeMoveDlg.CloseDlg();
                m_freeMoveDlg = null;
                if (m_window != null)
                {
                    Window window = m_window;
                    m_window = null;
                    window.Closing -= OnWindowClosing;
                    window.Close();
                }
                base.Close();
            }
        }
    }
}
