/*
 * Shows a transparency-settings page and, when that page has a pick pending, reads the alpha of
 * the model clicked in the view and sends it back to the page as a 0–255 value. OnExecute gets the
 * view control, then InitControl creates or reuses the page, gives it the view and this command,
 * and adds it to the "WorkshopsPage" pane. OnTouchHandle watches single-touch mouse states: a
 * release with every button up triggers the pick through OnPreSelected, and _isRotationOperation
 * decides whether a left-button drag cancels a pending pick. ShowWarn forwards a text to the
 * single handler registered through AddEditProcessHandle.
 */
using MIROVIA.SView.Base;
using System.Windows;
using System.Windows.Input;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class MaterialTransparentCommand : SAsyncCommand
    {
        /// <summary>
        /// Kept across executions, so a later run reuses the same page instead of building a new
        /// one.
        /// </summary>
        private TransparentSettingControl _transparentSettingControl;
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {

        }
        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            InitControl();
        }
        public override void Close()
        {
            base.Close();
            // Relies on OnExecute having created the page; its listeners are removed only after
            // the base command has closed.
            _transparentSettingControl.RemoveListener();
        }
        private void InitControl()
        {
            if (_transparentSettingControl == null)
            {
                _transparentSettingControl = new TransparentSettingControl();
            }
            if (_transparentSettingControl != null)
            {
                _transparentSettingControl.SetSViewControl(sviewControl);
            }
            if (_transparentSettingControl != null)
            {
                _transparentSettingControl.SetCommand(this);
            }
            // The page is added to the pane on every execution, including when it is reused.
            this.AddPageToPane(_transparentSettingControl, "WorkshopsPage");
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool bResult = false;
            if (sviewControl == null)
            {
                return bResult;
            }
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        // A new single left press clears _isRotationOperation, which arms the drag
                        // branch below.
                        if (e.TouchCount == 1 && e.MouseEvent.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                        {
                            _isRotationOperation = false;
                        }

                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        if (e.TouchCount == 1)
                        {
                            MouseEventArgs mouseEvent = e.MouseEvent;
                            // The pick runs only when the touch ends with all three buttons
                            // released, and the view is refreshed before it.
                            if (mouseEvent.LeftButton == MouseButtonState.Released && mouseEvent.MiddleButton == MouseButtonState.Released && mouseEvent.RightButton == MouseButtonState.Released)
                            {
                                sviewControl.Refresh();
                                this.OnPreSelected(sender, e);
                            }
                            // If the left button is still down when the touch ends, later drags
                            // count as rotation and leave a pending pick alone.
                            if (mouseEvent.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                            {
                                _isRotationOperation = true;
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {
                        if (e.TouchCount == 1)
                        {
                            MouseEventArgs args = e.MouseEvent;
                            // While a pick is pending and no rotation is flagged, the first
                            // left-button drag turns the pick off and marks the mouse event
                            // handled; returning true reports the move as consumed.
                            if (args.LeftButton == MouseButtonState.Pressed && _transparentSettingControl.NeedPickTransparent && _isRotationOperation == false)
                            {
                                _transparentSettingControl.NeedPickTransparent = false;
                                args.Handled = true;
                                bResult = true;
                                _isRotationOperation = false;
                            }
                        }
                    }
                    break;
            }

            return bResult;
        }
        private event EditProcessHandle EditProcessDelegate;
        /// <summary>
        /// 进度委托
        /// </summary>
        /// <param name="eventHandler"></param>
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assigns rather than adds, so only the most recently registered handler receives
            // ShowWarn texts.
            EditProcessDelegate = eventHandler;
        }
        private double _percent;
        public double Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                _percent = value;
            }
        }
        public delegate void EditProcessHandle(string title);
        public void ShowWarn(string value)
        {
            if (EditProcessDelegate != null)
            {
                EditProcessDelegate(value);
            }
        }
        /// <summary>
        /// Set on a touch-up with the left button still pressed and cleared on a new single left
        /// press; while it is true, drags do not cancel a pending pick.
        /// </summary>
        private bool _isRotationOperation = false;
        //模型拾取
        protected int OnPreSelected(object sender, SMotionEvent e)
        {
            // Returns -1 without picking when the page has no pick pending; otherwise it returns 0
            // whether or not a model was hit.
            if (!_transparentSettingControl.NeedPickTransparent)
            {
                return -1;
            }
            M3DCLI.SShape shape = null;
            ulong id = sviewControl.GetNViewer().SelectShape(e.X, e.Y, 4, 0);    //预先选择对象（把选择的对象放置在预选队列中）
            // An id of 0 is treated as no hit.
            if (id > 0)
            {
                shape = sviewControl.NativeShapeManager.GetShape(id);
            }
            if (shape != null && shape is M3DCLI.SModel)
            {
                var model = shape as M3DCLI.SModel;
                // Alpha in the 0–1 range is scaled to the page's 0–255 range and truncated, e.g.
                // 0.5 gives 127.
                _transparentSettingControl?.SetCaptureModelTransparent((int)(model.GetAlpha() * 255));
            }
            return 0;
        }
    }
}
