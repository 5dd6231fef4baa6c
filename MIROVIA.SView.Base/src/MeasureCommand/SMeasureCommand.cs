/*
 * Base for measurement commands. It holds the control, the current SMeasure and the step counter
 * that subclasses advance, plus helpers for picking points, toggling selection and saving.
 * ProcessEditAndDrag is called first on each touch event. It tracks a measure grabbed on press,
 * forwards button-less moves to the virtual OnPreSelected hover hook, and uses IsSingleClick to
 * turn a press and release into a click that selects an existing measure or clears the selection.
 * ExecuteNew asks MeasureCommandManager to start the same command again once a measure is saved.
 */
using MIROVIA.SView.Base.Interaction;
using M3DCLI;
using System;
using System.Windows.Input;

namespace MIROVIA.SView.Base.MeasureCommand
{
    //测量命令基类
    public class SMeasureCommand : SAsyncCommand
    {
        protected SViewControl sviewControl = null;
        private int _measureType;
        public int MeasureType
        {
            get { return _measureType; }
            set { _measureType = value; }
        }
        protected MeasureCommandType measureCommandType;//指令的ID;对应的就是选择的菜单项
        /// <summary>
        ///先前坐标
        /// </summary>
        private float _previousX;
        /// <summary>
        /// _previousX and _previousY hold the press position that IsSingleClick measures movement
        /// against.
        /// </summary>
        private float _previousY;
        private bool _clickflag; ///判断是单击还是移动
        /// <summary>
        /// Press position, or the latest drag position; ProcessEditAndDrag hit-tests with it on
        /// press and updates it on each drag move.
        /// </summary>
        private float _priDragX;
        private float _priDragY;
        /// <summary>
        /// Current step of a multi-click measurement, 0 at the start; subclasses advance and reset
        /// it.
        /// </summary>
        protected int measureStep;

        public SMeasureCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            SetCommandType(MeasureCommandType.MEASURE_NONE);
        }

        /// <summary>
        /// Turns off preselect on the control and sets the viewer select type before the base
        /// close; subclass Close methods call this first.
        /// </summary>
        public override void Close()
        {
            sviewControl.IsPreSelect = false;
            sviewControl.GetNViewer().SetSelectType(4);
            base.Close();
        }

