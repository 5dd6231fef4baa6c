/*
 * Runs a two-click property measurement for points, lines, circular entities or whole models on
 * top of SMeasureCommand. Each touch first passes through the base ProcessEditAndDrag, which also
 * sends hover moves to OnPreSelected. Touches it does not consume are routed by measure type to a
 * step-0 handler that picks a shape and a step-1 handler that places the label anchor and creates
 * the measure. The inherited measureStep counter decides which step runs. UiShowBegin and
 * UiShowEnd wrap each pick so that, in UI_SHOW mode, properties are sent out as JSON at once.
 */
using MIROVIA.SView.Base.Interaction;
using M3DCLI;

namespace MIROVIA.SView.Base.MeasureCommand
{
    public class MeasurePorpertyCommand : SMeasureCommand
    {
        /// <summary>
        /// Id of the point shape picked under the cursor while hovering in point-coordinate mode; 0
        /// means none. It is removed from the viewer before a new one is picked, and again in
        /// ClearTmpSource.
        /// </summary>
        uint _prenativePntId = 0;
        public MeasurePorpertyCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            // The base constructor has already set MEASURE_NONE; this replaces it, and ExecuteNew
            // later hands this type back to the manager to start the next measurement.
            SetCommandType(MeasureCommandType.MEASURE_PROPERTY);
        }
        /// <summary>
        /// Hover handler, reached from ProcessEditAndDrag when the pointer moves with no button
        /// pressed. At step 0 the measure type chooses what kind of entity to highlight; at other
        /// steps nType stays 0, except step 2, which uses -100 to skip highlighting. Always returns
        /// 1.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)//预选中
        {
            int result = 1;
            var measure = Measure;
            // With no measure attached there is nothing to filter by, so the hover is ignored.
            if (measure == null)
            {
                return result;
            }
            var nMeasureType = measure.GetMeasureType();
            int nType = 0;
            int nAssistType = 0;
            if (nMeasureType == M3DCLI.SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                if (measureStep == 0)
                {
                    nType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT;
                }
            }
            else if (nMeasureType == M3DCLI.SMeasure.MEASURE_TYPE_LENGTH)
            {
                if (measureStep == 0)
                {
            nType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }
            else if (nMeasureType == M3DCLI.SMeasure.MEASURE_TYPE_CIRCLE)
            {
                if (measureStep == 0)
                {
                    nType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
            }
            else if (nMeasureType == M3DCLI.SMeasure.MEASURE_TYPE_MODEL)
            {
                if (measureStep == 0)
                {
                    nType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
                }
            }
            if (measureStep == 2)
            {
                nType = -100;
            }

            // Point picks are not preselected through the control: the old hover point shape is
            // removed first so only one exists, then SelectedPnt picks a new one, honouring the
            // feature-point flag.
            if (nType == (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT)
            {
                if (_prenativePntId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                    _prenativePntId = 0;
                }
                _prenativePntId = SelectedPnt(e.X, e.Y, IsUseFeaturePnt());
            }
            else if (nType != -100)
            {
                sviewControl.PreSelectShape(e.X, e.Y, nType, nAssistType);
            }

            return result;
        }

        /// <summary>
        /// Entry point for each touch event. ProcessEditAndDrag runs first so selection, dragging
        /// of existing measures and hover are dealt with before any measuring step; a ValueChanged
        /// result consumes the event and a Dragging result reports it as unhandled. Otherwise the
        /// event goes to the two-step handler for the current measure type, and any other type
        /// returns false.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)//鼠标键碰时所调用的方法
        {

            var handled = false;
            var editOrDrag = ProcessEditAndDrag(sender, e);
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged)
            {
                return true;
            }
            if (editOrDrag == (int)SViewControl.DragMask.Dragging)
            {
                return false;
            }
            var measure = Measure;
            if (measure == null)
            {
                return false;
            }
            var measureType = measure.GetMeasureType();
            if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                CoordPorperty(e);
                handled = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_LENGTH)
            {
                LengthPorperty(e);
                handled = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_CIRCLE)
            {
                CirclePorperty(e);
                handled = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_MODEL)
            {
                ModelPorperty(e);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Dispatches on measureStep: 0 picks the shape, 1 places the anchor; any other value does
        /// nothing.
        /// </summary>
        private void ModelPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                ModelPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                ModelPorpertyStep1(e);
            }
            return;
        }

        /// <summary>
        /// Picks the model under the cursor. The id is stored even when it is 0, so a missed click
        /// resets the property shape; only a hit adds the shape to the selector and moves to step
        /// 1. This adds the shape object directly rather than going through SetShapeSelected.
        /// </summary>
        private void ModelPorpertyStep0(SMotionEvent e)
        {
            // The cast throws if Measure is not an SMeasureProperty; every step handler below
            // depends on this type.
            var modelProperty = (M3DCLI.SMeasureProperty)Measure;

            UiShowBegin(modelProperty);

            uint nativeShapeId = 0;
            float x = e.X;
            float y = e.Y;

            nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);

            modelProperty.SetPropertyShape(nativeShapeId);
            if (nativeShapeId != 0)
            {
                this.sviewControl.Selector.AddShape(this.sviewControl.NativeShapeManager.GetShape(nativeShapeId));
                measureStep++;
            }

            UiShowEnd(modelProperty);
        }

