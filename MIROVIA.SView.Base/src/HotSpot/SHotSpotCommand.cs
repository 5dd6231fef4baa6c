/*
 * Base class for hotspot commands. It ties a command to the scene control, holds the hotspot image
 * it works on, and provides touch helpers that subclasses call from their event handlers.
 * ProcessEditAndDrag turns a sequence of down, move and up events into drag, preselect and
 * click-selection results, using IsSingleClick to tell a click from a move. Both helpers keep
 * state between events in private fields, so they expect every event of a gesture in order. Close
 * and OnExecute clear the control's preselect flag around the base command lifecycle.
 */
using M3DCLI;
using System;
using System.Windows.Input;
using MIROVIA.SView.Base.Interaction;

namespace MIROVIA.SView.Base.HotSpot
{
    ///<summary>
    /// 标注命令.
    /// </summary>
    public class SHotSpotCommand : SAsyncCommand
    {
        /** 操作步骤 */
        protected int noteStep = 0;
        /** 场景控件 */
        protected SViewControl sviewControl = null;
        /** 标注命令类型 */
        protected HotSpotCommandType noteCommandType = HotSpotCommandType.NOTE_NONE;
        /** 是否使用特征点 */
        private bool _useFeaturePnt;
        /** 鼠标点击选中的图形 */
        private M3DCLI.SImage _touchDownSelectedShape = null;
        /** 上次触控X轴坐标 */
        private float _previousX;
        /** 上次触控Y轴坐标 */
        private float _previousY;

        /** 是否单击 */
        private bool _clickflag = false;

        /// 是否在拖动
        private bool _onDrag = false;

        /// <summary>
        /// _priDragX and _priDragY hold the last press or drag position. They are updated on each
        /// single-touch press and on each drag move.
        /// </summary>
        private float _priDragX;

        private float _priDragY;

        /** 标注管理器 */
        public HotSpotCommandManager HotSpotCommandManager { get; set; }
        /** 标注对象 */
        public M3DCLI.SImage CurHotSpot { get; set; }

        public SHotSpotCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            SetCommandType(HotSpotCommandType.NOTE_NONE);
        }

        /// <summary>
        /// Close command
        /// </summary>
        public override void Close()
        {
            // Close clears preselection and switches the viewer's select type before handing off
            // to the base command. HotSpotCommandManager.ExecuteEditCommand calls this before
            // setting its own select type, so the order matters there.
            sviewControl.IsPreSelect = false;
            sviewControl.GetNViewer().SetSelectType(4);
            base.Close();
        }
  

        public void SaveNote(M3DCLI.SImage note)
        {
        
        }

        public void ExecuteNew()
        {
        }

        /// <summary>
        /// 执行.
        /// </summary>
        public override void OnExecute()
        {
            if (sviewControl != null)
            {
                sviewControl.IsPreSelect = false;
            }
            base.OnExecute();
        }


        /// <summary>
        /// 设置命令类型.
        /// </summary>
        /// <param name="noteCommandType">命令类型</param>
        public void SetCommandType(HotSpotCommandType noteCommandType)
        {
            this.noteCommandType = noteCommandType;
        }