        private bool _useFeaturePnt = false;
        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            _useFeaturePnt = useFeaturePnt;
        }
        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }
        public MeasureCommandManager MeasureCommandManager
        {
            get; set;
        }
        public SMeasure Measure
        {
            get; set;
        }
        /// <summary>
        /// Hands the finished measure to the control's measure manager.
        /// </summary>
        public void SaveMeasure(SMeasure measure)
        {
            sviewControl.GetMeasureManager().Add(measure);
        }
        /// <summary>
        /// Restarts the command with the same command type and measure type. MeasureCommandManager
        /// and Measure must both be set, or the call throws a NullReferenceException.
        /// </summary>
        public void ExecuteNew()
        {
            if (sviewControl != null)
            {
                this.MeasureCommandManager.ExcuateCmmand(this.GetCommandType(), this.Measure.GetMeasureType());
            }
        }
        /// <summary>
        /// Preselect is switched off when the command starts; the guard covers a null sviewControl.
        /// </summary>
        public override void OnExecute()
        {
            if (sviewControl != null)
            {
                sviewControl.IsPreSelect = false;
            }
            base.OnExecute();
        }
        public void SetCommandType(MeasureCommandType measureCommandType)
        {
            this.measureCommandType = measureCommandType;
        }
        /// <summary>
        /// 获取子命令的类型(测量类型)
        /// </summary>
        /// <returns>返回测量命令的ID</returns>
        public MeasureCommandType GetCommandType()
        {
            return this.measureCommandType;
        }

        protected override void OnAsyncExecute(string[] args)
        {
            return;
        }
        /// <summary>
        /// Feature points are tried first only when isFerture is set; if that finds nothing (id 0),
        /// designer points are tried. For example, with isFerture false only the designer-point
        /// pick runs. Returns 0 when neither pick hits.
        /// </summary>
        public uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint nativeShapeId = 0;
            if (isFerture)
            {
                nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_FEATURE,
                    (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            if (nativeShapeId <= 0)
            {
                nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT,
                    (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            return nativeShapeId;
        }
        /// <summary>
        /// Any hover preselection is dropped first, then the viewer highlight and the selector list
        /// are set to match selected.
        /// </summary>
        public void SetShapeSelected(uint nativeId, bool selected)
        {
            sviewControl.Selector.RemovePreSelect();

            sviewControl.GetNViewer().PreSelect(nativeId, selected);
            if (selected)
            {
                sviewControl.Selector.AddShape(nativeId);
            }
            else
            {
                sviewControl.Selector.RemoveShape(nativeId);
            }
        }
        /// <summary>
        /// Tracks press, move and release across calls to recognise a click. A press with one touch
        /// arms the flag and records the position; a move of at least the limit distance on either
        /// axis disarms it; the release returns whether it was still armed, then disarms it. With a
        /// limit of 5, a press at (100,100) then a move to (103,104) stays a click, while a move to
        /// (105,100) cancels it.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {

            var clickflag = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    // A press with several touches leaves the flag as it was.
                    if (e.TouchCount == 1)
                    {
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    var limitDistance = SParameters.GetLimitDistance();
                    if (Math.Abs(e.X - _previousX) < limitDistance && Math.Abs(e.Y - _previousY) < limitDistance)
                    {
                        /// 继续保持单击的状态
                    }
                    else
                    {
                        /// 取消单击
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (_clickflag)
                    {
                        clickflag = true;
                    }
                    _clickflag = false;
                    break;
            }
            return clickflag;
        }
        /// <summary>
        /// Hover hook called by ProcessEditAndDrag; its return value becomes that method's result.
        /// The default does nothing and returns 1.
        /// </summary>
        protected virtual int OnPreSelected(Object sender, SMotionEvent e)//预选中
        {
            return 1;
        }
        /// <summary>
        /// _onDrag marks that the last move dragged a grabbed measure; _touchDownSelectedShape is
        /// the measure under the pointer at press time.
        /// </summary>
        private bool _onDrag = false;
        private SMeasure _touchDownSelectedShape = null;
        /// <summary>
        /// Runs before a command's own step handling. Returns 1 while a grabbed measure is dragged
        /// and for the event after a drag. A button-less move returns the OnPreSelected result, and
        /// any event that is not a completed click returns 2. A click returns 1 when it hits a
        /// shape and 0 when it hits nothing.
        /// </summary>
        public int ProcessEditAndDrag(Object sender, SMotionEvent e)
        {
            var result = 0;

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        // Hit test at press time with a fixed select type and preselect type 0. A
                        // hit on a shape that is not an SMeasure leaves the previously grabbed
                        // value unchanged.
                        uint tempShapeId = sviewControl.GetNViewer().SelectTempShape(this._priDragX, this._priDragY, 50, 0);
                        if (tempShapeId > 0)
                        {
                            if (sviewControl.NativeShapeManager.GetShape(tempShapeId) is SMeasure)
                            {
                                _touchDownSelectedShape = (SMeasure)sviewControl.NativeShapeManager.GetShape(tempShapeId);
                            }
                        }
                        else
                        {
                            _touchDownSelectedShape = null;
                        }
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        // Moves with a grabbed measure return early, so IsSingleClick never sees
                        // them.
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            return 1;
                        }
                        else
                        {
                            MouseEventArgs mouseEventArgs = e.MouseEvent;
                            // Only moves with no mouse button held count as hover; moves with a
                            // button pressed fall through to the click check.
                            if (mouseEventArgs.LeftButton == MouseButtonState.Released &&
                                mouseEventArgs.MiddleButton == MouseButtonState.Released &&
                                mouseEventArgs.RightButton == MouseButtonState.Released)
                            {
                                sviewControl.Refresh();
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    _touchDownSelectedShape = null;
                    break;
            }

            // The event after a drag move, normally the release, is reported as handled and skips
            // click detection.
            if (_onDrag)
            {
                _onDrag = false;
                return 1;
            }

            if (!IsSingleClick(e))
            {
                return 2;
            }

            var x = e.X;
            var y = e.Y;
            // Same hit test as on press; a click on a voice note also asks the control to play it
            // by GUID.
            uint nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, 50, 0);
            if (nativeShapeId > 0)
            {
                SShape shape = sviewControl.NativeShapeManager.GetShape(nativeShapeId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    result = 1;
                    if (shape is SVoiceNote)
                    {
                        var measure = (shape as SMeasure);
                        sviewControl.MeasureVoiceNoteStr("play", measure.GetGUID().ToString());
                    }
                }
            }
            else
            {
                // A click on empty space clears the selected measures, and the method returns 0.
                sviewControl.GetMeasureManager().ClearSelected();
            }
            return result;
        }

    }
}
