/*
 * Gives WPF code two ways to keep the UI responding during long work on the UI thread, plus toast
 * notifications. DoEvents runs a nested dispatcher loop until everything queued above background
 * priority has been handled, and DelayUI repeats it until a time span has passed. The Show methods
 * post to the owner's dispatcher, where netoaster builds a toast window of the chosen type that is
 * shown, activated and kept on top. Each message kind has one overload for a Window owner and one
 * for any FrameworkElement, and the two differ only in the owner type.
 */
using netoaster;
using System;
using System.Windows;
using System.Windows.Threading;

namespace MIROVIA.SView.Base.Utils
{
    public class UIHelper
    {
        public static void DoEvents()
        {
            // The frame keeps the nested loop in PushFrame running until its Continue flag is
            // cleared.
            DispatcherFrame frame = new DispatcherFrame();
            // The callback runs at Background priority, below input and rendering, so all pending
            // work of higher priority is processed before it ends the frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
            new DispatcherOperationCallback(delegate(object f)
            {
                ((DispatcherFrame)f).Continue = false;

                return null;
            }), frame);
            // Blocks here, pumping messages, until the callback above runs. CurrentDispatcher
            // belongs to the calling thread, so this pumps only that thread's queue.
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// UI暂停操作
        /// </summary>
        /// <param name="millisecond">毫秒</param>
        public static void DelayUI(long millisecond)
        {
            // TickCount is an int that wraps. In the default unchecked context the subtraction
            // still gives the right elapsed time across a wrap; for example, going from
            // int.MaxValue - 5 to int.MinValue + 4 gives 10 ms.
            int startTick = Environment.TickCount;
            // The loop spins and pumps messages on every pass, so the thread stays busy for the
            // whole delay, and re-entrant handlers such as button clicks can run inside it.
            while (Environment.TickCount - startTick < millisecond)
            {
                DoEvents();
            }
        }

        public static void ShowInfo(System.Windows.Window owner, string title = "Info", string message = "Something you may notice.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            // BeginInvoke queues the work on the owner's thread and returns at once, so these
            // methods can be called from any thread, and the toast appears only after the caller
            // has moved on.
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                // netoaster builds a separate window for the toast, and position, animation and
                // margin are passed through unchanged.
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Info, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                // Topmost is set after Activate, so the toast stays above other windows once it is
                // shown.
                whToastContainer.Topmost = true;
            }));
        }
        public static void ShowSuccess(System.Windows.Window owner, string title = "Success", string message = "All good.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Success, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }

        public static void ShowWarning(System.Windows.Window owner, string title = "Warning", string message = "Something terrible may have just happened and you are being notified of it.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Warning, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }


        public static void ShowError(System.Windows.Window owner, string title = "Error", string message = "Something terrible may have just happened and you are being notified of it.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Error, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }

        /// <summary>
        /// The FrameworkElement overloads behave like the Window ones, except that the element is
        /// handed to netoaster as the owner.
        /// </summary>
        public static void ShowInfo(System.Windows.FrameworkElement owner, string title = "Info", string message = "Something you may notice.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Info, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }
        public static void ShowSuccess(System.Windows.FrameworkElement owner, string title = "Success", string message = "All good.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Success, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }

        public static void ShowWarning(System.Windows.FrameworkElement owner, string title = "Warning", string message = "Something terrible may have just happened and you are being notified of it.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Warning, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }


        public static void ShowError(System.Windows.FrameworkElement owner, string title = "Error", string message = "Something terrible may have just happened and you are being notified of it.", ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Window whToastContainer = netoaster.Toaster.GetToasterWindow(owner, ToastType.Error, title, message, position, animation, margin);
                whToastContainer.Show();
                whToastContainer.Activate();
                whToastContainer.Topmost = true;
            }));
        }
    }
}
