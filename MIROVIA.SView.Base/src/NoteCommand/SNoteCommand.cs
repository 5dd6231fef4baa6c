/*
 * Base command for placing and editing annotations in the viewer, built on SAsyncCommand. It holds
 * the SViewControl, its command type and the annotation that NoteCommandManager attaches, and it
 * turns pre-selection off when it starts or closes. ProcessEditAndDrag is the pointer handler and
 * is fed down, move and up events in order. It grabs an annotation on touch down, moves it on
 * touch move, shows pre-selection while hovering, and uses IsSingleClick's state across calls to
 * select a shape on a clean click. Private fields carry that state from one event to the next, so
 * each result depends on the events seen before it.
 */
using System;
using System.Windows.Input;
using M3DCLI;
using MIROVIA.SView.Base.Interaction;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace MIROVIA.SView.Base.NoteCommand
{
    /// <summary>
    /// abstract create command class
    /// </summary>
    public class SNoteCommand : SAsyncCommand
    {

        protected SViewControl sviewControl;
        protected NoteCommandType noteCommandType;

        /// <summary>
        /// Position of the last touch down; IsSingleClick's move check measures against it.
        /// </summary>
        private float _previousX;
        private float _previousY;
        private bool _clickflag; //单击标志位

        ////拖动标注
        private float _priDragX;
        /// <summary>
        /// Together with _priDragX, holds the last pointer position of a drag. Both are set on
        /// touch down and updated on each drag move.
        /// </summary>
        private float _priDragY;

        protected int noteStep;

        private bool _useFeaturePnt;
        /// <summary>
        /// Annotation under the pointer at touch down. When it is non-null, moves drag it; touch up
        /// clears it.
        /// </summary>
        private SAnnotation _touchDownSelectedShape;
        /// <summary>
        /// Set by a drag move and consumed by the next event that reaches the end of
        /// ProcessEditAndDrag, normally the touch up, so the release after a drag is not taken as a
        /// click.
        /// </summary>
        private bool _onDrag;

        /// <summary>
        /// Initializes a new instance of the <see cref="SNoteCommand"/> class.
        /// </summary>
        /// <param name="sviewControl"></param>
        public SNoteCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            // The type starts as NOTE_NONE and changes only through SetCommandType.
            SetCommandType(NoteCommandType.NOTE_NONE);
        }

        /// <summary>
        /// Close
        /// </summary>
        public override void Close()
        {
            // Pre-selection is turned off and the viewer's select type is reset before the base
            // close runs.
            sviewControl.IsPreSelect = false;
            sviewControl.GetNViewer().SetSelectType(4);
            base.Close();
        }

        /// <summary>
        /// NoteCommandManager
        /// </summary>
        public NoteCommandManager NoteCommandManager { get; set; }

        /// <summary>
        /// CurAnnotation
        /// </summary>
        public SAnnotation CurAnnotation { get; set; }

        /// <summary>
        /// 保存创建的批注
        /// </summary>
        /// <param name="note"></param>
        public void SaveNote(SAnnotation note)
        {
            sviewControl.GetNoteManager().Add(note);
        }

        /// <summary>
        /// execute Command
        /// </summary>
        public void ExecuteNew()
        {
            if (sviewControl == null)
            {
                return;
            }
            // Starts another run of the same command type with a fresh annotation of the current
            // annotation's type. It needs NoteCommandManager and CurAnnotation to be set, as
            // NoteCommandManager.ExcuateCmmand does.
            NoteCommandManager.ExcuateCmmand(GetCommandType(), CurAnnotation.GetAnnotationType());
        }

        /// <summary>
        /// execute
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
        /// 设置命令类型
        /// </summary>
        /// <param name="noteCommandType"> </param>
        public void SetCommandType(NoteCommandType noteCommandType)
        {
            this.noteCommandType = noteCommandType;
        }

        /// <summary>
        /// 获取命令类型
        /// </summary>
        /// <returns></returns>
        public NoteCommandType GetCommandType()
        {
            return noteCommandType;
        }

        /// <summary>
        /// execute async
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 在指定位置获取对象要素或者特征点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="isFerture"></param>
        /// <returns></returns>
        public uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint id = 0;
            // With isFerture, the feature hit test runs first and the designer point test runs
            // only when that finds nothing; without it, only the designer point test runs. Since
            // id is unsigned, a result of 0 means neither test found a shape.
            if (isFerture)
            {
                id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_FEATURE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            if (id <= 0)
            {
                id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }

            return id;
        }

        /// <summary>
        /// Is Use Feature Point
        /// </summary>
        /// <returns></returns>
        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }

        /// <summary>
        /// Set Use Feature Point
        /// </summary>
        /// <param name="useFeaturePnt"></param>
        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            _useFeaturePnt = useFeaturePnt;
        }

        /// <summary>
        /// set shape seleted
        /// </summary>
        /// <param name="nativeId"></param>
        /// <param name="selected"></param>
        public void SetShapeSelected(uint nativeId, bool selected)
        {
            // Clears any existing pre-selection first, then mirrors the native pre-select state in
            // the Selector so both agree about nativeId.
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
        /// Determine whether single click
        /// </summary>
        /// <param name="e">自定义消息，把界面的参数往下传</param>
        /// <returns></returns>
        protected bool IsSingleClick(SMotionEvent e)
        {
            var isClick = false;

            // Keeps state across calls, so it must see the down, the moves and the up of one
            // gesture in order. Example with a limit distance of 5: a one-touch down at (100, 100)
            // arms the flag, and a move to (103, 106) differs by 6 in Y and disarms it, so the up
            // returns false. Without that move, the up returns true.
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        //Single point
                        if (e.TouchCount == 1)
                        {
                            // A multi-touch down does not arm the flag but still records the start
                            // position.
                            _clickflag = true;
                        }
                        _previousX = e.X;
                        _previousY = e.Y;
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {
                        var limitDistance = SParameters.GetLimitDistance();
                        //Motion down, click again
                        if ((Math.Abs(e.X - _previousX) >= limitDistance)
                            || (Math.Abs(e.Y - _previousY) >= limitDistance))
                        {
                            _clickflag = false;
                        }

                        
                        
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        if (_clickflag)
                        {
                           
                            isClick = true;
                        }
                        // Reset on every up so the next gesture starts unarmed.
                        _clickflag = false;

                        break;
                    }

            }

            return isClick;
        }

        /// <summary>
        /// Default pre-selection hook for hover moves; its value becomes ProcessEditAndDrag's
        /// return value.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }


        /// <summary>
        /// 标注的拖动和选择功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public int ProcessEditAndDrag(Object sender, SMotionEvent e)
        {
            // Returns 1 when the event was used (a drag, hover pre-selection by default, or a
            // click that selected a shape), 2 when the event does not complete a single click, and
            // 0 after a click that selected nothing.
            int result = 0;

            uint shapeId;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;

                          // Hit test at the touch point. Only a shape that NativeShapeManager
                          // resolves to an SAnnotation is grabbed; a miss or any other kind of
                          // shape leaves nothing grabbed.
                          var id = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, 50, 0);//获得id value  
                        if (id > 0)
                        {
                            var sShape = sviewControl.NativeShapeManager.GetShape(id);

                            _touchDownSelectedShape = sShape is SAnnotation ? sShape as SAnnotation : null;
                            _touchDownSelectedShape?.SetGap(_priDragX);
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
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                            sviewControl.Refresh();
                            // Returns before IsSingleClick, so drag moves never reach the click
                            // tracking.
                            return 1;
                        }
                        else
                        {
                            var mouseEvt = e.MouseEvent;
                            // With no button held the pointer is hovering, so only pre-selection
                            // is shown.
                            if (mouseEvt.LeftButton == MouseButtonState.Released
                                && mouseEvt.MiddleButton == MouseButtonState.Released
                                && mouseEvt.RightButton == MouseButtonState.Released)
                            {
                                sviewControl.Refresh();

                                // 预选
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    _touchDownSelectedShape = null;
                    break;
            }

            if (_onDrag)
            {
                _onDrag = false;
                return 1; // true-Stop operation，false-Continue operation
            }

            // 非单击
            if (!IsSingleClick(e))
            {
                // Touch down and any move that falls through end here with 2 after feeding
                // IsSingleClick. Only an up that completes a click goes on to the hit test below.
                return 2;
            }


            var pointX = e.X;
            var pointY = e.Y;
            // Hit test for selection. A hit that NativeShapeManager cannot resolve adds nothing
            // and leaves the result at 0, while a miss deselects every annotation known to
            // NoteManager.
            shapeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y,205, 0);
            if (shapeId > 0)
            {
                var shape = sviewControl.NativeShapeManager.GetShape(shapeId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    result = 1; //返回1，停止下一步操作。返回0，继续下一步操作
                }
            }
            else
            {
                // 取消批注选中的状态 -- 根据类型
                sviewControl.GetNoteManager().ClearSelected();
            }
            return result;
        }
    }
}
