/*
 * Queries the properties of a picked point, edge, face or model. Touch events first pass through
 * the base ProcessEditAndDrag, which handles dragging, hovering and clicks on existing
 * measurements. Only a single click that hits no measurement falls through to a per-type step
 * machine driven by measureStep. At step 0 the user picks a shape. At step 1 the user places the
 * annotation anchor; if the measure is created, it is saved and the command restarts itself
 * through ReExecute. When the show type is UI_SHOW, the picked shape's property string goes to the
 * view control instead, and the step returns to 0. Temporary point shapes from hovering and
 * picking are removed in ClearTmpSource, which Close also calls.
 */
using MIROVIA.SView.Base;
using M3DCLI;


namespace MIROVIA.SView.Plugin.MeasureCommand
{
    public class MeasurePorpertyCommand : MIROVIA.SView.Plugin.MeasureCommand.SMeasureCommand
    {
        /// <summary>
        /// Holds the native id of the temporary point created while hovering for a point-coordinate
        /// measure; 0 means there is none.
        /// </summary>
        private uint _prenativePntId;

        /// <summary>
        /// ReExecute builds new commands through this constructor, so this is where each restarted
        /// command gets its fresh SMeasureProperty.
        /// </summary>
        public MeasurePorpertyCommand() {
            this.SetCommandType(MeasureCommandType.MEASURE_PROPERTY);
            this.Measure = new M3DCLI.SMeasureProperty();

        }


        public MeasurePorpertyCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            this.SetCommandType(MeasureCommandType.MEASURE_PROPERTY);
        }



        /// <summary>
        /// At step 0, the measure type picks the preselect kind: -1 for point coordinates, handled
        /// by creating a temporary point, and 1, 2 or 4 for length, circle or model, passed on to
        /// PreSelectShape. At other steps preSelectType stays 0, so PreSelectShape is still called
        /// with 0; for example, a length query at step 1 calls PreSelectShape(x, y, 0, 0).
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            int cmdResult = 1;
            M3DCLI.SMeasure measure = this.Measure;
            if (measure == null)
            {
                return cmdResult;
            }
            int preSelectType = 0;
            // Always 0 in this method.
            int featurePntSelectType = 0;
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                if(base.measureStep == 0){
                    preSelectType = -1;
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_LENGTH){
                if (base.measureStep == 0)
                {
                    preSelectType = 1;
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_CIRCLE){
                 if (base.measureStep == 0)
                {
                    preSelectType = 2;
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_MODEL)
            {
                if (base.measureStep == 0)
                {
                    preSelectType = 4;
                }
            }
            // Step 2 overrides every type and turns preselection off completely.
            if (base.measureStep == 2)
            {
                preSelectType = -100;
            }
            if (preSelectType == -1)
            {
                // Removes the previous hover point before a new one is picked, so at most one
                // hover point is tracked at a time.
                if(_prenativePntId >0){
                    this.sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                    _prenativePntId = 0;
                }
                _prenativePntId = this.SelectedPnt(e.X, e.Y, this.IsUseFeaturePnt());
            }
            else if(preSelectType != -100)
            {
                this.sviewControl.PreSelectShape(e.X, e.Y, preSelectType, featurePntSelectType);
            }
            return cmdResult;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool result = false;
            // Result 1 means a measurement was dragged or clicked, and 2 means the event was not a
            // single click. Only 0, a click that hit no measurement, goes on to the property
            // steps.
            int editRes = ProcessEditAndDrag(sender, e);
            if (editRes == 1)
            {
                return true;
            }
            if (editRes == 2)
            {
                return false;
            }
            M3DCLI.SMeasure measure = this.Measure;
            if (measure == null)
            {
                return false;
            }
            // For a measure type other than these four, nothing is done and the method returns
            // false.
            int measureType = measure.GetMeasureType();
            if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                this.CoordPorperty(e);
                result = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_LENGTH)
            {
                this.LengthPorperty(e);
                result = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_CIRCLE)
            {
                this.CirclePorperty(e);
                result = true;
            }
            else if (measureType == M3DCLI.SMeasure.MEASURE_TYPE_MODEL)
            {
                this.ModelPorperty(e);
                result = true;
            }
            return result;
        }