        /// <summary>
        /// Second click: the click position becomes the label anchor. If Create succeeds, the step
        /// is reset, the measure is saved to the measure manager, Close clears temporary highlights
        /// and ExecuteNew starts the same command again; if it fails, the step stays at 1 and the
        /// next click retries.
        /// </summary>
        private void ModelPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty modelProperty = (M3DCLI.SMeasureProperty)Measure;
            modelProperty.SetAnchorX(e.X);
            modelProperty.SetAnchorY(e.Y);

            if (modelProperty.Create())
            {
                measureStep = 0;
                SaveMeasure(modelProperty);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// Same step dispatch as ModelPorperty, for point coordinates.
        /// </summary>
        private void CoordPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CoordPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                CoordPorpertyStep1(e);
            }
            return;
        }

        private void LengthPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                LengthPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                LengthPorpertyStep1(e);
            }
            return;
        }

        private void CirclePorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CirclePorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                CirclePorpertyStep1(e);
            }
            return;
        }

        /// <summary>
        /// Same as the model pick, but it filters for designer entities and highlights the hit
        /// through SetShapeSelected, which also drops any hover preselection.
        /// </summary>
        private void CirclePorpertyStep0(SMotionEvent e)
        {
            var circleProperty = (M3DCLI.SMeasureProperty)Measure;

            UiShowBegin(circleProperty);

            uint nativeShapeId = 0;
            float x = e.X;
            float y = e.Y;

            nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);

            circleProperty.SetPropertyShape(nativeShapeId);

            if (nativeShapeId != 0)
            {
                SetShapeSelected(nativeShapeId, true);
                measureStep++;
            }

            UiShowEnd(circleProperty);
        }

        /// <summary>
        /// Same as ModelPorpertyStep1: anchor at the click point, then save, close and restart only
        /// if Create succeeds.
        /// </summary>
        private void CirclePorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty circleProperty = (M3DCLI.SMeasureProperty)Measure;
            circleProperty.SetAnchorX(e.X);
            circleProperty.SetAnchorY(e.Y);

            if (circleProperty.Create())
            {
                measureStep = 0;
                SaveMeasure(circleProperty);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// Line pick. As with circles, a missed click still writes 0 as the property shape and
        /// leaves the step at 0.
        /// </summary>
        private void LengthPorpertyStep0(SMotionEvent e)
        {
            var lengthProperty = (M3DCLI.SMeasureProperty)Measure;
            UiShowBegin(lengthProperty);

            uint nativeShapeId = 0;
            float x = e.X;
            float y = e.Y;

            nativeShapeId = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);

            lengthProperty.SetPropertyShape(nativeShapeId);

            if (nativeShapeId != 0)
            {
                SetShapeSelected(nativeShapeId, true);
                measureStep++;
            }

            UiShowEnd(lengthProperty);
        }

        /// <summary>
        /// Anchor placement for lengths, with the same success path as the other step-1 handlers.
        /// </summary>
        private void LengthPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty lengthProperty = (M3DCLI.SMeasureProperty)Measure;
            lengthProperty.SetAnchorX(e.X);
            lengthProperty.SetAnchorY(e.Y);

            if (lengthProperty.Create())
            {
                measureStep = 0;
                SaveMeasure(lengthProperty);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// Point pick via SelectedPnt, so feature points are tried first when enabled. Unlike the
        /// other step-0 handlers, a miss leaves the previously stored property shape as it was.
        /// </summary>
        private void CoordPorpertyStep0(SMotionEvent e)
        {
            var coordProperty = (M3DCLI.SMeasureProperty)Measure;

            UiShowBegin(coordProperty);

            uint nativeShapeId = 0;
            float x = e.X;
            float y = e.Y;

            nativeShapeId = SelectedPnt(x, y, IsUseFeaturePnt());

            if (nativeShapeId != 0)
            {
                coordProperty.SetPropertyShape(nativeShapeId);
                measureStep++;
            }

            UiShowEnd(coordProperty);
        }

        /// <summary>
        /// Anchor placement for point coordinates, with the same success path as the other step-1
        /// handlers.
        /// </summary>
        private void CoordPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty coordProperty = (M3DCLI.SMeasureProperty)Measure;
            coordProperty.SetAnchorX(e.X);
            coordProperty.SetAnchorY(e.Y);

            if (coordProperty.Create())
            {
                measureStep = 0;
                SaveMeasure(coordProperty);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// In UI_SHOW mode each click starts a fresh pick, so earlier temporary shapes and
        /// highlights are cleared and the step reset before selecting.
        /// </summary>
        private void UiShowBegin(M3DCLI.SMeasureProperty measure)
        {
            if (measure.GetShowType() == M3DCLI.SMeasureProperty.UI_SHOW)
            {
                ClearTmpSource();
            }
        }

        /// <summary>
        /// In UI_SHOW mode no anchor click is needed: if Create succeeds, or at least a shape was
        /// picked, the step returns to 0 and the properties are shown at once. Outside UI_SHOW, a
        /// step still at 0 means the click hit nothing, so leftovers are cleared; after a hit the
        /// step is 1 and the highlight stays for the anchor click.
        /// </summary>
        private void UiShowEnd(M3DCLI.SMeasureProperty measure)
        {
            if (measure.GetShowType() == M3DCLI.SMeasureProperty.UI_SHOW)
            {
                if (measure.Create())
                {
                    measureStep = 0;
                    ShowPropertiesDialog(measure);
                }
                else if (measure.GetPropertyShape() != 0)
                {
                    measureStep = 0;
                    ShowPropertiesDialog(measure);
                }
            }
            else if (measureStep == 0)
            {
                ClearTmpSource();
            }
        }

        /// <summary>
        /// A null or empty JSON string from the measure is not forwarded to the control.
        /// </summary>
        private void ShowPropertiesDialog(M3DCLI.SMeasureProperty measure)
        {
            var strJson = measure.GetMeasureProperties();
            if (!string.IsNullOrEmpty(strJson))
            {
                sviewControl.MeasurePropertyStr(strJson);
            }
        }

        /// <summary>
        /// Resets the step and undoes what a pick left behind. For point coordinates the picked
        /// shape is removed from the viewer; for other types it is only deselected. The hover point
        /// is removed in either case.
        /// </summary>
        private void ClearTmpSource()
        {
            var measure = Measure;
            measureStep = 0;
            if (measure == null)
            {
                return;
            }
            if (measure.GetMeasureType() == M3DCLI.SMeasure.MEASURE_TYPE_PNT_COORD && measure is M3DCLI.SMeasureProperty)
            {
                var _nPropertyShape = ((M3DCLI.SMeasureProperty)measure).GetPropertyShape();
                if (_nPropertyShape > 0)
                {
                    this.sviewControl.GetNViewer().RemoveShape(_nPropertyShape);
                }
            }
            else
            {
                var nativeId = ((M3DCLI.SMeasureProperty)measure).GetPropertyShape();
                if (nativeId > 0)
                {
                    SetShapeSelected(nativeId, false);
                }
            }
            if (_prenativePntId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
        }

        /// <summary>
        /// Base Close runs first, turning off preselect and setting the viewer select type, then
        /// the temporary shapes are cleared.
        /// </summary>
        public override void Close()
        {
            base.Close();
            ClearTmpSource();
        }
    }
}
