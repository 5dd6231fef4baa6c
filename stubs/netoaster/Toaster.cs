/*
 * Stand-in for the netoaster assembly (not available as a package). GetToasterWindow builds a small
 * borderless window holding the title and message, coloured by the toast type. Once shown it
 * places itself at the chosen corner (of the screen's work area, or of the owner's window for
 * ApplicationBottomRight) at the given margin, plays the chosen animation, and closes after five
 * seconds or on a click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace netoaster
{
    public enum ToastType
    {
        Info,
        Success,
        Warning,
        Error
    }

    public enum ToasterPosition
    {
        BottomRight,
        BottomCenter,
        ApplicationBottomRight
    }

    public enum ToasterAnimation
    {
        FadeIn,
        Scale,
        SlideInFromRight
    }

    public static class Toaster
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(5);

        private static readonly Duration AnimationTime = new Duration(TimeSpan.FromMilliseconds(400));

        public static Window GetToasterWindow(FrameworkElement owner, ToastType type, string title, string message,
            ToasterPosition position = ToasterPosition.BottomRight, ToasterAnimation animation = ToasterAnimation.FadeIn, double margin = 10.0d)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            if (!string.IsNullOrEmpty(title))
            {
                panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, Foreground = Brushes.White });
            }
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White });

            Window ownerWindow = Window.GetWindow(owner);
            Window window = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxWidth = 360,
                Content = panel,
                Background = type == ToastType.Error ? Brushes.Firebrick : type == ToastType.Warning ? Brushes.DarkOrange
                    : type == ToastType.Success ? Brushes.SeaGreen : Brushes.SteelBlue
            };
            window.MouseLeftButtonUp += (s, e) => window.Close();
            window.Loaded += (s, e) =>
            {
                Rect area = SystemParameters.WorkArea;
                if (position == ToasterPosition.ApplicationBottomRight && ownerWindow != null && ownerWindow.WindowState == WindowState.Normal)
                {
                    area = new Rect(ownerWindow.Left, ownerWindow.Top, ownerWindow.ActualWidth, ownerWindow.ActualHeight);
                }
                double left = position == ToasterPosition.BottomCenter ? area.Left + (area.Width - window.ActualWidth) / 2 : area.Right - window.ActualWidth - margin;
                window.Top = area.Bottom - window.ActualHeight - margin;
                window.Left = left;
                Animate(window, panel, animation, area.Right, left);

                DispatcherTimer timer = new DispatcherTimer { Interval = ShowTime };
                timer.Tick += (ts, te) =>
                {
                    timer.Stop();
                    window.Close();
                };
                timer.Start();
            };
            return window;
        }

        private static void Animate(Window window, FrameworkElement content, ToasterAnimation animation, double outside, double left)
        {
            switch (animation)
            {
                case ToasterAnimation.Scale:
                    ScaleTransform scale = new ScaleTransform(0, 0);
                    content.RenderTransformOrigin = new Point(0.5, 0.5);
                    content.RenderTransform = scale;
                    scale.BeginAnimation(ScaleTransform.ScaleXProperty, new DoubleAnimation(0, 1, AnimationTime));
                    scale.BeginAnimation(ScaleTransform.ScaleYProperty, new DoubleAnimation(0, 1, AnimationTime));
                    break;
                case ToasterAnimation.SlideInFromRight:
                    window.BeginAnimation(Window.LeftProperty, new DoubleAnimation(outside, left, AnimationTime));
                    break;
                default:
                    window.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1, AnimationTime));
                    break;
            }
        }
    }
}