        private void ModelPorperty(SMotionEvent e)
        {
            // This is the only step handled for models, and ModelPorpertyStep0 never increments
            // measureStep, so model queries never reach an anchor step.
            if (measureStep == 0) // 选择实体
            {
                this.ModelPorpertyStep0(e);
            }
        }

        /// <summary>
        /// Picks a model shape under the tap and adds the managed shape object to the selector. The
        /// edge and face paths instead use SetShapeSelected, which also sets the viewer preselect
        /// highlight.
        /// </summary>
        private void ModelPorpertyStep0(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            this.UiShowBegin(measure);
            uint propertyShape = 0;
            float x = e.X;
            float y = e.Y;
            propertyShape = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_MODEL, 0);
            measure.SetPropertyShape(propertyShape);
            if (propertyShape != 0)
            {
                this.sviewControl.Selector.AddShape(this.sviewControl.NativeShapeManager.GetShape(propertyShape));
            }
            this.UiShowEnd(measure);
        }

        private void ModelPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                ReExecute();
            }

        }
        /// <summary>
        /// Step 0 picks a point; step 1 places the label at the next click.
        /// </summary>
        private void CoordPorperty(SMotionEvent e)
        {
            if (measureStep == 0) // 选择点坐标
            {
                this.CoordPorpertyStep0(e);
            }
            else if (measureStep == 1) // 确定显示位置
            {
                this.CoordPorpertyStep1(e);
            }
        }

        /// <summary>
        /// Step 0 picks an edge; step 1 places the label at the next click.
        /// </summary>
        private void LengthPorperty(SMotionEvent e)
        {
            if (measureStep == 0) // 选择两点
            {
                this.LengthPorpertyStep0(e);
            }
            else if (measureStep == 1) // 确定显示位置
            {
                this.LengthPorpertyStep1(e);
            }
        }

        /// <summary>
        /// Step 0 picks a face; step 1 places the label at the next click.
        /// </summary>
        private void CirclePorperty(SMotionEvent e)
        {
            if (measureStep == 0) // 选择圆
            {
                this.CirclePorpertyStep0(e);
            }
            else if (measureStep == 1) // 确定显示位置
            {
                this.CirclePorpertyStep1(e);
            }
        }

        /// <summary>
        /// Stores the picked face id even when it is 0, so a missed tap clears the earlier pick. A
        /// hit highlights the face and advances to step 1, though UiShowEnd resets the step to 0 in
        /// UI_SHOW mode.
        /// </summary>
        private void CirclePorpertyStep0(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            this.UiShowBegin(measure);
            uint propertyShape = 0;
            float x = e.X;
            float y = e.Y;
            propertyShape = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_FACE, 0);
            measure.SetPropertyShape(propertyShape);
            if (propertyShape != 0)
            {
                this.SetShapeSelected(propertyShape, true);
                ++measureStep;
            }
            this.UiShowEnd(measure);
        }

        /// <summary>
        /// Uses the tap position as the annotation anchor. If Create succeeds, the measure is saved
        /// and this command is replaced by a fresh one. If it fails, the step stays at 1, so the
        /// next tap tries a new position.
        /// </summary>
        private void CirclePorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                this.measureStep = 0;
                this.SaveMeasure(measure);
                this.ReExecute();
            }

        }

        /// <summary>
        /// Same flow as the circle step, but it picks an edge (SHAPE_EDGE) instead of a face.
        /// </summary>
        private void LengthPorpertyStep0(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            this.UiShowBegin(measure);
            uint propertyShape = 0;
            float x = e.X;
            float y = e.Y;
            propertyShape = this.sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_EDGE, 0);
            measure.SetPropertyShape(propertyShape);
            if (propertyShape != 0)
            {
                this.SetShapeSelected(propertyShape, true);
                ++measureStep;
            }
            this.UiShowEnd(measure);
        }

        /// <summary>
        /// Anchors the length label at the tap. Success saves the measure and restarts the command;
        /// failure keeps step 1.
        /// </summary>
        private void LengthPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                this.measureStep = 0;
                this.SaveMeasure(measure);
                this.ReExecute();
            }

        }
        /// <summary>
        /// 选点属性步骤1
        /// </summary>
        /// <param name="e"></param>
        private void CoordPorpertyStep0(SMotionEvent e)
        {
            // Unlike the edge and face steps, the property shape is set only on a hit, so a miss
            // keeps the previously stored point id. SelectedPnt tries feature points first when
            // snapping is on.
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            this.UiShowBegin(measure);
            uint propertyShape = 0;
            float x = e.X;
            float y = e.Y;
            propertyShape = this.SelectedPnt(x, y, this.IsUseFeaturePnt());
            if (propertyShape != 0)
            {
                measure.SetPropertyShape(propertyShape);
                ++measureStep;
            }
            this.UiShowEnd(measure);
        }

        /// <summary>
        /// Anchors the coordinate label at the tap. Success saves the measure and restarts the
        /// command; failure keeps step 1.
        /// </summary>
        private void CoordPorpertyStep1(SMotionEvent e)
        {
            M3DCLI.SMeasureProperty measure = (M3DCLI.SMeasureProperty)this.Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                this.measureStep = 0;
                this.SaveMeasure(measure);
                this.ReExecute();
            }
        }

        /// <summary>
        /// 如果是界面呈现,必须把选择的对象赋给测量,消除选中对象后处理渲染的处理
        /// </summary>
        /// <param name="measure"></param>
        private void UiShowBegin(M3DCLI.SMeasureProperty measure)
        {
            // In UI_SHOW mode, each new pick first clears the previous temporary point or
            // selection and resets the step to 0.
            if (measure.GetShowType() == M3DCLI.SMeasureProperty.UI_SHOW)
            {
                this.ClearTmpSource();
            }
        }

        /// <summary>
        /// In UI_SHOW mode, a successful Create or any picked shape resets the step to 0 and shows
        /// the properties, which undoes the ++measureStep from the pick and skips the anchor step.
        /// In other modes, if the step is still 0 after a pick, nothing was picked and the
        /// temporary shapes are cleared.
        /// </summary>
        private void UiShowEnd(M3DCLI.SMeasureProperty measure){
            if (measure.GetShowType() == M3DCLI.SMeasureProperty.UI_SHOW)
            {
                if (measure.Create())
                {
                    measureStep = 0;
                    ShowPropertiesDialog(measure);
                    return;
                }
                if (measure.GetPropertyShape() != 0)
                {
                    measureStep = 0;
                    ShowPropertiesDialog(measure);
                    return;
                }
            }
            else if (measureStep == 0)
            {
                ClearTmpSource();
            }
            
        }

        /// <summary>
        /// Only non-empty property strings are sent to the view control.
        /// </summary>
        private void ShowPropertiesDialog(M3DCLI.SMeasureProperty measure)
        {

              string measureProperties = measure.GetMeasureProperties();
              if (!string.IsNullOrEmpty(measureProperties))
              {
                  this.sviewControl.MeasurePropertyStr(measureProperties);
              }
        }

        /// <summary>
        /// 清除临时资源
        /// </summary>
        private void ClearTmpSource()
        {
            M3DCLI.SMeasure measure = this.Measure;
            // The step is reset before the null check, so it returns to 0 even when there is no
            // measure.
            this.measureStep = 0;
            if (measure == null)
            {
                return;
            }
            // For point-coordinate property measures, the stored shape is a temporary point and is
            // removed from the viewer. Any other stored shape is a picked entity, so it is only
            // deselected.
            if (measure.GetMeasureType() == SMeasure.MEASURE_TYPE_PNT_COORD && measure is M3DCLI.SMeasureProperty)
            {
                M3DCLI.SMeasureProperty measureProperty = (M3DCLI.SMeasureProperty)measure;
                uint tempNativeId = measureProperty.GetPropertyShape();
                if(tempNativeId > 0){
                    this.sviewControl.GetNViewer().RemoveShape(tempNativeId);
                }
            }
            else
            {
                M3DCLI.SMeasureProperty measureProperty = (M3DCLI.SMeasureProperty)measure;
                uint tempNativeId =  measureProperty.GetPropertyShape();
                if (tempNativeId > 0)
                {
                    this.SetShapeSelected(tempNativeId, false);
                }
            }
            

            // Also removes any hover point left over from OnPreSelected.
            if (this._prenativePntId > 0)
            {
                this.sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                this._prenativePntId = 0;
            }
        }

        public override void Close()
        {
            // The base Close runs first and turns preselection off; the temporary shapes are then
            // removed.
            base.Close();
            this.ClearTmpSource();
        }
    }
}
