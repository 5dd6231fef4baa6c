/*
 * Collects picked 3D points: on touch-down the event's screen X and Y go through GetPickPosition,
 * and any non-null result is appended to _pointList. Move and up events are ignored, and
 * OnTouchHandle returns false on every path.
 */
using System.Collections;
using MIROVIA.SView.Base;
using SyriNex;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class CreateLineCommand: SAsyncCommand
    {
        private SViewControl _sviewControl;
        private ArrayList _pointList = new ArrayList();
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            // The viewer is fetched here; until OnExecute runs, OnTouchHandle returns at once.
            _sviewControl = GetManager().GetSView();
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;
            if (_sviewControl == null)
                return ret;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    Vector2 pickPos = new Vector2();
           
                    pickPos.m_x = e.X;
                    pickPos.m_y = e.Y;
                    Vector3 screenPos = _sviewControl.GetNViewer().GetPickPosition(pickPos, false);
                    // A null pick is skipped, so _pointList holds only resolved points.
                    if (screenPos != null)
                    {
                        _pointList.Add(screenPos);
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    break;
            }
            return ret;
        }
        void AddPoint(SMotionEvent e)
        {
            _sviewControl.Refresh();
        }
    }
}
