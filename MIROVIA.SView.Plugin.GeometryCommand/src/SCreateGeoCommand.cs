/*
 * Serves as the shared base for interactive geometry commands. It adds a hidden red preview point
 * to the geometry model on execute and removes it on close, and it detects single clicks from
 * touch events. ProcessEditAndDrag routes mouse input to pick, select and drag points, lines and
 * curves, reports changes through UpdatePointDelegate, UpdateLineDelegate and EditGeoDelegate, and
 * returns a code that tells the caller how the event was handled. The class also converts colours
 * between the native and WPF types and shows a coordinate annotation near a screen position.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class SCreateGeoCommand : SAsyncCommand
    {
        protected SViewControl sviewControl;
        public SAnnotation Annotation { get; set; }
        protected Vector3 PointerPos;
        protected Vector3 preSelectPos;
        protected Vector3 preSelectPos2;
        public M3DCLI.SPoint PrePointer;
        /// <summary>
        /// Filter for the geometry ProcessEditAndDrag may pick: SHAPE_GEOMETRY accepts any geo data
        /// except points, and any other value requires an exact type match.
        /// </summary>
        public ShapeType EditType { get; set; } = ShapeType.SHAPE_BASE;
        /// <summary>
        /// The first selected shape when OnExecute ran; left unchanged when nothing was selected.
        /// </summary>
        public SShape selectShape;

        /// <summary>
        /// Screen position of the last touch down, used by IsSingleClick to measure movement.
        /// </summary>
        private float _previousX;
        private float _previousY;
        /// <summary>
        /// True between a one-finger touch down and either the first move past the limit distance
        /// or the touch up.
        /// </summary>
        private bool _clickflag;

        private float _priDragX;
        private float _priDragY;
        /// <summary>
        /// The geo data picked on the last left-button down that passed the EditType filter; while
        /// it is set, moves drag it.
        /// </summary>
        private SBaseGeoData _touchDownSelectedShape;
        /// <summary>
        /// Set by a drag move, so the next event that reaches the end of ProcessEditAndDrag returns
        /// 1 without click detection.
        /// </summary>
        private bool _onDrag;
        private Vector3 eventPos;

        public delegate void UpdatePointHandle(Vector3 pos);
        public event UpdatePointHandle UpdatePointDelegate;

        public delegate void UpdateLineHandle(SLine sline);
        public event UpdateLineHandle UpdateLineDelegate;

        public delegate void EditGeoHandle(SBaseGeoData data, Vector3 pos);
        public event EditGeoHandle EditGeoDelegate;

        /// <summary>
        /// Set when a left-button down hits any shape, whether or not it matches EditType, and
        /// consumed by the next detected single click, which then returns 3.
        /// </summary>
        private bool _isPickedGeoData;

        public SCreateGeoCommand()
        {
            // The preview point starts hidden, red, size 2 and not selectable, so it cannot be
            // picked as user geometry.
            PrePointer = new SPoint();
            PrePointer.SetSize(2);
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            PrePointer.SetColor(color);
            PrePointer.SetVisible(false);
            PrePointer.SetStyle(0);

            PrePointer.SetSetSelectable(false);
            PrePointer.SetName("PrePointer");

            Annotation = new SAnnotation();
            Annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_BASE);
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            sviewControl.GetGeometryModelManager().AddGeoData(PrePointer);
            Annotation.SetView(sviewControl.GetNViewer());
            List<SShape> shapes = sviewControl.Selector.GetShapes();
            if (shapes != null && shapes.Count > 0)
            {
                selectShape = shapes[0];
            }

        }

        public override void Close()
        {
            base.Close();
            sviewControl.GetGeometryModelManager().RemoveGeoData(PrePointer);
        }

        /// <summary>
        /// Returns true only on the touch up that ends a click. For example, with a limit distance
        /// of 5, a down at (100,100) followed by a move to (104,103) still counts, while a move to
        /// (106,100) clears the flag; a down with two touches never arms it.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool isSingleClick = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    uint threshold = SParameters.GetLimitDistance();
                    if ((Math.Abs(e.X - _previousX) > threshold) || (Math.Abs(e.Y - _previousY) > threshold))
                    {
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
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
        /// Hook for hover handling when no button is pressed; the default reports 1, and derived
        /// commands can override it.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }

        /// <summary>
        /// Returns 3 on a right-button down or on a click that started on a picked shape, and 1
        /// while or right after dragging and for hover through OnPreSelected. A click on empty
        /// space returns 0, and any other event returns 2.
        /// </summary>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int type = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:// mouse down
                    if (e.TouchCount == 1)
                    {
                        if (e.MouseEvent.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                        {
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            // A nonzero address means a shape lies under the point, and
                            // NativeShapeManager maps that address back to its managed SShape.
                            ulong nativeAddress = sviewControl.GetNViewer().SelectShape(_priDragX, _priDragY, 14, 0);
                            if (nativeAddress > 0)
                            {
                                _isPickedGeoData = true;
                                SShape shape = sviewControl.NativeShapeManager.GetShape(nativeAddress);
                                // For example, with EditType SHAPE_GEOMETRY a picked line passes
                                // and a picked point does not; with EditType SHAPE_POINT only
                                // points pass.
                                if (shape != null && shape is SBaseGeoData && ((EditType == ShapeType.SHAPE_GEOMETRY && ((SBaseGeoData)shape).GetType() != ShapeType.SHAPE_POINT) || EditType == ((SBaseGeoData)shape).GetType()))
                                {
                                    _touchDownSelectedShape = (SBaseGeoData)shape;
                                    if (!_touchDownSelectedShape.IsSelected())
                                    {
                                        sviewControl.Selector.AddShape(_touchDownSelectedShape);
                                    }
                                    var pos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y), false);
                                    EditGeoDelegate?.Invoke(_touchDownSelectedShape, pos);
                                }
                            }
                            else
                            {
                                // An empty pick clears the drag target so that later moves do not
                                // drag anything.
                                _touchDownSelectedShape = null;
                            }
                        }
                        else if (e.MouseEvent.RightButton == System.Windows.Input.MouseButtonState.Pressed)
                        {
                            return 3;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        // for edit and drag
                        // 是单指点击选择的几何数据时
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            // The pointer is projected to a 3D position on each move and applied
                            // to the shape according to its type.
                            eventPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(_priDragX, _priDragY), false);
                            // The ellipse check stands apart from the else-if chain below, so an
                            // ellipse then goes through the remaining type checks, none of which
                            // match it.
                            if (_touchDownSelectedShape.GetType() == ShapeType.CURVE_ELLIPSE)
                            {
                                SCurve circle = (SCurve)_touchDownSelectedShape;
                                circle.UpdateSelectPoint(eventPos);
                            }
                            if (_touchDownSelectedShape.GetType() == ShapeType.CURVE_NURBSCURVE)
                            {
                                SCurve curve = (SCurve)_touchDownSelectedShape;
                                curve.UpdateSelectPoint(eventPos);
                                curve.MakeCurveLine();
                            }
                            else if (_touchDownSelectedShape.GetType() == ShapeType.SHAPE_POINT)
                            {
                                SPoint point = (SPoint)_touchDownSelectedShape;
                                point.SetPoint(eventPos);
                                UpdatePointDelegate?.Invoke(eventPos);
                            }
                            else if (_touchDownSelectedShape.GetType() == ShapeType.CURVE_LINE)
                            {
                                SLine line = (SLine)_touchDownSelectedShape;
                                line.UpdateSelectPoint(eventPos);
                                UpdateLineDelegate?.Invoke(line);
                            }
                            sviewControl.Refresh();

                            return 1;
                        }
                        else if (e.MouseEvent.LeftButton == System.Windows.Input.MouseButtonState.Released
                            && e.MouseEvent.MiddleButton == System.Windows.Input.MouseButtonState.Released
                            && e.MouseEvent.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            sviewControl.Refresh();
                            return OnPreSelected(sender, e);
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    // Every touch up closes the current undo record, whether or not anything was
                    // dragged.
                    GetUnDoRecorder().EndRecord(true);
                    if (_touchDownSelectedShape != null)
                    {
                        // The dragged shape is dropped from the selection and forgotten, so the
                        // next move does not keep dragging it.
                        sviewControl.Selector.RemoveShape(_touchDownSelectedShape);
                        _touchDownSelectedShape = null;
                    }
                    break;
            }
            // Moves that returned early above never reach IsSingleClick, so they do not clear its
            // click flag.
            if (_onDrag)
            {
                _onDrag = false;
                return 1;
            }
            else
            {
                if (IsSingleClick(e))
                {
                    if (_isPickedGeoData)
                    {
                        _isPickedGeoData = false;
                        return 3;
                    }
                    return type;
                }
                return 2;
            }

        }

        protected SEdge PickSEdge(SMotionEvent e)
        {
            SEdge target = null;
            // The cast assumes the shape under the point is an SEdge and throws
            // InvalidCastException otherwise; a miss returns null.
            ulong nativeAddress = sviewControl.GetNViewer().SelectShape(e.X, e.Y, 1, 0);
            if (nativeAddress > 0)
            {
                target = (SEdge)sviewControl.NativeShapeManager.GetShape(nativeAddress);
            }
            return target;
        }

        /// <summary>
        /// Copies the scRGB float components of a WPF colour one to one into the native colour;
        /// getMediaColor does the reverse.
        /// </summary>
        public Color getSharpeColor(System.Windows.Media.Color color)
        {
            Color shapeColor = new Color();
            shapeColor.m_r = color.ScR;
            shapeColor.m_g = color.ScG;
            shapeColor.m_b = color.ScB;
            shapeColor.m_a = color.ScA;
            return shapeColor;
        }
        public System.Windows.Media.Color getMediaColor(Color sharpColor)
        {
            System.Windows.Media.Color color = new System.Windows.Media.Color();
            color.ScR = sharpColor.m_r;
            color.ScG = sharpColor.m_g;
            color.ScB = sharpColor.m_b;
            color.ScA = sharpColor.m_a;
            return color;
        }
        /// <summary>
        /// The anchors sit at the given point and at offsets (+50, -50) and (+100, -50) from it;
        /// for x 200 and y 300 that gives (250, 250) and (300, 250). The text lists the X, Y and Z
        /// of pos on three lines.
        /// </summary>
        protected void ShowAnnotation(float x, float y, Vector3 pos)
        {
            
            Annotation.SetFirstAnchorX(x);
            Annotation.SetFirstAnchorY(y);
            Annotation.SetSecondAnchorX(x + 50);
            Annotation.SetSecondAnchorY(y - 50);
            Annotation.SetThirdAnchorX(x + 100);
            Annotation.SetThirdAnchorY(y - 50);
            Annotation.SetText("X:" + pos.m_x + Environment.NewLine + "Y:" + pos.m_y + Environment.NewLine + "Z:" + pos.m_z);
            Color fillColor = new Color(1.0f, 1.0f, 0.64f, 1.0f);
            Color frameColor = new Color(0, 0, 0, 1.0f);
            Annotation.SetFillColor(fillColor);
            Annotation.SetFrameColor(frameColor);
            Annotation.SetHaveLenderLine(true);
            Annotation.SetHaveEnvelope(true);
            Annotation.SetHaveStub(true);
            Annotation.SetFixed(false);
            Annotation.Create();
            sviewControl.AnnotationManager.Add(Annotation);
        }
        public void CloseAnnotation()
        {
            // Removes the annotation from the manager by its create ID; the Annotation object
            // itself is kept for reuse.
            if(Annotation!=null)
                sviewControl.AnnotationManager.DeleteAnnotation(Annotation.GetCreateID());
           
        }
    }
}
