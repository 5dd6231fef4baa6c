/*
 * Base for plugin progress bars. Show() starts a 200 ms UI-thread timer that repeatedly pulls
 * progress through the overridable GetNeedData and announces it. Hide() stops that timer, and
 * Show(string) only announces a new description. Every announcement goes through the static
 * ProcessChanged event, so a subscriber receives updates from every PluginProcessBar instance. UI
 * work is queued to the application dispatcher when one exists, otherwise it runs inline.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 插件进度栏基类：插件程序集中的MIROVIA.SView.Plugin.ProcessBar继承它。Show()后定时调用GetNeedData
    /// 从命令取进度，直到Hide()；每次变化通过ProcessChanged通知主框架的状态栏显示Description和ProcessValue
    /// </summary>
    public class PluginProcessBar
    {
        /// <summary>
        /// 进度或状态说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 进度值
        /// </summary>
        public double ProcessValue { get; set; }

        /// <summary>
        /// 是否显示进度条
        /// </summary>
        public bool IsShowing { get; set; }

        /// <summary>
        /// 进度栏状态改变，由主框架订阅以更新状态栏
        /// </summary>
        public static event Action<PluginProcessBar> ProcessChanged;

        /// <summary>
        /// Created lazily on the first Show and then reused; Hide stops it without discarding it.
        /// </summary>
        private DispatcherTimer _timer;

        public virtual void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
        }

        /// <summary>
        /// 从当前命令取进度数据（IsShowing、ProcessValue、Description）
        /// </summary>
        public virtual void GetNeedData()
        {
        }

        /// <summary>
        /// 开始显示进度，定时刷新直到Hide
        /// </summary>
        public void Show()
        {
            // Set on the calling thread before the queued work runs, so handlers already see true.
            IsShowing = true;
            InvokeOnUI(() =>
            {
                if (_timer == null)
                {
                    _timer = new DispatcherTimer();
                    _timer.Interval = TimeSpan.FromMilliseconds(200);
                    // At 200 ms, each tick pulls fresh data and then notifies, about five updates
                    // per second until Hide.
                    _timer.Tick += (sender, e) =>
                    {
                        GetNeedData();
                        RaiseProcessChanged();
                    };
                }
                _timer.Start();
                RaiseProcessChanged();
            });
        }

        /// <summary>
        /// 显示一条说明
        /// </summary>
        public void Show(string description)
        {
            // Only the text changes; IsShowing and the timer keep their current state.
            Description = description;
            InvokeOnUI(RaiseProcessChanged);
        }

        /// <summary>
        /// 结束进度显示
        /// </summary>
        public void Hide()
        {
            IsShowing = false;
            InvokeOnUI(() =>
            {
                if (_timer != null)
                    _timer.Stop();
                RaiseProcessChanged();
            });
        }

        private void RaiseProcessChanged()
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null to invoke.
            Action<PluginProcessBar> handler = ProcessChanged;
            if (handler != null)
                handler(this);
        }

        private static void InvokeOnUI(Action action)
        {
            // BeginInvoke queues the action and returns immediately; without an Application the
            // action runs synchronously on the caller's thread.
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(action);
            else
                action();
        }
    }
}