        /// <summary>
        /// 获取命令类型
        /// </summary>
        /// <returns></returns>
        public HotSpotCommandType GetCommandType()
        {
            return noteCommandType;
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint result = 0;

            // Feature points are tried only when isFerture is true. If that finds nothing (ID 0),
            // designer-point selection is tried, so a false flag goes straight to designer points.
            if (isFerture)
            {
                result = this.sviewControl.GetNViewer().SelectTempShape(
                    x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_FEATURE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            if (result <= 0)
            {
                result = this.sviewControl.GetNViewer().SelectTempShape(
                    x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }

            return result;
        }

        /// <summary>
        /// 标注是否使用特征点.
        /// </summary>
        /// <returns>是否使用特征点</returns>
        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }

        /// <summary>
        /// 设置标注是否使用特征点.
        /// </summary>
        /// <param name="useFeaturePnt">是否使用特征点</param>
        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            this._useFeaturePnt = useFeaturePnt;
        }

        /// <summary>
        /// 设置图形被选中状态.
        /// </summary>
        /// <param name="nativeId">几何对象的id</param>
        /// <param name="selected">是否被选中</param>
        public void SetShapeSelected(uint nativeId, bool selected)
        {
            // Any existing preselection is cleared before the viewer preselects or unpreselects
            // this ID. The selector's shape list is then updated to match the selected flag.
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
        /// 是否单击
        /// </summary>
        /// <param name="e">触摸事件</param>
        /// <returns>结果</returns>
        protected Boolean IsSingleClick(SMotionEvent e)
        {
            bool result = false;
            // Works as a small state machine across events. A one-finger press arms the click flag
            // and records the point, and a move of at least the limit distance on either axis
            // disarms it. The release reports whether the flag was still armed and always disarms
            // it. For example, with a limit of 5, a press at (100,100) followed by a move to
            // (103,106) cancels the click, because the Y change of 6 reaches the limit.
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        this._clickflag = true;
                    }
                    // The position is recorded on every press, even a multi-touch press that does
                    // not arm the flag.
                    this._previousX = e.X;
                    this._previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    uint distance = M3DCLI.SParameters.GetLimitDistance();
                    if (Math.Abs(e.X - this._previousX) >= distance || Math.Abs(e.Y - this._previousY) >= distance)
                    {
                        this._clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (this._clickflag)
                    {
                        result = true;
                    }
                    this._clickflag = false;
                    break;
            }
            return result;
        }

        /**
    * 处理编辑器状态下的预选和拖动
    * 
    * @param sender
    * @param e
    * @return 处理结果
    */
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }
        /**
        * 处理编辑器状态下的预选和拖动
        *
        * @return 处理结果
        */
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int result = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        // On a one-finger press, the shape under the pointer is remembered only if
                        // it is an SImage. Anything else, or no hit (ID 0), clears it, so a later
                        // move is not treated as a drag.
                        uint uid = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, 50, 0);
                        if (uid > 0)
                        {
                            SShape shape = sviewControl.NativeShapeManager.GetShape(uid);
                            if (shape is M3DCLI.SImage)
                            {
                                _touchDownSelectedShape = (M3DCLI.SImage)shape;
                            }
                            else
                            {
                                _touchDownSelectedShape = null;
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
                        // While an image is held from the press, each move counts as a drag: the
                        // flag is set, the position is updated and the view is refreshed.
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            this.sviewControl.Refresh();
                            return 1;
                        }
                        else
                        {
                            // Without a held image, a move with no mouse button pressed is treated
                            // as a hover and goes to OnPreSelected. A move with a button pressed
                            // falls through to click detection and ends up returning 2.
                            MouseEventArgs mouseEventArgs = e.MouseEvent;
                            if (mouseEventArgs.LeftButton == MouseButtonState.Released && mouseEventArgs.MiddleButton == MouseButtonState.Released && mouseEventArgs.RightButton == MouseButtonState.Released)
                            {
                                this.sviewControl.Refresh();
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        // Releasing drops the held image, which ends any drag.
                        _touchDownSelectedShape = null;
                    }
                    break;
            }
            // Drag moves return before reaching this point, so the flag is seen on the next event
            // that gets here, typically the release. That event returns 1 and skips click
            // detection.
            if (_onDrag)
            {
                _onDrag = false;
                return 1;
            }
            // Every event that does not complete a single click, including presses and ordinary
            // moves, returns 2.
            if (!IsSingleClick(e))
            {
                return 2;
            }
            float x = e.X;
            float y = e.Y;
            // A click adds the temp shape under the pointer to the selector and returns 1. A click
            // on empty space clears the note manager's selection and returns 0. A hit whose shape
            // cannot be resolved returns 0 without clearing anything.
            uint nativeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, 205, 0);
            if (nativeId > 0)
            {
                M3DCLI.SShape shape = sviewControl.NativeShapeManager.GetShape(nativeId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    result = 1;
                }
            }
            else
            {
                sviewControl.GetNoteManager().ClearSelected();
            }
            return result;
        }
    }
}
