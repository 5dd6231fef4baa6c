/*
 * Drives the click-by-click picking for distance, length and arc measures. A shared measureStep
 * counter goes up by one on each accepted click. OnPreSelected previews the kind of shape the
 * current step expects. OnTouchHandle lets ProcessEditAndDrag handle edits and drags first, then
 * sends the click to a per-type method that runs that type's Step0, Step1 or Step2 handler. The
 * pick handlers store shape ids on the SMeasureDistance held in Measure. The last click places the
 * annotation, completes and saves the measure, and Close and ExecuteNew then reset for the next
 * one; Close also calls ClearTmpSource, which removes temporary point shapes and deselects picked
 * model shapes.
 */
using System;
using System.Linq;
using M3DCLI;
using System.Windows;

using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Interaction;
using SyriNex;

namespace MIROVIA.SView.Base.MeasureCommand
{
    /// <summary>
    /// 测量距离指令
    /// </summary>
    public class MeasureDistanceCommand : SMeasureCommand
    {
        /// <summary>
        /// Id of the point shape made by the latest hover in OnPreSelected, with 0 meaning none. It
        /// is removed before each new hover point is made and again in ClearTmpSource, so this
        /// class keeps at most one such preview point at a time.
        /// </summary>
        private uint _prenativePntId;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sviewControl">Sview控件引用</param>
        public MeasureDistanceCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            // Marks the command as the distance command. The exact kind of measurement is read
            // later from Measure.GetMeasureType() on every hover and click.
            SetCommandType(MeasureCommandType.MEASURE_DISTANCE);
        }
        /// <summary>
        /// 鼠标预选函数
        /// </summary>
        /// <param name="sender">消息发送对象</param>
        /// <param name="e">鼠标动作参数</param>
        /// <returns>状态</returns>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            // Returned unchanged, so callers get 1 whether or not anything was preselected.
            int result = 1;
            SMeasure measure = Measure;
            // Without a measure there is no type to choose the selection kind from, so the hover
            // is ignored.
            if (measure == null)
            {
                return result;
            }
            // The measure type and measureStep together set the selection kind, because the step
            // says which pick comes next. For example, a point-to-line measure at step 1 asks for
            // a line, and at step 0 it asks for a point.
            int type = measure.GetMeasureType();
            int selectType = 0;
            // Passed to PreSelectShape as it is; no branch here changes it.
            int assistType = 0;
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                // Point first, then line, matching the order of PntToLineStep0 and PntToLineStep1.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                // Step 1 accepts any entity, which matches the entity filter that PntToFaceStep1
                // uses for the face pick.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
            {
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                // Line first, then an entity for the face, in the order of LineToFaceStep0 and
                // LineToFaceStep1.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                // Both picks are entities, because each face pick in FaceToFaceStep0 and
                // FaceToFaceStep1 uses the entity filter.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                // Shaft and center distances both pick two lines, the same way line-to-line does.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
                else if (measureStep == 1)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH || type == SMeasure.MEASURE_TYPE_ARC)
            {
                // Length and arc need only one line pick, so only step 0 sets a kind. At step 1
                // the click places the result instead.
                if (measureStep == 0)
                {
                    selectType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
            }

            // Step 2 is the anchor-placing click for the three-click types, so -100 marks that no
            // preselection runs, whatever the type.
            if (measureStep == 2)
            {
                selectType = -100;
            }

            // Points are not highlighted on existing geometry. SelectedPnt creates a point shape
            // at the cursor, so the previous preview point is removed first; without that, one
            // point would be left in the viewer for every mouse move.
            if (selectType == (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT)
            {

                if (_prenativePntId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                    _prenativePntId = 0;
                }
                // Keeps the new id so the next hover, or ClearTmpSource, can remove it.
                _prenativePntId = SelectedPnt(e.X, e.Y,IsUseFeaturePnt());
            }
            else if (selectType != -100)
            {
                // Every other kind highlights an existing shape under the cursor, using the chosen
                // filter.
                sviewControl.PreSelectShape(e.X, e.Y, selectType, assistType);
            }
          

            return result;
        }
        /// <summary>
        /// 鼠标事件处理
        /// </summary>
        /// <param name="sender">消息发送对象</param>
        /// <param name="e">鼠标动作参数</param>
        /// <returns>布尔值</returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool handled = false;
            // Edits and drags of existing annotations come before picking. A changed value counts
            // as handled, and a drag in progress returns false without touching measureStep.
            int editOrDrag = ProcessEditAndDrag(sender, e);
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged)
            {
                return true;
            }
            if (editOrDrag == (int)SViewControl.DragMask.Dragging)
            {
                return false;
            }
            SMeasure measure = Measure;
            // With no active measure nothing can be picked, so the event is left unhandled.
            if (measure == null)
            {
                return false;
            }
            // Sends the click on by type, and each per-type method then sends it on by
            // measureStep. Types not listed here return false.
            int type = measure.GetMeasureType();
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                PntToPntDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                PntToLineDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                PntToFaceDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
            {
                LineToLineDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                LineToFaceDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                FaceToFaceDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                ShaftToShaftDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                CenterToCentreDistance(e);
                handled = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH || type == SMeasure.MEASURE_TYPE_ARC)
            {
                // Length and arc share one two-click flow.
                MeasureLength(e);
                handled = true;
            }
            return handled;

        }

        /// <summary>
        /// Two-click flow: step 0 picks the line and step 1 places the result. Any other step value
        /// does nothing.
        /// </summary>
        private void MeasureLength(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                MeasureLengthStep0(e);
            }
            else if (measureStep == 1)
            {
                MeasureLengthStep1(e);
            }
        }

        private void MeasureLengthStep1(SMotionEvent e)
        {
            // The cast requires Measure to be an SMeasureDistance; an object of another class
            // throws InvalidCastException here.
            SMeasureDistance md = (SMeasureDistance)Measure;
            // The click position becomes the annotation anchor, and it must be set before
            // CreateTempMeasure builds the temporary measure from it.
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            // CompleteMeasure decides success. On false, ProcessError resets the whole command and
            // shows the error tip.
            if (md.CompleteMeasure())
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
                // Registers the finished measure with the shape manager under its own id, so it
                // stays after Close clears the temporary picks.
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                measureStep = 0;
                // The length result is read from the measure itself and passed to the control,
                // whereas the point, line and face flows serialize it through GetMeasureJson.
                string lengthJson = md.GetMeasureDistanceXmlValue();
                sviewControl.GetMeasureDistanceXmlValue(lengthJson);
                SaveMeasure(md);

                // Close deselects the picked line and resets the step, and ExecuteNew starts a
                // fresh command. The tip is set again afterwards, so the line prompt is the last
                // value set.
                Close();
                ExecuteNew();
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
            }
            else
            {
                ProcessError();
            }

        }

        private void MeasureLengthStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Picks an existing line under the cursor with no preselect styling. A result of 0
            // means nothing was hit, so measureStep stays at 0 and the next click tries again.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_LINE);
                // Marks the picked line as selected; ClearTmpSource deselects it when the command
                // closes.
                SetShapeSelected(shape_id, true);
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        /// <summary>
        /// Three-click flow: first point, second point, then the anchor click. The per-type methods
        /// below follow the same three-step pattern, and a step value outside 0 to 2 does nothing.
        /// </summary>
        private void PntToPntDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                PntToPntStep0(e);
            }
            else if (measureStep == 1)
            {
                PntToPntStep1(e);
            }
            else if (measureStep == 2)
            {
                PntToPntStep2(e);
            }
        }

        /// <summary>
        /// The point is picked first but stored in the second slot, and the line picked next goes
        /// in the first slot.
        /// </summary>
        private void PntToLineDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                PntToLineStep0(e);
            }
            else if (measureStep == 1)
            {
                PntToLineStep1(e);
            }
            else if (measureStep == 2)
            {
                PntToLineStep2(e);
            }
        }

        /// <summary>
        /// The point is picked first and stored in the second slot. The next click picks a face and
        /// an anchor point on it, both stored in first-slot setters, and the third click places the
        /// result.
        /// </summary>
        private void PntToFaceDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                PntToFaceStep0(e);
            }
            else if (measureStep == 1)
            {
                PntToFaceStep1(e);
            }
            else if (measureStep == 2)
            {
                PntToFaceStep2(e);
            }
        }

        /// <summary>
        /// Two line picks go into the first and second slots, then the anchor click completes the
        /// measure.
        /// </summary>
        private void LineToLineDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                LineToLineStep0(e);
            }
            else if (measureStep == 1)
            {
                LineToLineStep1(e);
            }
            else if (measureStep == 2)
            {
                LineToLineStep2(e);
            }
        }

        /// <summary>
        /// The line is picked first and stored in the second slot. The face and its anchor point
        /// then fill the first slot.
        /// </summary>
        private void LineToFaceDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                LineToFaceStep0(e);
            }
            else if (measureStep == 1)
            {
                LineToFaceStep1(e);
            }
            else if (measureStep == 2)
            {
                LineToFaceStep2(e);
            }

        }

        /// <summary>
        /// Each face pick also needs an anchor point from the same click, so a face hit without a
        /// point does not move the step on.
        /// </summary>
        private void FaceToFaceDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                FaceToFaceStep0(e);
            }
            else if (measureStep == 1)
            {
                FaceToFaceStep1(e);
            }
            else if (measureStep == 2)
            {
                FaceToFaceStep2(e);
            }
        }

        /// <summary>
        /// Two line picks and an anchor click, handled the same way as line-to-line but finished
        /// without author or serialized output.
        /// </summary>
        private void ShaftToShaftDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                ShaftToShaftStep0(e);
            }
            else if (measureStep == 1)
            {
                ShaftToShaftStep1(e);
            }
            else if (measureStep == 2)
            {
                ShaftToShaftStep2(e);
            }
        }

        /// <summary>
        /// Same three clicks as the shaft flow: two lines, then the anchor.
        /// </summary>
        private void CenterToCentreDistance(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CenterToCentreStep0(e);
            }
            else if (measureStep == 1)
            {
                CenterToCentreStep1(e);
            }
            else if (measureStep == 2)
            {
                CenterToCentreStep2(e);
            }
        }

        private void CenterToCentreStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // First line of the pair. A miss returns 0 and leaves the step at 0.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                // The tip now asks for the second line.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_LINE);
                SetShapeSelected(shape_id, true);
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        private void CenterToCentreStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Second line. It is marked selected so ClearTmpSource deselects both slots later.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                SetShapeSelected(shape_id, true);
                // Once both lines are stored, the next click only places the result.
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        /// <summary>
        /// Completes the measure like the other final clicks, but sets no author and sends no
        /// serialized result to the control; it only registers and saves.
        /// </summary>
        private void CenterToCentreStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                // Reset here, and ClearTmpSource resets it again inside Close.
                measureStep = 0;
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
            }
            else
            {
                ProcessError();
            }

        }

        private void ShaftToShaftStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // First shaft line, picked with the line filter and no preselect styling.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_LINE);
                SetShapeSelected(shape_id, true);
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        private void ShaftToShaftStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Second shaft line. The tip switches to showing the result.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                SetShapeSelected(shape_id, true);
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        /// <summary>
        /// Anchor click for the shaft measure, handled like the center flow.
        /// </summary>
        private void ShaftToShaftStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                // Step back to 0 before Close and ExecuteNew start the next measure.
                measureStep = 0;
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
            }
            else
            {
                ProcessError();
            }

        }
        
        /// <summary>
        /// Final point-to-point click: the anchor comes from the click, then the temporary measure
        /// is built and completed.
        /// </summary>
        private void PntToPntStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_FRIST_SHAPE_PNT);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                measureStep = 0;
                // The author is the ComputerName environment variable. GetEnvironmentVariable
                // returns null if it is not set, and that null is passed on as it is.
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                // Runs after SaveMeasure and after the command reset. GetMeasureJson serializes
                // whichever measure is last in the manager at that moment.
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());
                sviewControl.MeasureTipType(SMeasure.MEASURE_FRIST_SHAPE_PNT);
            }
            else
            {
                ProcessError();
            }
        }
        
        /// <summary>
        /// Serializes the last measure held by the control's measure manager, using a MeasureWriter
        /// built from the current file path. Last() throws InvalidOperationException when the
        /// manager holds no measures.
        /// </summary>
        private String GetMeasureJson()
        {
            MeasureWriter mfw = new MeasureWriter(sviewControl.GetMeasureManager(), sviewControl.ReadFilePath);
            return mfw.GetSingleObject(sviewControl.GetMeasureManager().GetMeasures().Last()).ToString();
        }

        private void PntToPntStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Second point. IsUseFeaturePnt sets the same mode that the hover preview uses.
            shape_id = SelectedPnt(x, y,IsUseFeaturePnt());
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                // Points are not marked selected, because they are shapes made for the pick;
                // ClearTmpSource removes them instead of deselecting them.
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        private void PntToPntStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // First point, created at the click in the same mode as the preview.
            shape_id = SelectedPnt(x, y,IsUseFeaturePnt());
            if (shape_id != 0)
            {
                // The tip now asks for the second point.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_PNT);
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        private void PntToLineStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // The picked point is stored in the second slot. For this type ClearTmpSource removes
            // the second id as a point shape and deselects the first as a line, so the slots must
            // stay this way round.
            shape_id = SelectedPnt(x, y,IsUseFeaturePnt());
            if (shape_id != 0)
            {
                // The tip now asks for the line.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        private void PntToLineStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Line pick. A miss leaves the step at 1, so the point stays stored.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                SetShapeSelected(shape_id, true);
                // The line goes in the first slot and is marked selected until ClearTmpSource
                // deselects it.
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        private void PntToLineStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                // The tip goes back to the point prompt, ready for the next point-to-line measure.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_PNT);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                measureStep = 0;
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());

                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_PNT);
            }
            else
            {
                ProcessError();
            }
        }

        private void PntToFaceStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Point pick, which also becomes the second slot for this type.
            shape_id = SelectedPnt(x, y,IsUseFeaturePnt());
            if (shape_id != 0)
            {
                // The tip now asks for a face.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_FACE);
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        private void PntToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // The face is picked with the entity filter, the same one OnPreSelected used at this
            // step.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                // A point at the same screen position, without feature-point mode, anchors the
                // measure on the face. Both hits are needed before the step moves on, so a face
                // hit alone leaves measureStep at 1.
                uint selectPntId = SelectedPnt(x, y,false);
                if (selectPntId != 0)
                {
                    sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                    SetShapeSelected(shape_id, true);
                    md.SetFirstShape(shape_id);
                    // The anchor point id is stored so ClearTmpSource can remove that point shape.
                    md.SetFristAnChorShape(selectPntId);
                    measureStep++;
                }
            }
        }

        private void PntToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                // The tip goes back to asking for the first point of a new measure.
                sviewControl.MeasureTipType(SMeasure.MEASURE_FRIST_SHAPE_PNT);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                measureStep = 0;
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());
                sviewControl.MeasureTipType(SMeasure.MEASURE_FRIST_SHAPE_PNT);
            }
            else
            {
                ProcessError();
            }

        }

        private void LineToLineStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // First line of the pair, with a miss leaving the step at 0.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_LINE);
                SetShapeSelected(shape_id, true);
                md.SetFirstShape(shape_id);
                measureStep++;
            }
        }

        private void LineToLineStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Second line. When it is stored, the tip switches to showing the result.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                SetShapeSelected(shape_id, true);
                md.SetSecondShape(shape_id);
                measureStep++;
            }
        }

        private void LineToLineStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);
                measureStep = 0;
                // Author from the ComputerName environment variable, as in the other distance
                // flows.
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
            }
            else
            {
                ProcessError();
            }
        }

        private void LineToFaceStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // The line is stored in the second slot, and ClearTmpSource deselects it there for
            // this type.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                // The tip now asks for a face.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_FACE);
                SetShapeSelected(shape_id, true);
                md.SetSecondShape(shape_id);
                measureStep++;
            }

        }

        private void LineToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // Face pick with the entity filter. It advances only if an anchor point is also found
            // at the same position.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                uint selectPntId = SelectedPnt(x, y,false);
                if (selectPntId != 0)
                {
                    sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                    SetShapeSelected(shape_id, true);
                    md.SetFirstShape(shape_id);
                    // The anchor point is stored for removal when the command closes.
                    md.SetFristAnChorShape(selectPntId);
                    measureStep++;
                }
            }
        }

        private void LineToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                // No tip is set before registering here; the one set after ExecuteNew returns to
                // the line prompt.
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);

                measureStep = 0;
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_LINE);
            }
            else
            {
                ProcessError();
            }

        }

        private void FaceToFaceStep0(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            // First face, picked with the entity filter. A point at the same position is also
            // required below.
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                uint selectPntId = SelectedPnt(x, y,false);
                if (selectPntId != 0)
                {
                    sviewControl.MeasureTipType(SMeasure.MEASURE_SECOND_SHAPE_FACE);
                    // The first anchor point id is kept so ClearTmpSource can remove it later.
                    md.SetFristAnChorShape(selectPntId);
                    SetShapeSelected(shape_id, true);
                    md.SetFirstShape(shape_id);
                    measureStep++;
                }
            }
        }

        private void FaceToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            uint shape_id = 0;
            float x = e.X;
            float y = e.Y;
            shape_id = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            if (shape_id != 0)
            {
                // Second face. Its anchor point also comes from the same click, without
                // feature-point mode.
                uint selectPntId = SelectedPnt(x, y,false);
                if (selectPntId != 0)
                {
                    sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
                    // The second anchor is stored separately, and ClearTmpSource removes both
                    // anchors.
                    md.SetSecondAnChorShape(selectPntId);
                    SetShapeSelected(shape_id, true);
                    md.SetSecondShape(shape_id);
                    measureStep++;
                }
            }

        }

        private void FaceToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance md = (SMeasureDistance)Measure;
            md.SetAnchorX(e.X);
            md.SetAnchorY(e.Y);
            md.CreateTempMeasure();
            if (md.CompleteMeasure())
            {
                // Registers the finished measure. No tip is set until after the command reset
                // below.
                sviewControl.NativeShapeManager.AddShape(md.GetID(), md);

                measureStep = 0;
                md.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                SaveMeasure(md);
                Close();
                ExecuteNew();
                sviewControl.GetMeasureDistanceXmlValue(GetMeasureJson());
                // The tip goes back to the face prompt for the next face-to-face measure.
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHAPE_FACE);
            }
            else
            {
                ProcessError();
            }
        }

        /// <summary>
        /// Failure path shared by every final click. Close clears the partial measure's temporary
        /// shapes and sets measureStep to 0 through ClearTmpSource, a fresh command starts, and the
        /// error tip is shown.
        /// </summary>
        private void ProcessError()
        {
            Close();
            ExecuteNew();
            sviewControl.MeasureTipType(SMeasure.MEASURE_TYPE_ERROR);
        }
        
        public override void Close()
        {
            // Base cleanup runs first, then this command's temporary shapes are cleared.
            // ClearTmpSource uses whatever Measure returns after base.Close; if that is null, only
            // the step and the preview point are reset.
            base.Close();
            ClearTmpSource();
        }



        /// <summary>
        /// Undoes what the pick handlers did: point shapes created by SelectedPnt are removed from
        /// the viewer, and lines or faces marked with SetShapeSelected are deselected. Which slot
        /// holds which kind follows the step methods; for example, in point-to-face the second id
        /// is a point, the first is a face and the first anchor is a point.
        /// </summary>
        private void ClearTmpSource()
        {
            SMeasure measure = Measure;
            // Reset first, so the step is 0 even when there is no measure.
            measureStep = 0;
            if (measure == null)
            {
                return;
            }
            int type = measure.GetMeasureType();
            // The is-check guards each cast. A measure of another class skips straight to the
            // preview point cleanup at the end.
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE && (measure is SMeasureDistance))
            {
                SMeasureDistance md = (SMeasureDistance)measure;
                uint firstId = md.GetFirstShape();
                uint secondId = md.GetSecondShape();
                // An id of 0 means the slot was never filled, for example when closing after only
                // the first pick.
                if (firstId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstId);
                }
                if (secondId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(secondId);
                }

            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE && (measure is SMeasureDistance))
            {
                SMeasureDistance md = (SMeasureDistance)measure;
                uint secondId = md.GetSecondShape();
                uint firstId = md.GetFirstShape();
                if (secondId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(secondId);
                }
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }

            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE && (measure is SMeasureDistance))
            {
                SMeasureDistance md = (SMeasureDistance)measure;
                uint secondId = md.GetSecondShape();
                uint firstId = md.GetFirstShape();
                // The anchor point from the face pick is a created point, so it is removed rather
                // than deselected.
                uint firstAnchid = md.GetFristAnChorShape();
                if (secondId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(secondId);
                }
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }
                if (firstAnchid > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstAnchid);
                }

            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE && (measure is SMeasureDistance))
            {
                // Both slots hold existing lines, so they are only deselected.
                SMeasureDistance md = (SMeasureDistance)measure;
                uint firstId = md.GetFirstShape();
                uint secondId = md.GetSecondShape();
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }
                if (secondId > 0)
                {
                    SetShapeSelected(secondId, false);
                }

            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE && (measure is SMeasureDistance))
            {
                SMeasureDistance md = (SMeasureDistance)measure;
                uint secondId = md.GetSecondShape();
                uint firstId = md.GetFirstShape();
                // The face's anchor point sits in the first anchor slot. The line and the face are
                // only deselected.
                uint firstAnchid = md.GetFristAnChorShape();
                if (secondId > 0)
                {
                    SetShapeSelected(secondId, false);
                }
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }
                if (firstAnchid > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstAnchid);
                }

            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE && (measure is SMeasureDistance))
            {
                SMeasureDistance md = (SMeasureDistance)measure;
                uint firstId = md.GetFirstShape();
                uint secondId = md.GetSecondShape();
                uint firstAnchid = md.GetFristAnChorShape();
                // Face-to-face has two anchor points, one from each face pick, and both are
                // removed.
                uint secondAnchid = md.GetSecondAnChorShape();
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }
                if (secondId > 0)
                {
                    SetShapeSelected(secondId, false);
                }
                if (firstAnchid > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstAnchid);
                }
                if (secondAnchid > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(secondAnchid);
                }
            }
            else if ((type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE || type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE || type == SMeasure.MEASURE_TYPE_LENGTH || type == SMeasure.MEASURE_TYPE_ARC) && (measure is SMeasureDistance))
            {
                // Shaft, center, length and arc picks are all existing lines, so both slots are
                // only deselected. The length flow sets only the first slot here.
                SMeasureDistance md = (SMeasureDistance)measure;
                uint firstId = md.GetFirstShape();
                uint secondId = md.GetSecondShape();
                if (firstId > 0)
                {
                    SetShapeSelected(firstId, false);
                }
                if (secondId > 0)
                {
                    SetShapeSelected(secondId, false);
                }
            }
            // The hover preview point is removed for every type, even when the measure is not an
            // SMeasureDistance.
            if (_prenativePntId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
        }

    }
}
