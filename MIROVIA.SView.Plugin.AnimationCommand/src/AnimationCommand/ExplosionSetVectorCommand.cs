/*
 * Provides the base for an explosion-vector command: it collects the leaf models under a
 * selection, picks coordinate shapes under the pointer, and routes pointer events for measure
 * shapes. OnExecute must run first, because it fetches the view control and creates the leaf list
 * that getChildModel and the picking methods use. Pointer events go to ProcessEditAndDrag, which
 * lets a single-touch press drag a measure shape under an undo record, and otherwise uses
 * IsSingleClick to decide whether the release selects a measure shape. Two public static codes, 1
 * and 2, are declared next to the plain settable VectorType and ExpType values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Plugin.AnimationCommand;

namespace AnimationCommand
{
    class ExplosionSetVectorCommand : SAsyncCommand
    {
        /// <summary>
        /// Set by OnExecute and null until then, so every method below that touches the viewer
        /// needs OnExecute to have run.
        /// </summary>
        protected SViewControl sviewControl = null;
        /// <summary>
        /// Filled by getChildModel and recreated empty by each OnExecute, so leaves from an earlier
        /// run are dropped.
        /// </summary>
        protected List<SModel> selectedLeafModels = null;


        int _setVectorType;
        public int VectorType
        {
            get { return _setVectorType; }
            set { _setVectorType = value; }
        }

        public static int THREE_POINT = 1;
        public static int GEO_PROPERTY = 2;

        int _setExpType;
        public int ExpType
        {
            get { return _setExpType; }
            set { _setExpType = value; }
        }



        /// <summary>
        /// Walks the model tree depth-first and appends each non-null model whose child list is
        /// null or empty to selectedLeafModels; null entries are skipped. Results accumulate, so
        /// calling it twice with the same models adds duplicates.
        /// </summary>
        protected void getChildModel(SModel[] models)
        {
            for (int i = 0; i < models.Length; i++)
            {
                SModel model = models[i];
                if (model != null)
                {
                    if (model.GetChildren() != null && model.GetChildren().ToArray().Length != 0)
                    {
                        SModel[] modelArr = (SModel[])model.GetChildren().ToArray(typeof(SModel));
                        getChildModel(modelArr);
                    }
                    else
                    {
                        selectedLeafModels.Add(model);
                    }
                }
            }

        }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// Resets the shared state by taking the view control from the manager and starting a fresh
        /// leaf list.
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            selectedLeafModels = new List<SModel>();
        }

       

        /// <summary>
        /// Returns the id of the temporary coordinate shape under (x, y), or 0 when nothing is hit.
        /// With isFerture set, a feature coordinate is tried first and a plain coordinate only when
        /// that finds nothing; without it, only plain coordinates are tried.
        /// </summary>
        protected uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint selectedId = 0;
            if (isFerture)
            {
                selectedId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_FEATURE_COORDINATE, 0);

            }
            if (selectedId <= 0)
            {
                selectedId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_COORDINATE, 0);
            }
            return selectedId;
        }


        #region 鼠标动作
        private float _previousX;
        private float _previousY;
        private bool _clickflag;

        /// <summary>
        /// Returns true only on the touch-up that ends a single-touch press whose pointer never
        /// moved more than the limit distance along either axis. For example, with a limit of 5,
        /// pressing at (100,100) and moving to (104,107) clears the flag because the Y change is 7,
        /// so that release is not a click. It must see every down, move and up to track this.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool isSingleClick = false;
            switch (e.EventType)
            {
                case (SMotionEvent.TOUCH_MASK.TOUCH_DOWN):
                    if (e.TouchCount == 1)
                    {
                        // A multi-touch press leaves the flag unchanged, but the start point is
                        // still recorded.
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case (SMotionEvent.TOUCH_MASK.TOUCH_MOVE):
                    uint limitDisrance = SParameters.GetLimitDistance();
                    if ((Math.Abs(e.X - _previousX) > limitDisrance) || ((Math.Abs(e.Y - _previousY) > limitDisrance)))
                    {
                        _clickflag = false;
                    }
                    break;
                case (SMotionEvent.TOUCH_MASK.TOUCH_UP):
                    if (_clickflag)
                    {
                        isSingleClick = true;
                    }
                    _clickflag = false;
                    break;
            }
            return isSingleClick;
        }


        /// <summary>
        /// Hook for pointer moves with no mouse button down and no measure shape held; the default
        /// claims the event.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;
        }

        /// <summary>
        /// Measure shape grabbed at touch-down; while it is set, single-touch moves drag it.
        /// </summary>
        private SMeasure _touchDownSelectedShape = null;
        /// <summary>
        /// Set during a drag and consumed by the next event that reaches the check after the
        /// switch, normally the release, which is then reported as handled instead of being treated
        /// as a click.
        /// </summary>
        private bool _onDrag = false;
        private float _priDragX;
        private float _priDragY;
        
        protected int measureStep = 0;

        /// <summary>
        /// Returns SX_HANDLED, SX_CONTINUE or SX_STOP. A drag move and a button-free hover return
        /// from inside the switch, and every other event falls through to the click test. This
        /// means only the touch-up of a press that did not move can select a shape.
        /// </summary>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int returnV = (int)SXButtonEvents.ButtonEvent.SX_CONTINUE;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        uint touchSelectedId = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, (int)ShapeType.SHAPE_MEASURE_BASE, 0);
                        if (touchSelectedId > 0)
                        {
                            SShape shape = sviewControl.NativeShapeManager.GetShape(touchSelectedId);
                            if (shape is SMeasure)
                            {
                                _touchDownSelectedShape = (SMeasure)shape;
                            }
                            // The grab is wrapped in an undo record whose name comes from the
                            // resource string; the record is closed at touch-up.
                            if (this.IsEnableUndo && _touchDownSelectedShape != null)
                            {
                                GetUnDoRecorder().BeginRecord(ControlResource.FindString("UnDoName_EditMeasure"));
                                GetUnDoRecorder().EditMeasure(_touchDownSelectedShape);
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
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            // Moves the shape's image to the pointer and returns at once, so
                            // IsSingleClick never sees these moves.
                            _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                            sviewControl.Refresh();
                            return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;

                        }
                        else
                        {
                            System.Windows.Input.MouseEventArgs mouseEvent = e.MouseEvent;
                            if ((mouseEvent.LeftButton == MouseButtonState.Released) && (mouseEvent.MiddleButton == MouseButtonState.Released) && (mouseEvent.RightButton == MouseButtonState.Released))
                            {
                                sviewControl.Refresh();
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    // Closes the undo record opened at touch-down and drops the held shape.
                    GetUnDoRecorder().EndRecord(true);
                    _touchDownSelectedShape = null;
                    break;
                default:
                    break;
            }
            if (_onDrag)
            {
                _onDrag = false;
                return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;
            }
            // Touch-downs, moves with a button held, and releases that moved too far end here with
            // SX_STOP.
            if (!IsSingleClick(e))
            {
                return (int)SXButtonEvents.ButtonEvent.SX_STOP;
            }
            float x = e.X;
            float y = e.Y;
            // A clean click selects the measure shape under it, and a voice note is also played by
            // passing its id as text. A click on empty space clears the measure selection and
            // returns SX_CONTINUE.
            uint selectedId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_MEASURE_BASE, 0);
            if (selectedId > 0)
            {
                SShape shape = sviewControl.NativeShapeManager.GetShape(selectedId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    returnV = (int)SXButtonEvents.ButtonEvent.SX_HANDLED;
                    if (shape is SVoiceNote)
                    {
                        sviewControl.MeasureVoiceNoteStr("play", selectedId.ToString());
                    }
                }
            }
            else
            {
                sviewControl.GetMeasureManager().ClearSelected();
            }
            return returnV;
        }

        #endregion
    }

}
