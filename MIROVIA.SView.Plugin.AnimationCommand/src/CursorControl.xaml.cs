/*
 * Draws a down-pointing marker over a red vertical line for the timeline in its
 * BehaviorActionControl, and places itself horizontally at that action's current tick. Draw
 * rebuilds the shapes and then calls UpdateCurrentTick, which can also be called alone to move the
 * marker. Every entry point returns early until BehaviorActionControl and its SBehaviorAction are
 * set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Interaction logic for CursorControl.xaml
    /// </summary>
    public partial class CursorControl : UserControl
    {
        BehaviorActionControl _BehaviorActionControl = null;
        public BehaviorActionControl BehaviorActionControl
        {
            get { return _BehaviorActionControl; }
            set { _BehaviorActionControl = value; }
        }

        public CursorControl()
        {
            InitializeComponent();
        }

        public void Draw()
        {
            // Clearing first lets Draw run repeatedly without stacking shapes, and leaves the
            // canvas empty when there is no action.
            this.cursorControlCanvas.Children.Clear();

            if (this.BehaviorActionControl == null
                || this.BehaviorActionControl.SBehaviorAction == null)
            {
                return;
            }

            double x = 0;
            double y = 8;


            // Arrow outline: a stem from x 2 to 6 and y 8 to 13, then a head spanning x 0 to 8
            // with its tip at (4, 17). The last point repeats the first to close the shape.
            Polyline triangle = new Polyline();
            PointCollection points = new PointCollection();
            points.Add(new Point(x + 2, y));
            points.Add(new Point(x + 6, y));
            points.Add(new Point(x + 6, y + 5));
            points.Add(new Point(x + 8, y + 5));
            points.Add(new Point(x + 4, y + 9));
            points.Add(new Point(0, y + 5));
            points.Add(new Point(x + 2, y + 5));
            points.Add(new Point(x + 2, y));
            triangle.Points = points;

            triangle.Stroke = Brushes.Black;
            SolidColorBrush brush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            triangle.Fill = brush;
            triangle.StrokeThickness = 1;



            Line cursorLine = new Line();
            cursorLine.Stroke = Brushes.Red;

            // The line starts at the arrow tip (4, 17) and runs straight down to 17 units above
            // the parent's actual height.
            cursorLine.X1 = x + 4;
            cursorLine.X2 = cursorLine.X1;

            cursorLine.Y1 = y + 9;
            cursorLine.Y2 = this._BehaviorActionControl.ActualHeight - 17;

            this.cursorControlCanvas.Children.Add(triangle);
            this.cursorControlCanvas.Children.Add(cursorLine);

            this.UpdateCurrentTick();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.BehaviorActionControl == null
                || this.BehaviorActionControl.SBehaviorAction == null)
            {
                return;
            }

            // Hands this cursor to the parent as its UnderMouseControl.
            this.BehaviorActionControl.UnderMouseControl = this;
        }

        public void UpdateCurrentTick()
        {
            if (this.BehaviorActionControl == null
                || this.BehaviorActionControl.SBehaviorAction == null)
            {
                return;
            }


            // Converts ticks to pixels in the scrolled view. For example, tick 10, FrameWidth 5,
            // Scale 2 and offset 30 give 10*5*2-30 = 70.
            double x = (this.BehaviorActionControl.SBehaviorAction.GetCurrentTick() * BehaviorActionControl.FrameWidth * this.BehaviorActionControl.Scale) - this.BehaviorActionControl.scrollViewer.HorizontalOffset;

            Canvas.SetLeft(this, x);

            // A position scrolled past the left edge hides the marker. An x of exactly 0 still
            // shows it.
            if (x < 0)
            {
                this.Visibility = Visibility.Hidden;
            }
            else
            {
                this.Visibility = Visibility.Visible;
            }
        }
    }
}
