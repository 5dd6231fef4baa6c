/*
 * Draws a time ruler as wide as the behavior action control, with one tick per FrameWidth pixels
 * that scrolls along with its scroll viewer. Every tenth tick is labeled with a time. A click on
 * the ruler converts its x position into a tick and runs the behavior action's animations at that
 * tick.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// TimeRulerControl.xaml 的交互逻辑
    /// </summary>
    public partial class TimeRulerControl : UserControl
    {
        private BehaviorActionControl _BehaviorActionControl;
        public BehaviorActionControl BehaviorActionControl
        {
            get { return _BehaviorActionControl; }
            set { _BehaviorActionControl = value; }
        }

        public TimeRulerControl()
        {
            InitializeComponent();
            // Without a behavior action control, Draw only clears the canvas and clicks do
            // nothing.
            _BehaviorActionControl = null;
        }

        public TimeRulerControl(BehaviorActionControl behaviorActionControl)
        {
            InitializeComponent();
            _BehaviorActionControl = behaviorActionControl;
        }
        /// <summary>
        /// 从初始点开始画出间隔为8的竖线
        /// </summary>
        public void Draw()
        {
            timeRulerCanvas.Children.Clear();
            if (_BehaviorActionControl == null)
            {
                return;
            }
            // 10 ticks per second is used when no behavior action is loaded.
            int nTicksPerSecond = 10;//缺省值
            if (_BehaviorActionControl.SBehaviorAction != null)
            {
                nTicksPerSecond = _BehaviorActionControl.SBehaviorAction.GetTicksPerSecond();
            }
            int nRulerWidth = (int)_BehaviorActionControl.ActualWidth;
            timeRulerCanvas.Width = nRulerWidth;
            // Example: width 800 with FrameWidth 8 gives 101 marks, and the extra mark covers a
            // partly visible tick at the right edge.
            int nMarkCount = (nRulerWidth) / BehaviorActionControl.FrameWidth + 1;
            // Number of whole ticks scrolled past. For example, offset 100 with FrameWidth 8 gives
            // 12, so mark i represents absolute tick i + 12.
            int nOffset = (int)(_BehaviorActionControl.scrollViewer.HorizontalOffset / BehaviorActionControl.FrameWidth);
            for (int i = 0; i < nMarkCount; i++)
            {
                // Subtracting the remainder of the scroll offset makes marks slide with the
                // content. With offset 100 and FrameWidth 8 the remainder is 4, so mark 0 lands at
                // x = 0. Larger remainders push mark 0 below zero, and that mark is skipped.
                double x = i * BehaviorActionControl.FrameWidth + 4 - (int)_BehaviorActionControl.scrollViewer.HorizontalOffset % BehaviorActionControl.FrameWidth;
                if (x < 0)
                {
                    continue;
                }
                Line tmpLine = new Line();
                tmpLine.Stroke = Brushes.Black;
                tmpLine.X1 = x;
                tmpLine.X2 = x;
                
                //显示每秒的时间信息:0''
                if ((i + nOffset) % 10 == 0)
                {
                    tmpLine.Y1 = timeRulerCanvas.Height - 15;
                    string strTimeInfo = "";
                    // Example: tick 20 at 10 ticks per second with Scale 1 gives 2 seconds, shown
                    // as "2.00''".
                    double nSeconds = (i + nOffset) / (double)nTicksPerSecond/this.BehaviorActionControl.Scale;
                    double nSecond = 0;
                    int nMinute = 0;
                    int nHour = 0;
                    // Below a minute only seconds are shown, below an hour "M:SS" is used, and
                    // otherwise "H:MM:SS". For example, 75.5 seconds reads "1:15.50''".
                    if (nSeconds < 60)
                    {
                        nSecond = nSeconds;
                        strTimeInfo = nSecond.ToString("F2");
                    }
                    else if (nSeconds < 3600)
                    {
                        nSecond = nSeconds % 60;
                        nMinute = (int)nSeconds / 60;
                        string tmp = nSecond.ToString("F2");
                        strTimeInfo = nMinute.ToString() + ":" + tmp;
                    }
                    else
                    {
                        nSecond = nSeconds % 60;
                        nMinute = (int)nSeconds % 3600 / 60;
                        nHour = (int)nSeconds / 3600;
                        strTimeInfo = nHour.ToString() + ":" + nMinute.ToString("D2") + ":" + nSecond.ToString("F2");
                    }
                    strTimeInfo += "''";


                    TextBlock tmpBlock = new TextBlock();
                    tmpBlock.Text = strTimeInfo;
                    tmpBlock.FontSize = 11;
                    timeRulerCanvas.Children.Add(tmpBlock);
                    Canvas.SetLeft(tmpBlock, tmpLine.X1 + 2);
                    Canvas.SetTop(tmpBlock, 0);
                }
                else if ((i + nOffset) % 5 == 0)
                {
                    tmpLine.Y1 = timeRulerCanvas.Height - 10;
                }
                else
                {
                    tmpLine.Y1 = timeRulerCanvas.Height - 5;
                }
                tmpLine.Y2 = timeRulerCanvas.Height;
                tmpLine.HorizontalAlignment = HorizontalAlignment.Left;
                tmpLine.VerticalAlignment = VerticalAlignment.Center;
                timeRulerCanvas.Children.Add(tmpLine);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (BehaviorActionControl != null && BehaviorActionControl.SBehaviorAction != null)
            {
                // The ruler acts only if no range or animation control has already claimed this
                // press.
                if (this.BehaviorActionControl.UnderMouseControl == null)
                {
                    Point tmpPoint = e.GetPosition(this.BehaviorActionControl);
                    // Click x plus the scroll offset, divided by FrameWidth and Scale, gives the
                    // tick. For example, x 40 with offset 80, FrameWidth 8 and Scale 1 gives tick
                    // 15.
                    double x = (tmpPoint.X + this.BehaviorActionControl.scrollViewer.HorizontalOffset) / BehaviorActionControl.FrameWidth / this.BehaviorActionControl.Scale;
                    // The current tick is set first, then all animations are rescheduled and
                    // executed at that tick before the control updates its current-tick display.
                    this.BehaviorActionControl.SBehaviorAction.SetCurrentTick((float)x);
                    this.BehaviorActionControl.SBehaviorAction.ScheduleAllAnimations(true);
                    this.BehaviorActionControl.SBehaviorAction.ExecuteAnimations((float)x, 0f);
                    this.BehaviorActionControl.UpdateCurrentTick();
                }
            }
        }
    }
}
