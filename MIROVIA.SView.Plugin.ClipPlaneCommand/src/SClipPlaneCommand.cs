/*
 * Base clip-plane command: it builds a section plane from three points the user picks on faces.
 * OnExecute caches the view control and resets the pick state. Hovering with no button held shows
 * a temporary point under the cursor. Each left release on a face that did not end a drag adds a
 * step and stores the pick position. The third step fits a plane through the picks, adds a section
 * plane named from the static sectionNumber, registers it in the pane, removes the temporary
 * points and closes. Subclasses override OnPreSelected and OnTouchHandle. ProcessEditAndDrag, with
 * IsSingleClick, separately drags and selects measure shapes.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Input;
using SyriNex;
using System.Windows;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    public class SClipPlaneCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }
        private int _clipPlaneType;
        /// <summary>
        /// When this is 0, OnTouchHandle ignores every event once stepCount exceeds 1.
        /// </summary>
        public virtual int ClipPlaneType
        {
            get { return _clipPlaneType; }
            set { _clipPlaneType = value; }
        }

        /// <summary>
        /// Filled by OnExecute. The handlers return false while it is null, so subclasses that use
        /// it must call base.OnExecute.
        /// </summary>
        protected SViewControl sviewControl = null;
        /// <summary>
        /// Static and shared by every instance and subclass. It starts at 1 and goes up by one
        /// after each plane is created.
        /// </summary>
        public static int sectionNumber = 1;
        /// <summary>
        /// Number of picks taken so far, from 0 to 3.
        /// </summary>
        private int stepCount = 0;
        public bool ShowCappingPlane = true;
        bool _isRotationOperation = false;
        Vector3 direction;
        Vector3 firstPickPos;
        Vector3 secondPickPos;
        Vector3 thirdPickPos;
        /// <summary>
        /// Id of the temporary point currently shown under the cursor, or 0. OnPreSelected removes
        /// it before showing the next one.
        /// </summary>
        uint _prenativePntId = 0;
        /// <summary>
        /// Ids of the temporary points kept at each pick, cleared from the view by ClernTmpShapes.
        /// </summary>
        ThrPoint thrPoint;
        /// <summary>
        /// State for IsSingleClick: whether the current press can still be a click, and where it
        /// started.
        /// </summary>
        bool _clickflag = false;
        float _previousX;
        float _previousY;
        float _priDragX;
        float _priDragY;
        protected int measureStep = 0;
        /// <summary>
        /// Measure shape hit at the last press, dragged by later moves and cleared on release.
        /// </summary>
        M3DCLI.SMeasure _touchDownSelectedShape = null;
        bool _onDrag = false;
        /// <summary>
        /// Must run before any events arrive: it creates thrPoint and sets sviewControl, and
        /// OnTouchHandle ignores events while sviewControl is null.
        /// </summary>
        public override void OnExecute()
        {
            direction = new Vector3(1, 0, 0);
            thrPoint = new ThrPoint();
            stepCount = 0;
            sviewControl = GetManager().GetSView();
        }

        /// <summary>
        /// Removes the previous temporary point, then shows a new one under the cursor for steps 0
        /// to 2. At step 3 or beyond, it only removes the old point. It always returns 1.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            if (_prenativePntId != 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
            if (stepCount == 0)
            {
                CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));
            }
            else if (stepCount == 1)
            {
                CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));
            }
            else if (stepCount == 2)
            {
                CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));
            }
            return 1;
        }

        /// <summary>
        /// Only -1, the value every caller here passes, picks a coordinate point. Any other value
        /// leaves _prenativePntId unchanged and returns it.
        /// </summary>
        private uint CreateTmpObject(float x, float y, M3DCLI.ShapeType shapeType)
        {
            if ((int)shapeType == -1)
            {
                _prenativePntId = SelectedPnt(x, y, false);
            }
            return _prenativePntId;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Stops input after three picks, or after two when ClipPlaneType is 0. In that case
            // stepCount never reaches the third-pick branch below.
            if (stepCount >= 3 || (ClipPlaneType == 0 && stepCount > 1))
            {
                return false;
            }
            bool result = false;

            if (sviewControl == null)
               return result;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Pressed)
                        {
                            _isRotationOperation = false;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Released
                            && mouseArgs.MiddleButton == MouseButtonState.Released
                            && mouseArgs.RightButton == MouseButtonState.Released)
                        {
                            sviewControl.Refresh();
                            OnPreSelected(sender, e);
                        }

                        if (mouseArgs.LeftButton == MouseButtonState.Pressed)
                        {
                            _isRotationOperation = true;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Released)
                        {
                            if (!_isRotationOperation)//不是旋转操作
                            {
                                result = true;
                                // A release counts as a pick only if a face lies under the cursor.
                                uint nativeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)M3DCLI.ShapeType.SHAPE_FACE, 0);
                                if (nativeId > 0 && stepCount < 3)
                                {
                                    stepCount++;
                                    if (stepCount == 1)
                                    {
                                        // The hovered point is kept as the first point. Picking
                                        // again then points _prenativePntId at a new id, so the
                                        // next hover removes that id rather than the kept one.
                                        thrPoint.firstPoint = _prenativePntId;
                                        CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));
                                        firstPickPos = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y,true);
                                    }
                                    else if (stepCount == 2)
                                    {
                                        thrPoint.secondPoint = _prenativePntId;

                                        CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));

                                        secondPickPos = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);
                                        // The point picked at this release is removed at once; the
                                        // kept second point stays in thrPoint.
                                        sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                                    }
                                    else if (stepCount == 3)
                                    {
                                        thrPoint.threePoint = _prenativePntId;
                                        // Removes the hovered point, picks once more and removes
                                        // that too. The three kept ids in thrPoint are left for
                                        // ClernTmpShapes.
                                        sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                                        CreateTmpObject(e.X, e.Y, (M3DCLI.ShapeType)(-1));
                                        sviewControl.GetNViewer().RemoveShape(_prenativePntId);

                                        
                                        thirdPickPos = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);
                                        Plane plane = new Plane(firstPickPos, secondPickPos, thirdPickPos);
                                        // The normal of the plane through the three picks becomes
                                        // the section direction, and the third pick is its
                                        // position. Example: with sectionNumber at 2, the name is
                                        // "剖面2" and the counter becomes 3.
                                        direction = new Vector3(plane.m_normal);
                                        M3DCLI.SSectionPlane sSectionPlane = new M3DCLI.SSectionPlane(direction, thirdPickPos);
                                        string name = "剖面" + sectionNumber;
                                        sviewControl.SectionManager.AddPlane(sSectionPlane);
                                        sSectionPlane.SetShowCappingPlane(ShowCappingPlane);//设置切割面可见
                                        sSectionPlane.SetName(name);
                                        sectionNumber++;
                                        EditObjectToPane("TeamworkPage", ControlResource.FindString("Sectioning"), "", sSectionPlane, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
                                        ClernTmpShapes();
                                        Close();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Removes each kept point whose id is not 0, then redraws. It does nothing when thrPoint
        /// is null.
        /// </summary>
        private void ClernTmpShapes()
        {
            if (thrPoint != null )
            { 
                if (thrPoint.firstPoint != 0)
                {
                    M3DCLI.SShape shape = sviewControl.NativeShapeManager.GetShape(thrPoint.firstPoint);
                    sviewControl.GetNViewer().RemoveShape(thrPoint.firstPoint);
                }
                if (thrPoint.secondPoint != 0)
                {
                    sviewControl.GetNViewer().RemoveShape(thrPoint.secondPoint);
                }
                if (thrPoint.threePoint != 0)
                {
                    sviewControl.GetNViewer().RemoveShape(thrPoint.threePoint);
                }
                sviewControl.Refresh();
            }
        }

        /// <summary>
        /// With isFerture true, a feature coordinate is tried first and a plain coordinate only if
        /// that misses. It returns 0 when neither is hit.
        /// </summary>
        protected uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint nativeId = 0;
            if (isFerture)
            {
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)M3DCLI.ShapeType.SHAPE_FEATURE_COORDINATE, 0);
            }

            if (nativeId == 0)
            {
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)M3DCLI.ShapeType.SHAPE_COORDINATE, 0);
            }
            return nativeId;
        }

        /// <summary>
        /// Returns true only on a release whose press had one touch and whose moves never went past
        /// the limit distance on either axis. Example: with a limit of 5 and a press at (100,100),
        /// a move to (104,103) keeps the click, but (106,100) cancels it. The flag is reset on
        /// every release.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool result = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    uint touchLimitDistance = M3DCLI.SParameters.GetLimitDistance();
                    if (Math.Abs(e.X - _previousX) > touchLimitDistance || Math.Abs(e.Y - _previousY) > touchLimitDistance)
                    {
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    if (_clickflag == true)
                    {
                        result = true;
                    }
                    _clickflag = false;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Return codes: 1 means a measure shape was dragged or a click selected a shape. 2 means
        /// the event is not the end of a click. 0 means a click that hit no measure shape. During a
        /// hover, OnPreSelected's result is returned instead.
        /// </summary>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int result = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        uint selectedNativeId = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, (int)M3DCLI.ShapeType.SHAPE_MEASURE_BASE, 0);
                        // A press on a measure shape arms dragging. A press on empty space disarms
                        // it; a press on another kind of shape leaves the previous value.
                        if (selectedNativeId != 0)
                        {
                            M3DCLI.SShape touchDownShape = sviewControl.NativeShapeManager.GetShape(selectedNativeId);
                            if (touchDownShape != null 
                                && touchDownShape is M3DCLI.SMeasure)
                            {
                                _touchDownSelectedShape = (M3DCLI.SMeasure)touchDownShape;
                            }
                        }
                        else
                        {
                            _touchDownSelectedShape = null;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            // Moves the measure shape's image to the cursor and returns 1 right
                            // away, skipping the click logic below.
                            _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                            sviewControl.Refresh();
                            return 1;
                        }
                        else
                        {
                            MouseEventArgs mouseArgs = e.MouseEvent;
                            if (mouseArgs.LeftButton == MouseButtonState.Released
                                && mouseArgs.MiddleButton == MouseButtonState.Released
                                && mouseArgs.RightButton == MouseButtonState.Released)
                            {
                                sviewControl.Refresh();
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    _touchDownSelectedShape = null;
                    break;
            }

            // _onDrag is set by a drag move that returns early, so this check fires on the next
            // event that gets here, usually the release, which then returns 1 and is not taken as
            // a click.
            if (_onDrag == true)
            {
                _onDrag = false;
                return 1;
            }

            // Hover moves and drag moves return before this call, so only moves made with a button
            // held can cancel a click.
            if (!IsSingleClick(e))
            {
                return 2;
            }
            float x = e.X;
            float y = e.Y;
            uint nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)M3DCLI.ShapeType.SHAPE_MEASURE_BASE, 0);
            if (nativeId != 0)
            {
                M3DCLI.SShape shapeSelected = sviewControl.NativeShapeManager.GetShape(nativeId);
                if (shapeSelected != null)
                {
                    // A hit shape is added to the selection without clearing it. A voice note is
                    // also played by its id.
                    sviewControl.Selector.AddShape(shapeSelected);
                    result = 1;
                    if (shapeSelected is M3DCLI.SVoiceNote)
                    {
                        sviewControl.MeasureVoiceNoteStr("play", nativeId.ToString());
                    }
                }
            }
            else
            {
                // A click on empty space clears the measure manager's selection and returns 0.
                sviewControl.GetMeasureManager().ClearSelected();
            }
            return result;
        }

        /// <summary>
        /// Ids of the three temporary points kept by the picks; 0 means none.
        /// </summary>
        public class ThrPoint//特征三点
        {
            public uint firstPoint;
            public uint secondPoint;
            public uint threePoint;
        }
    }
}
