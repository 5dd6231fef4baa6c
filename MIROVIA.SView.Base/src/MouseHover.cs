/*
 * Shows the name of the model under a resting mouse. SViewControl sends every button-free mouse
 * move here; when the AllowHover option is on, each position restarts a short timer and closes
 * the open tip, and when the mouse has rested for the whole interval the model picked at that
 * position (with the control's pick types) is named in a tool tip beside the cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using M3DCLI;

namespace MIROVIA.SView.Base
{
    public class MouseHover
    {
        private SViewControl _viewControl;
        private DispatcherTimer _timer;
        private ToolTip _toolTip = new ToolTip();
        private Point _position;

        public MouseHover(SViewControl viewControl)
        {
            _viewControl = viewControl;
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Normal, OnHover, viewControl.Dispatcher);
            _timer.Stop();
            _toolTip.PlacementTarget = viewControl;
            _toolTip.Placement = PlacementMode.Relative;
        }

        /// <summary>
        /// 鼠标移动位置（控件坐标）
        /// </summary>
        public void SendMousePosition(Point position)
        {
            _toolTip.IsOpen = false;
            _timer.Stop();
            if (!_viewControl.GetParameters().AllowHover)
            {
                return;
            }
            _position = position;
            _timer.Start();
        }

        private void OnHover(object sender, EventArgs e)
        {
            _timer.Stop();
            if (_viewControl.GetNViewer() == null)
            {
                return;
            }
            SModel model;
            lock (_viewControl.LockThis)
            {
                ulong shapeId = _viewControl.GetNViewer().SelectShape((float)_position.X, (float)_position.Y, _viewControl.PickShapeType, _viewControl.PickGeoType);
                model = _viewControl.NativeShapeManager.GetShape(shapeId) as SModel;
            }
            if (model != null)
            {
                _toolTip.Content = model.GetName();
                _toolTip.HorizontalOffset = _position.X + 16;
                _toolTip.VerticalOffset = _position.Y + 16;
                _toolTip.IsOpen = true;
            }
        }
    }
}
