/*
 * Runs an interactive unscrew edit inside one undo record. OnExecute opens the record and docks an
 * XcrewControl in the WorkshopsPage pane, and single-finger touch-downs go to that control's
 * SelectShape. When the control reports a result, ResultHander clears the pane, drops the control,
 * ends the record and closes the command, so the command stays open until then.
 */
using System;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SUnscrewCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;
        private XcrewControl _xcrewPage;

        public delegate void EditProcessHandle(string title);
        private event EditProcessHandle EditProcessDelegate;
        /// <summary>
        /// 添加消息通知处理
        /// </summary>
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment rather than +=, so only the most recently added handler receives
            // messages.
            this.EditProcessDelegate = eventHandler;
        }
        /// <summary>
        /// 生成消息通知
        /// </summary>
        public void ShowWarn(String value)
        {
            if (EditProcessDelegate != null)
            {
                this.EditProcessDelegate(value);
            }
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }
        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            InitControl();
            // Sends an empty message to the handler, if one is set, right after the page is shown.
            this.ShowWarn(String.Empty);
        }
        private void InitControl()
        {
            if (_sviewControl == null)
            {
                return;
            }

            // The undo record opened here is closed only in ResultHander, so every edit made
            // through the page lands in one undo step.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Unscrew"));
            // Reusing an existing page avoids subscribing its handlers twice; ResultHander resets
            // the field to null.
            if (_xcrewPage == null)
            {
                _xcrewPage = new XcrewControl(_sviewControl);
                _xcrewPage._resultHandler += new PassResultHandler(this.ResultHander);
                _xcrewPage._showMessageEvent += new XcrewControl.EditProcessHandle(this.ShowWarn);
            }
            AddPageToPane(_xcrewPage, "WorkshopsPage");
        }
        private void ResultHander(object sender, int result)
        {
            // Passing null removes the page from the WorkshopsPage pane.
            AddPageToPane(null, "WorkshopsPage");
            _xcrewPage = null;
            // EndRecord(true) closes the record begun in InitControl; the result value passed in
            // is not examined.
            _sviewControl.GetUnDoRecorder().EndRecord(true);
            Close();
        }
        public override void Close()
        {
            base.Close();
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // handled is never set, so this method always returns false.
            bool handled = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        // Only single-touch presses select a shape, and only while the page
                        // exists.
                        if (_xcrewPage != null) _xcrewPage.SelectShape(e);
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    break;
            }
            return handled;
        }
    }
}
