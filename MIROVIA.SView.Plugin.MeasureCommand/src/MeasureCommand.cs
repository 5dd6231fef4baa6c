/*
 * Runs interactive angle and diameter or radius measurements, and deletes selected measurements.
 * The two measuring commands are step machines driven by measureStep. Hover events (OnPreSelected)
 * rebuild a temporary preview from the shape under the pointer. Touch events (OnTouchHandle)
 * advance the step when a pick succeeds. At the final step the anchor is placed at the touch
 * point, and the finished measure is registered with the shape manager and saved. ReExecute then
 * swaps in a fresh measure object and shows the first prompt again. The delete command walks the
 * current selection and removes each measurement inside its own undo record.
 */
using System.Windows;
using System.Collections.Generic;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    /// <summary>
    /// 测量角度的命令
    /// </summary>
    class MeasureAngleCommand : SMeasureCommand
    {
        /// <summary>
        /// Id of the most recent temporary shape picked by CreateTmpObject; zero when the pick
        /// found nothing. When it names a coordinate (anchor) shape, the next CreateTmpObject call
        /// removes that shape from the viewer first. For that reason the step methods reset it to
        /// zero once an anchor must survive into the next step.
        /// </summary>
        private uint _prenativePntId = 0;//上一个控制点
        /// <summary>
        /// Shape type requested in the last CreateTmpObject call. Together with _prenativePntId it
        /// decides whether the previous shape was an anchor point to remove.
        /// </summary>
        private ShapeType _prenativeShapeType;//上一个控制点类型

        public MeasureAngleCommand()
            : base()
        {
            SetCommandType(MeasureCommandType.MEASURE_ANGLE);

            // Only this constructor creates the SMeasureAngle; the constructor taking an
            // SViewControl sets just the command type.
            Measure = new SMeasureAngle();
        }
        public MeasureAngleCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_ANGLE);//命令类型 
        }

        /// <summary>
        /// 执行命令开始接收消息
        /// </summary>
        public override void OnExecute()
        {
            base.OnExecute();

            // Shows the prompt for the current step; for example, step 0 of a line-face angle asks
            // for the first plane.
            ShowBegin(measureStep);
        }

        /// <summary>
        /// 预选中动态响应函数
        /// </summary> 
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            // Hover handler. Steps 0 and 1 rebuild the preview from whatever lies under the
            // pointer, using the shape type that step expects. Step 2 moves the result's anchor to
            // the pointer through CompleteMeasure without registering or saving anything. The
            // return value is 1 on every path, including when there is no measure.
            int ret = 1;

            SMeasure measure = Measure;
            if (measure == null)
            {
                return ret;
            }
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
            {
                if (measureStep == 0)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);
                }
                else if (measureStep == 1)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);
                }
                else if (measureStep == 2)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
            {
                if (measureStep == 0)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE);
                }
                else if (measureStep == 1)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE);
                }
                else if (measureStep == 2)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
            {
                // Line-face mode picks the face first and the edge second, matching
                // LineToFaceAngle and the prompts in ShowBegin.
                if (measureStep == 0)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE);
                }
                else if (measureStep == 1)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);
                }
                else if (measureStep == 2)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            return ret;
        }

        /// <summary>
        /// 动态响应函数
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;

            // Editing or dragging takes precedence: a result of 1 ends the event as handled, 2
            // ends it as not handled, and any other value falls through to the measuring steps.
            int editRes = ProcessEditAndDrag(sender, e);
            if (editRes == 1)
            {
                return true;
            }
            else if (editRes == 2)
            {
                return false;
            }

            SMeasure measure = Measure;
            if (measure == null)
            {
                return false;
            }
            // Each mode moves measureStep through 0, 1 and 2. A touch that picks nothing usable
            // leaves the step unchanged, so the user can simply try again.
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)//角度测量
            {
                LineToLineAngle(e);
                ret = true;
            }
            else if (measureType == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)//直线平面夹角
            {
                LineToFaceAngle(e);
                ret = true;
            }
            else if (measureType == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)//平面平面夹角
            {
                FaceToFaceAngle(e);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 平面平面夹角
        /// </summary>
        private void FaceToFaceAngle(SMotionEvent e)
        {
            // Face-face dispatch; steps 0 and 1 each pick a plane plus an anchor point, and step 2
            // places the result.
            if (measureStep == 0)
            {
                FaceToFaceAngleStep0(e);
            }
            else if (measureStep == 1)
            {
                FaceToFaceAngleStep1(e);
            }
            else if (measureStep == 2)
            {
                // The reference is taken before the step runs because a successful completion
                // calls ReExecute, which replaces Measure with a new object. The end event below
                // must carry the finished measurement's GUID. measureStep is 0 afterwards only
                // when completion succeeded.
                SMeasureAngle measure = (SMeasureAngle)Measure;

                FaceToFaceAngleStep2(e);

                //触发创建测量完成消息
                if (measureStep == 0)
                    sviewControl.FireCreateMeasureEndEvent(measure.GetGUID());
            }
        }
        /// <summary>
        /// Picks the first face. On success the step advances and _prenativePntId is cleared, so
        /// the first anchor point, which CreateTempMeasure created last, is not removed by the next
        /// pick.
        /// </summary>
        private void FaceToFaceAngleStep0(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// Second face pick; clearing _prenativePntId likewise keeps the second anchor point in the
        /// viewer while the user places the result.
        /// </summary>
        private void FaceToFaceAngleStep1(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// CompleteMeasure fixes the anchor at the touch point. Only if it succeeds is the measure
        /// added to the shape manager, the step reset, the measure saved and a fresh SMeasureAngle
        /// started. On failure the step stays at 2 and nothing is registered.
        /// </summary>
        private void FaceToFaceAngleStep2(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                // Reset before ReExecute so that its ShowBegin call shows the step 0 prompt.
                measureStep = 0;

                SaveMeasure(measure);
                ReExecute();
                
                ClearSaveFile();
            }
        }

        /// <summary>
        /// 直线平面夹角
        /// </summary>
        private void LineToFaceAngle(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                LineToFaceAngleStep0(e);
            }
            else if (measureStep == 1)
            {
                LineToFaceAngleStep1(e);
            }
            else if (measureStep == 2)
            {
                // Captured before the step for the same reason as in FaceToFaceAngle: a success
                // replaces Measure.
                SMeasureAngle measure = (SMeasureAngle)Measure;

                LineToFaceAngleStep2(e);

                //触发创建测量完成消息
                if (measureStep == 0)
                    sviewControl.FireCreateMeasureEndEvent(measure.GetGUID());
            }
        }
        private void LineToFaceAngleStep0(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// The edge pick creates no anchor point, so _prenativePntId is left as is; CreateTmpObject
        /// only removes leftover coordinate shapes, not edges.
        /// </summary>
        private void LineToFaceAngleStep1(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        private void LineToFaceAngleStep2(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;

                SaveMeasure(measure);
                ReExecute();

                ClearSaveFile();
            }
        }

        /// <summary>
        /// 线线夹角
        /// </summary>
        private void LineToLineAngle(SMotionEvent e)
        {
            // Line-line dispatch; two edge picks, then placement of the result.
            if (measureStep == 0)
            {
                LineToLineAngleStep0(e);
            }
            else if (measureStep == 1)
            {
                LineToLineAngleStep1(e);
            }
            else if (measureStep == 2)
            {
                SMeasureAngle measure = (SMeasureAngle)Measure;

                LineToLineAngleStep2(e);

                //触发创建测量完成消息
                if (measureStep == 0)
                    sviewControl.FireCreateMeasureEndEvent(measure.GetGUID());
            }
        }

        /// <summary>
        /// Line-line picks two edges and creates no anchor points, so these steps never need to
        /// reset _prenativePntId.
        /// </summary>
        private void LineToLineAngleStep0(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        private void LineToLineAngleStep1(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;

                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// Same commit sequence as the other step 2 handlers, except that ClearSaveFile runs before
        /// CompleteMeasure instead of after ReExecute.
        /// </summary>
        private void LineToLineAngleStep2(SMotionEvent e)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            ClearSaveFile();
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;

                SaveMeasure(measure);
                ReExecute();
            }
        }

        private void ProcessError()
        {
            ReExecute();
            sviewControl.MeasureTipType(SMeasure.MEASURE_TYPE_ERROR);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            // Teardown order: ClearTmpSource removes anchor points and resets the step,
            // ClearTmpMeasure deletes the preview, then the save file is cleared and the view is
            // refreshed so the removed shapes disappear from the screen.
            base.Close();
            ClearTmpSource();
            ClearTmpMeasure();
            ClearSaveFile();
            if (null != sviewControl)
                sviewControl.Refresh();
        }

        /// <summary>
        /// 清除临时的测量对象
        /// </summary>
        private void ClearTmpMeasure()
        {
            var measure = Measure as SMeasureAngle;
            measure.Delete();
        }

        /// <summary>
        /// 清除临时的源
        /// </summary>
        private void ClearTmpSource()
        {
            // measureStep is set to 0 even when there is no measure. Only the line-face and
            // face-face modes create anchor points: line-face has a first anchor only, face-face a
            // first and a second. An id of 0 means that anchor was never created.
            SMeasure measure = Measure;
            measureStep = 0;
            if (measure == null)
            {
                return;
            }
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
            {
                SMeasureAngle measureAngle = (SMeasureAngle)measure;
                uint firstAnchorShape = measureAngle.GetFristAnChorShape();
                if (firstAnchorShape > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstAnchorShape);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
            {
                SMeasureAngle measureAngle = (SMeasureAngle)measure;
                uint firstAnchorShape = measureAngle.GetFristAnChorShape();
                uint secondAnchorShape = measureAngle.GetSecondAnChorShape();
                if (firstAnchorShape > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstAnchorShape);
                }
                if (secondAnchorShape > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(secondAnchorShape);
                }
            }
        }

        /// <summary>
        /// 创建临时点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private bool CreateTmpObject(float x, float y,ShapeType shapeType)
        {
            // Returns true only when the pick produced a nonzero shape id. For example, an edge
            // pick over empty space yields id 0, so the caller's step does not advance.
            bool ret = false;
            // A leftover anchor point from the previous call is removed before picking again, so
            // repeated hover events in the face modes do not pile up anchor points.
            if (_prenativePntId > 0 && _prenativeShapeType == ShapeType.SHAPE_COORDINATE)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }

            if (shapeType==ShapeType.SHAPE_COORDINATE)
            {
                _prenativePntId = SelectedPnt(x, y, IsUseFeaturePnt());
            }
            else if(shapeType==ShapeType.SHAPE_EDGE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_EDGE, 0);
            }
            else if (shapeType == ShapeType.SHAPE_FACE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_FACE, 0);
            }
            _prenativeShapeType = shapeType;
            if (_prenativePntId != 0)
                ret = true;
            return ret;
        }

        /// <summary>
        /// 创建临时对象
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool CreateTempMeasure(float x, float y,ShapeType type)
        {
            // The previous preview is deleted first, so every call rebuilds it from the current
            // picks.
            SMeasureAngle measure = (SMeasureAngle)this.Measure;
            measure.Delete();
            bool ret = false;

            // At each step the primary pick is stored as the first or second shape even when its
            // id is 0. Success depends on that pick alone; the anchor pick in the face modes is
            // stored without being checked.
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
            {
                if (measureStep == 0)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetFirstShape(_prenativePntId);
                }
                else if (measureStep == 1)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetSecondShape(_prenativePntId);

                    if (_prenativePntId == 0)//必须选中的是直线，其他类型的几何实体都暂不支持
                    {
                        return false;
                    }
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
            {
                if (measureStep == 0)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetFirstShape(_prenativePntId);

                    // The anchor point is picked at the same screen position, after the face, so
                    // _prenativePntId ends up holding the anchor id. This is why the step methods
                    // clear it after advancing.
                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    measure.SetFristAnChorShape(_prenativePntId);
                }
                else if (measureStep == 1)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetSecondShape(_prenativePntId);

                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    measure.SetSecondAnChorShape(_prenativePntId);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
            {
                if (measureStep == 0)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetFirstShape(_prenativePntId);

                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    measure.SetFristAnChorShape(_prenativePntId);
                }
                else if (measureStep == 1)
                {
                    ret = CreateTmpObject(x, y, type);
                    measure.SetSecondShape(_prenativePntId);
                }
            }

            // For any step other than 0 or 1, ret stays false, so no preview is created.
            if (ret && measure.CreateTempMeasure())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 完成测量
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool CompleteMeasure(float x, float y)
        {
            // Called both on hover and on touch at step 2. The screen position becomes the
            // measure's anchor, and the result of measure.CompleteMeasure decides whether a touch
            // commits.
            SMeasureAngle measure = (SMeasureAngle)this.Measure;

            measure.SetAnchorX(x);
            measure.SetAnchorY(y);
            if (measure.CompleteMeasure())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 重新执行测量
        /// </summary>
        private void ReExecute()
        {
            // ClearTmpSource runs while Measure still points to the finished measurement, so it
            // removes that measurement's anchor points and resets measureStep. The new
            // SMeasureAngle then gets the command's MeasureType and the viewer before the step 0
            // prompt is shown.
            ClearTmpSource();
            this.Measure = new SMeasureAngle();
            this.Measure.SetMeasureType(MeasureType);
            Measure.SetView(sviewControl.GetNViewer());

            ShowBegin(measureStep);
        }

        /// <summary>
        /// 显示提示内容
        /// </summary>
        /// <param name="step"></param>
        private void ShowBegin(int step)
        {
            // Any step past 1 shows the Ready prompt; with no measure, nothing is shown.
            SMeasure measure = Measure;
            if (measure != null)
            {
                int measureType = measure.GetMeasureType();
                if (measureType == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
                {
                    if (step == 0)
                    {
                        ShowWarn(ControlResource.FindString("DatumLine"));
                    }
                    else if (step == 1)
                    {
                        ShowWarn(ControlResource.FindString("SecondDatumLine"));
                    }
                    else
                    {
                        ShowWarn(ControlResource.FindString("Ready"));
                    }
                }
                else if (measureType == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
                {
                    if (step == 0)
                    {
                        ShowWarn(ControlResource.FindString("PickPlane1"));
                    }
                    else if (step == 1)
                    {
                        ShowWarn(ControlResource.FindString("PickPlane2"));
                    }
                    else
                    {
                        ShowWarn(ControlResource.FindString("Ready"));
                    }
                }
                else if (measureType == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
                {
                    if (step == 0)
                    {
                        ShowWarn(ControlResource.FindString("PickPlane1"));
                    }
                    else if (step == 1)
                    {
                        ShowWarn(ControlResource.FindString("SecondDatumLine"));
                    }
                    else
                    {
                        ShowWarn(ControlResource.FindString("Ready"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 删除测量命令
    /// </summary>
    public class MeasureDeleteCommand : SAsyncCommand
    {
        /// <summary>
        /// Set from the manager at the start of OnExecute.
        /// </summary>
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            List<SShape> shapes = sviewControl.Selector.GetShapes();

            // Walks the selection from last to first, so if handling an entry removes it from this
            // list, the entries not yet visited keep their indices. Null entries and shapes that
            // are not measurements are skipped.
            for (int i = shapes.Count - 1; i >= 0; i--)
            {
                SShape sShape = shapes[i];
                if (sShape != null && sShape is SMeasure)
                {
                    SMeasure measure = sShape as SMeasure;

                    // Each measurement gets its own undo record. Inside it, the measurement is
                    // recorded as deleted, reported to the TeamworkPage pane as a deletion, and
                    // removed from the measure manager if one exists, before the record is closed.
                    GetUnDoRecorder().BeginRecord(ControlResource.FindString("UnDoName_DeleteMeasure") + "-" + measure.GetName());
                    GetUnDoRecorder().DeleteMeasure(measure);
                    EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Measure"), "", measure, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                    sviewControl.GetMeasureManager()?.Remove(measure);
                    GetUnDoRecorder().EndRecord(true);
                }
            }

            // The command closes itself after a single pass over the selection.
            Close();
        }
    }

    /// <summary>
    /// 测量直径的命令
    /// </summary>
    class MeasureDiametreCommand : SMeasureCommand
    {
        /// <summary>
        /// Same role as in MeasureAngleCommand. This command only ever requests edge picks, so it
        /// never creates anchor points to remove.
        /// </summary>
        private uint _prenativePntId = 0;//上一个控制点
        private ShapeType _prenativeShapeType;//上一个控制点类型

        public MeasureDiametreCommand()
            : base()
        {
            SetCommandType(MeasureCommandType.MEASURE_DIAMETER);

            // Only this constructor creates the SMeasureDiametre.
            Measure = new SMeasureDiametre();
        }
        public MeasureDiametreCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_DIAMETER);//命令类型 
        }

        /// <summary>
        /// 执行命令开始接收消息
        /// </summary>
        public override void OnExecute()
        {
            base.OnExecute();
            ShowBegin(measureStep);
        }

        /// <summary>
        /// 预选中动态响应函数
        /// </summary> 
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            // Hover handler for diameter and radius: step 0 previews the edge under the pointer,
            // and step 1 moves the result's anchor with the pointer. It returns 1 on every path.
            int ret = 1;

            SMeasure measure = Measure;
            if (measure == null)
            {
                return ret;
            }
            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_DIAMETRE || measureType == SMeasure.MEASURE_TYPE_RADIUS)
            {
                if (measureStep == 0)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);
                }
                else if (measureStep == 1)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            return ret;
        }

        /// <summary>
        /// 动态响应函数
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;

            int editRes = ProcessEditAndDrag(sender, e);
            if (editRes == 1)
            {
                return true;
            }
            else if (editRes == 2)
            {
                return false;
            }

            SMeasure measure = Measure;
            if (measure == null)
            {
                return false;
            }
            int measureType = measure.GetMeasureType();
            // Diameter and radius follow the same two steps: pick an arc edge, then touch to place
            // and commit the result.
            if (measureType == SMeasure.MEASURE_TYPE_DIAMETRE)
            {
                CircleDiametre(e);
                ret = true;
            }
            else if (measureType == SMeasure.MEASURE_TYPE_RADIUS)
            {
                CircleRadius(e);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 圆直径
        /// </summary>
        private void CircleDiametre(SMotionEvent e)
        {
            // Step 0 advances only when a preview could be built; step 1 tries to commit at the
            // touch point.
            if (measureStep == 0)
            {
                CircleDiametreStep0(e);
            }
            else if (measureStep == 1)
            {
                CircleDiametreStep1(e);

                //触发创建测量完成消息
                sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
        }

        private void CircleRadius(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CircleRadiusStep0(e);
            }
            else if (measureStep == 1)
            {
                CircleRadiusStep1(e);

                //触发创建测量完成消息
                sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
        }

        private void CircleRadiusStep0(SMotionEvent e)
        {
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        private void CircleRadiusStep1(SMotionEvent e)
        {
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;
            
            // The save file is cleared before completion is attempted, whether or not completion
            // succeeds.
            ClearSaveFile();

            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                // ReExecute in this class does not reset measureStep, so this assignment is what
                // returns the command to step 0.
                measureStep = 0;

                SaveMeasure(measure);
                ReExecute();
            }
        }

        private void CircleDiametreStep0(SMotionEvent e)
        {
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        private void CircleDiametreStep1(SMotionEvent e)
        {
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;
            ClearSaveFile();
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;

                SaveMeasure(measure);
                ReExecute();
            }
        }

        /// <summary>
        /// 创建临时点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void CreateTmpObject(float x, float y, ShapeType shapeType)
        {
            // Removes a leftover coordinate shape before picking, as in the angle command; the new
            // pick id is kept in _prenativePntId for the caller.
            if (_prenativePntId > 0 && _prenativeShapeType == ShapeType.SHAPE_COORDINATE)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }

            if (shapeType == ShapeType.SHAPE_COORDINATE)
            {
                _prenativePntId = SelectedPnt(x, y, IsUseFeaturePnt());
            }
            else if (shapeType == ShapeType.SHAPE_EDGE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_EDGE, 0);
            }
            else if (shapeType == ShapeType.SHAPE_FACE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_FACE, 0);
            }
            _prenativeShapeType = shapeType;
        }

        /// <summary>
        /// 创建临时对象
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool CreateTempMeasure(float x, float y,ShapeType type)
        {
            // Deletes the old preview, then at step 0 stores the edge under the pointer as the
            // measured shape. Unlike the angle command, success depends only on
            // measure.CreateTempMeasure, even when the pick returned id 0.
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;
            measure.Delete();

            int measureType = measure.GetMeasureType();
            if (measureType == SMeasure.MEASURE_TYPE_DIAMETRE || measureType == SMeasure.MEASURE_TYPE_RADIUS)//直径/半径
            {
                if (measureStep == 0)
                {
                    CreateTmpObject(x, y, type);
                    measure.SetShape(_prenativePntId);
                }
            }

            if (measure.CreateTempMeasure())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 完成测量
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool CompleteMeasure(float x, float y)
        {
            // Works as in the angle command: the anchor follows the pointer, and a commit happens
            // only in the step 1 touch handlers when this returns true.
            SMeasureDiametre measure = (SMeasureDiametre)this.Measure;

            measure.SetAnchorX(x);
            measure.SetAnchorY(y);
            if (measure.CompleteMeasure())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 显示提示内容
        /// </summary>
        /// <param name="step"></param>
        private void ShowBegin(int step)
        {
            SMeasure measure = Measure;
            if (measure != null)
            {
                int measureType = measure.GetMeasureType();
                // Step 0 asks for an arc; any later step shows Ready.
                if (measureType == SMeasure.MEASURE_TYPE_DIAMETRE || measureType == SMeasure.MEASURE_TYPE_RADIUS)
                {
                    if (step == 0)
                    {
                        ShowWarn(ControlResource.FindString("SelectArc"));
                    }
                    else
                    {
                        ShowWarn(ControlResource.FindString("Ready"));
                    }
                }
            }
        }

        /// <summary>
        /// 清除临时的测量对象
        /// </summary>
        private void ClearTmpMeasure()
        {
            var measure = Measure as SMeasureDiametre;
            measure.Delete();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            // This Close has no anchor points to remove: it deletes the preview, clears the save
            // file and refreshes the view.
            base.Close();
            ClearTmpMeasure();
            ClearSaveFile();
            if (null != sviewControl)
            {
                sviewControl.Refresh();
            }
        }

        /// <summary>
        /// 重新执行测量
        /// </summary>
        private void ReExecute()
        {
            // Starts a new SMeasureDiametre with the command's measure type and viewer. It then
            // shows the prompt for the current step, which the callers have already set to 0.
            this.Measure = new SMeasureDiametre();
            this.Measure.SetMeasureType(MeasureType);
            Measure.SetView(sviewControl.GetNViewer());

            ShowBegin(measureStep);
        }
    }
}
