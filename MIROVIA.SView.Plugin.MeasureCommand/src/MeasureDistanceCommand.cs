/*
 * Runs distance measurements in a 3D view as a click-driven state machine, keyed by the inherited
 * measureStep and the measure type of the current SMeasureDistance. Hover events go through
 * OnPreSelected and clicks through OnTouchHandle, and both branch on type and step. They end up
 * either in CreateTempMeasure, which picks a point, edge or face under the cursor through
 * CreateTmpObject and stores its id as the first or second shape, or in CompleteMeasure, which
 * sets the label anchor and finalizes. When the final click succeeds, the measure is registered
 * with NativeShapeManager and saved. ReExecute then removes the temporary shapes, resets the step
 * to 0 and swaps in a fresh SMeasureDistance of the same type. The two private fields carry the
 * last picked id and its shape type from one call to the next, so a hover point can be removed
 * before the next pick.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    /// <summary>
    /// 任意距离测量命令
    /// </summary>
    public class MeasureDistanceCommand : SMeasureCommand
    {
        #region 成员变量
        /// <summary>
        /// Id of the shape most recently returned by CreateTmpObject, or 0 when nothing was hit or
        /// the step methods have zeroed it. Zeroing hands a point over to the measure, so the next
        /// pick does not remove it from the viewer.
        /// </summary>
        uint _prenativePntId;
        /// <summary>
        /// Shape type requested on the last CreateTmpObject call. Only SHAPE_COORDINATE makes the
        /// next call remove _prenativePntId from the viewer, so edge and face ids are never removed
        /// there.
        /// </summary>
        ShapeType _prenativeShapeType;
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，ControlData测试用的
        /// </summary>
        public MeasureDistanceCommand()
        {
            // Unlike the constructor that takes a view control, this one assigns Measure itself,
            // and it sets no view on that measure.
            SetCommandType(MeasureCommandType.MEASURE_DISTANCE);
            Measure = new SMeasureDistance();
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="sviewControl"></param>
        public MeasureDistanceCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            // Measure is not assigned here. The casts to SMeasureDistance elsewhere need it to be
            // an SMeasureDistance by the time events arrive, or they throw.
            SetCommandType(MeasureCommandType.MEASURE_DISTANCE);
        }
        #endregion

        #region 执行测量命令

        /// <summary>
        /// 执行测量命令
        /// </summary>
        public override void OnExecute()
        {            
            base.OnExecute();
            // The as-cast yields null for any other SMeasure subtype; that skips the one-shot path
            // and falls through to the step prompt.
            SMeasureDistance distanceMeasure = Measure as SMeasureDistance;
            int type = 0;
            if (distanceMeasure != null)
            {
                // Scene-box measurements need no picking: the measure is built and finalized at
                // once, and then the command closes. The assignment to type inside the condition
                // is its only use.
                if ((type = distanceMeasure.GetMeasureType()) == SMeasure.MEASURE_TYPE_SCENEBOX)
                {
                    if (distanceMeasure.CreateTempMeasure())
                    {
                        distanceMeasure.CompleteMeasure();
                    }
                    // base.Close is called rather than this class's Close, so ClearTmpMeasure
                    // (which calls Delete on Measure), ClearTmpSource and ClearSaveFile do not run
                    // on the measure just completed. It is closed whether or not CreateTempMeasure
                    // succeeded.
                    base.Close();
                    sviewControl.Refresh();
                    return;
                }
            }
            // Every picking-based type gets the prompt for the current step, which is 0 on a fresh
            // command.
            ShowBegin(measureStep);
        }

        /// <summary>
        /// 预选处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            // Returns 1 on every path, whether or not a type or step matched.
            int ret = 1;
           
            SMeasure measure = Measure;
            if(measure == null)
            {
                return ret;
            }
            int type = measure.GetMeasureType();
            // Hover preview: at steps 0 and 1, each type rebuilds the temporary measure from
            // whatever lies under the cursor, asking for the same shape kind that the click
            // handler asks for at that step. At the final step it completes the measure again with
            // the cursor as anchor, so the result follows the pointer. Point to point picks points
            // (SHAPE_COORDINATE) at both steps.
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                if (measureStep == 0)
                {                    
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
                }
                else if (measureStep == 1)
                {                    
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE); 
                }
                else if (measureStep == 2)
                {  
                    // Both operands are stored by now. Completing on each move moves the result to
                    // the cursor, and the click in PntToPntStep2 completes once more at the click
                    // position before committing.
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if(type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                // Point to line picks the edge first and the point second, matching the prompts in
                // ShowBegin.
                if(measureStep == 0)
                {                    
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);  
                }
                else if(measureStep == 1)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
                }
                else if(measureStep == 2)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if(type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                if(measureStep == 0)
                {
                     CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE);
                }
                else if(measureStep == 1)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
                }
                else if(measureStep == 2)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if(type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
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
            else if(type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                // Line to face picks the face first and the edge second.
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
            else if(type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                // Both steps pick faces; CreateTempMeasure also records an anchor point at each
                // face pick.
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
            else if(type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                // Shaft to shaft and center to center use the same edge, edge, complete sequence;
                // only the stored measure type tells them apart here.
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
            else if(type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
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
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                // Length and arc need one edge, so completion happens at step 1 instead of step 2.
                if(measureStep == 0)
                {
                    CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE);
                }
                else if (measureStep == 1)
                {
                    CompleteMeasure(e.X, e.Y);
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_ARC)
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
        /// mouse left down处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;

            // ProcessEditAndDrag sees the event first. A result of 1 reports the event handled, 2
            // reports it unhandled, and any other value lets the click go on to the measuring
            // steps.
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
            // A null Measure leaves the click unhandled.
            if(measure == null)
            {
                return false;
            }
            int type = measure.GetMeasureType();
            // Each known type goes to its own step dispatcher and reports the click handled, even
            // when the pick in that step finds nothing. A type with no branch returns false.
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                PntToPntDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                PntToLineDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                PntToFaceDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
            {
                LineToLineDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                LineToFaceDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                FaceToFaceDistance(e);
                ret = true;
            }
            else if(type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                ShaftToShaftDistance(e);
                ret = true;
            }
            else if(type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                CenterToCenterDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                LineDistance(e);
                ret = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_ARC)
            {
                ArcDistance(e);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 点到点测量
        /// </summary>
        /// <param name="e"></param>
        void PntToPntDistance(SMotionEvent e)
        {
            // Steps 0 and 1 each try to pick one operand and advance only on success; step 2 tries
            // to finalize. Any other step value does nothing.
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
                // The end event is raised after every click handled at step 2, whether or not
                // completion succeeded.
                PntToPntStep2(e);

                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
            return;
        }

        /// <summary>
        /// 点到线测量
        /// </summary>
        /// <param name="e"></param>
        void PntToLineDistance(SMotionEvent e)
        {
            // Edge, then point, then completion; each step advances only when its pick succeeds.
            if(measureStep == 0)
            {
                PntToLineStep0(e);
            }
            else if(measureStep == 1)
            {
                 PntToLineStep1(e);
            }
            else if(measureStep == 2)
            {
                 PntToLineStep2(e);

                 // 增加shape说明改变
                 this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }         
            return;
        }

        /// <summary>
        /// 点到面测量
        /// </summary>
        /// <param name="e"></param>
        void PntToFaceDistance(SMotionEvent e)
        {
            // Face, then point, then completion. At step 0, CreateTempMeasure also stores an
            // anchor point at the clicked position on the face.
            if(measureStep == 0)
            {
                PntToFaceStep0(e); 
            }
            else if(measureStep == 1)
            {
                PntToFaceStep1(e);
            }
            else if(measureStep == 2)
            {
                PntToFaceStep2(e);

                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
            return;
        }

        /// <summary>
        /// 线到线测量
        /// </summary>
        /// <param name="e"></param>
        void LineToLineDistance(SMotionEvent e)
        {
            // First edge, second edge, then completion.
            if(measureStep == 0)
            {
                LineToLineStep0(e);
            }
            else if(measureStep == 1)
            {
                LineToLineStep1(e);
            }
            else if(measureStep == 2)
            {
                LineToLineStep2(e);

                 // 增加shape说明改变
                 this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
            return;
        }

        /// <summary>
        /// 线到面测量
        /// </summary>
        /// <param name="e"></param>
        void LineToFaceDistance(SMotionEvent e)
        {
            // Face, then edge, then completion.
            if(measureStep == 0)
            {
                 LineToFaceStep0(e);
            }
            else if(measureStep == 1)
            {
                 LineToFaceStep1(e);
            }
            else if(measureStep == 2)
            {
                 LineToFaceStep2(e);

                 // 增加shape说明改变
                 this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }         
            return;
        }

        /// <summary>
        /// 面到面测量
        /// </summary>
        /// <param name="e"></param>
        void FaceToFaceDistance(SMotionEvent e)
        {
            // Two faces, each with an anchor point recorded in CreateTempMeasure, then completion.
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

                 // 增加shape说明改变
                 this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
            return;
        }

        /// <summary>
        /// 轴到轴测量
        /// </summary>
        /// <param name="e"></param>
        void ShaftToShaftDistance(SMotionEvent e)
        {
            // Two edge picks, then completion.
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

                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }            
            return;
        }

        /// <summary>
        /// 圆心到圆心距离测量
        /// </summary>
        /// <param name="e"></param>
        void CenterToCenterDistance(SMotionEvent e)
        {
            // Same edge, edge, complete sequence as shaft to shaft, with the same prompts in
            // ShowBegin.
            if (measureStep == 0)
            {
                CenterToCenterStep0(e); 
            }
            else if (measureStep == 1)
            {
                CenterToCenterStep1(e);
            }
            else if (measureStep == 2)
            {
                CenterToCenterStep2(e);
               
                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }  
        }

        /// <summary>
        /// 测量直线长度
        /// </summary> 
        /// <param name="e"></param>
        void LineDistance(SMotionEvent e)
        {
            // Two clicks: pick the edge at step 0, finalize at step 1.
            if (measureStep == 0)
            {
                LineDistanceStep0(e);
            }
            else if (measureStep == 1)
            {
                LineDistanceStep1(e);

                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }  
        }

        /// <summary>
        /// 测量圆弧长度
        /// </summary> 
        /// <param name="e"></param>
        void ArcDistance(SMotionEvent e)
        {
            // Same two-click flow as LineDistance, for an edge under MEASURE_TYPE_ARC.
            if (measureStep == 0)
            {
                ArcDistanceStep0(e);
            }
            else if (measureStep == 1)
            {
                ArcDistanceStep1(e);

                // 增加shape说明改变
                this.sviewControl.FireCreateMeasureEndEvent(Measure.GetGUID());
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param>
        void PntToPntStep2(SMotionEvent e)
        {
            // The local keeps the instance being completed, because ReExecute below replaces
            // Measure with a new SMeasureDistance.
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The click position becomes the anchor. If completion fails nothing changes and
            // measureStep stays at 2, so the next click tries again.
            if (CompleteMeasure(e.X, e.Y))
            {
                // Registration and saving must come before ReExecute, which clears the temporary
                // shapes and swaps Measure. ReExecute's ClearTmpSource also sets measureStep to 0,
                // matching the assignment here.
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);                
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>          
        void PntToPntStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // On success the point becomes the second shape. _prenativePntId is then zeroed so no
            // later CreateTmpObject call treats that point as a hover point to remove.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }           
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>     
        void PntToPntStep0(SMotionEvent e)
        {                        
            SMeasureDistance measure = (SMeasureDistance)Measure;                      
            // Trace: a hover created temporary point 7 and left _prenativePntId at 7 with type
            // SHAPE_COORDINATE. This click removes 7, picks a point at the click (say 9) and
            // stores 9 as the first shape. The reset to 0 keeps 9 in the viewer while the step 1
            // hovers create and replace their own points.
            if(CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            } 
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>     
        void PntToLineStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;            
            // The edge id becomes the first shape. No reset is needed, because CreateTmpObject
            // removes only point picks.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }           
        } 

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>     
        void PntToLineStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The target point becomes the second shape and is then detached from _prenativePntId,
            // so hover cleanup leaves it in place.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }           
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void PntToLineStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Same commit sequence as PntToPntStep2; a failed completion keeps step 2 for another
            // try.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void PntToFaceStep0(SMotionEvent e)
        {            
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Delete runs here and again inside CreateTempMeasure, so the temporary measure is
            // cleared even when the pick below fails.
            measure.Delete();
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                // After CreateTempMeasure, the last pick is the first-anchor point. Zeroing
                // _prenativePntId keeps that anchor from being removed by the next hover.
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void PntToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The point becomes the second shape. _prenativePntId is not zeroed here;
            // ClearTmpSource removes this point later through GetSecondShape.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_COORDINATE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void PntToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The anchor is set here and then again inside CompleteMeasure, with the same values.
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            // Unlike the other final steps, success here also switches the tip to
            // MEASURE_FRIST_SHAPE_PNT after ReExecute. Failure calls ProcessError, which restarts
            // at step 0 and shows the error tip.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
                sviewControl.MeasureTipType(SMeasure.MEASURE_FRIST_SHAPE_PNT);
            }
            else
            {              
                ProcessError();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void LineToLineStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Line to line stores only edge ids, and ClearTmpSource has no branch for this type.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void LineToLineStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void LineToLineStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            // A failed completion leaves the step at 2 without an error tip, unlike
            // PntToFaceStep2.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void LineToFaceStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Step 0 picks the face and also creates the first anchor point at the same screen
            // position. Zeroing _prenativePntId afterwards protects that anchor from hover
            // cleanup.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void LineToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The edge becomes the second shape. CreateTmpObject never removes edge ids, so no
            // reset is needed.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void LineToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Commit sequence shared by the final steps: register by id, reset the step, save,
            // then restart with a fresh measure.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);                
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void FaceToFaceStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The face and the first anchor point are stored by CreateTempMeasure; the reset keeps
            // the anchor in the viewer.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void FaceToFaceStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The second face also gets an anchor point, hence the same reset as step 0.
            // ClearTmpSource later removes both anchors.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_FACE))
            {
                _prenativePntId = 0;
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void FaceToFaceStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // On failure the step stays at 2 and no tip changes.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);                
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void ShaftToShaftStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;           
            // A miss leaves measureStep unchanged, so the same prompt stays on screen.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }           
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void ShaftToShaftStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }            
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void ShaftToShaftStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // The commit is the same as for the other distance types; only the measure type set on
            // SMeasureDistance differs.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void CenterToCenterStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Center to center picks edges exactly as shaft to shaft does.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param>  
        void CenterToCenterStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤2
        /// </summary>
        /// <param name="e"></param> 
        void CenterToCenterStep2(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // A failed completion keeps step 2 so the user can click again.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void LineDistanceStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // One edge is enough; the next click, at step 1, completes the measure.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }      

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param> 
        void LineDistanceStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Completes with only the first shape stored, using the click position as anchor.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }

        /// <summary>
        /// 步骤0
        /// </summary>
        /// <param name="e"></param>  
        void ArcDistanceStep0(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // Arc measurement picks its single operand as SHAPE_EDGE, like LineDistanceStep0.
            if (CreateTempMeasure(e.X, e.Y, ShapeType.SHAPE_EDGE))
            {
                measureStep++;
                ShowBegin(measureStep);
            }
        }

        /// <summary>
        /// 步骤1
        /// </summary>
        /// <param name="e"></param> 
        void ArcDistanceStep1(SMotionEvent e)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            // On success the measure is committed and the tool restarts at step 0 for another arc.
            if (CompleteMeasure(e.X, e.Y))
            {
                sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                measureStep = 0;
                SaveMeasure(measure);               
                ReExecute();
            }
        }
       
        /// <summary>
        /// 处理错误
        /// </summary>
        void ProcessError()
        {
             // ReExecute starts over at step 0 with a fresh measure and shows its prompt; the
             // error tip is set after that.
             ReExecute();
             sviewControl.MeasureTipType(SMeasure.MEASURE_TYPE_ERROR);
        }
        #endregion

        #region 共有方法

        /// <summary>
        /// 鼠标右键关闭测量
        /// </summary>
        public override void Close()
        {
            // base.Close runs first. Then the temporary measure is deleted, temporary viewer
            // shapes are removed and the step is reset, and the saved file state is cleared. The
            // view is refreshed only when a control is present.
            base.Close();
            ClearTmpMeasure();
            ClearTmpSource();
            ClearSaveFile();

            if(sviewControl != null)
            {
                 sviewControl.Refresh();
            }
        }

        /// <summary>
        /// 清除temp对象
        /// </summary>
        void ClearTmpSource()
        {
             // measureStep is reset before the null check, so the next interaction starts at step
             // 0 even when there is no measure.
             SMeasure measure = Measure;
             measureStep = 0;
             if(measure == null)
             {
                  return;
             }

             int type = measure.GetMeasureType();
             // Only shapes obtained as points are removed; edge and face ids picked from the model
             // stay. Point to point removes both operands, since both are points. An id of 0 means
             // nothing was stored.
             if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE && (measure is SMeasureDistance))
             {
                  SMeasureDistance distanceMeasure = (SMeasureDistance)measure;
                  uint firstShape = distanceMeasure.GetFirstShape();
                  uint secondShape = distanceMeasure.GetSecondShape();

                  if (firstShape > 0)
                  {
                    sviewControl.GetNViewer().RemoveShape(firstShape);
                  }

                  if (secondShape > 0)
                  {
                    sviewControl.GetNViewer().RemoveShape(secondShape);
                  }
             }
             else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE && (measure is SMeasureDistance))
             {
                  // In point to line the first shape is an edge, so only the second shape, the
                  // point, is removed.
                  SMeasureDistance distanceMeasure = (SMeasureDistance)measure;
                  uint secondShape = distanceMeasure.GetSecondShape();
                  if (secondShape > 0)
                  {
                      sviewControl.GetNViewer().RemoveShape(secondShape);
                  }
             }
             else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE && (measure is SMeasureDistance))
             {
                  // In point to face the first shape is the face and is kept; the picked point and
                  // the anchor points are removed.
                  SMeasureDistance distanceMeasure = (SMeasureDistance)measure;
                  uint firstShape = distanceMeasure.GetFirstShape();
                  uint secondShape = distanceMeasure.GetSecondShape();
                  uint firstAnchorShape = distanceMeasure.GetFristAnChorShape();
                  uint secondAnchorShape = distanceMeasure.GetSecondAnChorShape();

                  if (secondShape > 0)
                  {
                      sviewControl.GetNViewer().RemoveShape(secondShape);
                  }

                  if (firstAnchorShape > 0)
                  {
                      sviewControl.GetNViewer().RemoveShape(firstAnchorShape);
                  }

                  if (secondAnchorShape > 0)
                  {
                      sviewControl.GetNViewer().RemoveShape(secondAnchorShape);
                  }
             }
             else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE && (measure is SMeasureDistance))
             {
                  // In line to face both operands are face or edge ids, so only the anchor point
                  // recorded with the face is removed.
                  SMeasureDistance distanceMeasure = (SMeasureDistance)measure;
                  uint firstAnchorShape = distanceMeasure.GetFristAnChorShape();

                  if (firstAnchorShape > 0)
                  {
                      sviewControl.GetNViewer().RemoveShape(firstAnchorShape);
                  }
             }
             else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE && (measure is SMeasureDistance))
             {
                  // Face to face removes its two anchor points. Line to line, shaft, center,
                  // length and arc have no branch here and remove nothing.
                  SMeasureDistance distanceMeasure = (SMeasureDistance)measure;
                  uint firstAnchorShape = distanceMeasure.GetFristAnChorShape();
                  uint secondAnchorShape = distanceMeasure.GetSecondAnChorShape();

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
        #endregion

        #region 私有方法
        /// <summary>
        /// 创建临时Measure
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="type"></param> 
        bool CreateTempMeasure(float x, float y, ShapeType type)
        {
            // Delete runs first, so every call, from a hover or a click, rebuilds the temporary
            // measure. Only the operand for the current step is set below; the code relies on
            // operands from earlier steps still being stored on the measure.
            SMeasureDistance distanceMeasure = (SMeasureDistance)Measure;
            distanceMeasure.Delete();
            int measureType = distanceMeasure.GetMeasureType();
            // Point to point at step 0 returns true right after storing the first point, without
            // calling distanceMeasure.CreateTempMeasure. Every other path returns that call's
            // result.
            if (measureType == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                    return true;
                }
                // At step 1 a miss leaves the second shape as it was, and the result still comes
                // from distanceMeasure.CreateTempMeasure below.
                if(measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                // At step 0 the second shape is set to 0, so the preview never carries a second
                // operand.
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                    distanceMeasure.SetSecondShape(0);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
            {
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                    distanceMeasure.SetSecondShape(0);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }   
            }
            else if (MeasureType == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                // Point to face at step 0 picks the face, then a point at the same screen position
                // as the first anchor; the result of that second pick is not checked, so a miss
                // stores 0. Step 1 asks for SHAPE_COORDINATE whatever the type argument. Trace:
                // the face pick returns 12 with type SHAPE_FACE, so the anchor pick removes
                // nothing and returns, say, 15 as SHAPE_COORDINATE. On the next hover, 15 is
                // removed before a new face is picked.
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                     distanceMeasure.SetFirstShape(_prenativePntId);
                     CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                     distanceMeasure.SetFristAnChorShape(_prenativePntId);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                // At step 0, line to face records an anchor point with the face, as point to face
                // does. At step 1 it uses the type passed in, which its callers give as
                // SHAPE_EDGE.
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    distanceMeasure.SetFristAnChorShape(_prenativePntId);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {                   
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
            {
                // Face to face records an anchor point with each face. The face id survives the
                // anchor pick that follows it in the same branch, because the face pick set the
                // stored type to SHAPE_FACE.
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    distanceMeasure.SetFristAnChorShape(_prenativePntId); 
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                    CreateTmpObject(x, y, ShapeType.SHAPE_COORDINATE);
                    distanceMeasure.SetSecondAnChorShape(_prenativePntId);
                }
            }
            else if(measureType == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
            {
                // These types store only edge ids. Length and arc have no step 1 branch, because
                // at step 1 their callers go to CompleteMeasure instead.
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if(MeasureType == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                }
                else if (measureStep == 1 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetSecondShape(_prenativePntId);
                }
            }
            else if(MeasureType == SMeasure.MEASURE_TYPE_LENGTH)
            {
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                }
            }
            else if (measureType == SMeasure.MEASURE_TYPE_ARC)
            {
                if (measureStep == 0 && CreateTmpObject(x, y, type))
                {
                    distanceMeasure.SetFirstShape(_prenativePntId);
                }
            }

            // The result says whether SMeasureDistance could build its temporary measure from the
            // stored operands; the step methods advance only when it is true.
            if (distanceMeasure.CreateTempMeasure())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 清楚当前存储的临时对象
        /// </summary>
        void ClearTmpMeasure()
        {
            // The cast requires Measure to be an SMeasureDistance when Close calls this.
            SMeasureDistance distanceMeasure = (SMeasureDistance)Measure;
            distanceMeasure.Delete();
        }

        /// <summary>
        /// 创建临时源对象
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="shapeType"></param>
        /// <returns></returns>
        bool CreateTmpObject(float x, float y, ShapeType shapeType)
        {
            bool ret = false;
            // A previous point pick is removed from the viewer before the new pick, so hover
            // previews replace points instead of piling them up. Edge and face ids are not
            // removed.
            if(_prenativePntId > 0 && _prenativeShapeType == ShapeType.SHAPE_COORDINATE)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            } 
            
            if(shapeType == ShapeType.SHAPE_COORDINATE)
            {
                // Points come from SelectedPnt, which receives IsUseFeaturePnt() as its third
                // argument. Edges and faces come from the viewer's SelectTempShape, with the shape
                // type as an int and 0 as the last argument.
                _prenativePntId = SelectedPnt(x, y, IsUseFeaturePnt());           
            }
            else if(shapeType == ShapeType.SHAPE_EDGE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_EDGE, 0);
            }
            else if(shapeType == ShapeType.SHAPE_FACE)
            {
                _prenativePntId = sviewControl.GetNViewer().SelectTempShape(x, y, (int)ShapeType.SHAPE_FACE, 0);
            }

            // Any other shapeType leaves _prenativePntId as the removal step left it, but the new
            // type is still recorded.
            _prenativeShapeType = shapeType;
            // A nonzero id means something was hit. 0 means nothing was found, and
            // CreateTempMeasure then skips storing the id.
            if (_prenativePntId != 0)
            {
                ret = true;               
            }          

            return ret;
        }

        /// <summary>
        /// 完成测量
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        bool CompleteMeasure(float x, float y)
        {
            SMeasureDistance distanceMeasure = (SMeasureDistance)Measure;
            // The screen position becomes the anchor before finalizing; the return value is that
            // of SMeasureDistance.CompleteMeasure.
            distanceMeasure.SetAnchorX(x);
            distanceMeasure.SetAnchorY(y);
            if(distanceMeasure.CompleteMeasure())
            {                
                return true;
            }
            return false;
            
        }
 
        /// <summary>
        /// 重新执行
        /// </summary>
        void ReExecute()
        {
            // ClearTmpSource must run while Measure still refers to the old measure, because it
            // reads the stored shape ids from it. It also resets measureStep to 0, so ShowBegin
            // shows the first prompt.
            ClearSaveFile();
            ClearTmpSource();
            // The replacement keeps the command's MeasureType and the same viewer, so the user can
            // measure again at once with the same tool.
            Measure = new SMeasureDistance();
            Measure.SetMeasureType(MeasureType);
            Measure.SetView(sviewControl.GetNViewer());         
            ShowBegin(measureStep);
        }

        /// <summary>
        /// 处理输入流程
        /// </summary>
        /// <param name="step"></param>
        void ShowBegin(int step)
        {
            // Prompts come from ControlResource keys chosen by type and step; a null measure shows
            // nothing. For the two-operand types, any step other than 0 or 1 shows Ready. Length
            // and arc show nothing past step 1.
            SMeasure measure = Measure;
            if(measure == null)
            {
                return;
            }
            int type = measure.GetMeasureType();
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
            {
                if (step == 0)
                {                   
                    ShowWarn(ControlResource.FindString("PickPoint"));
                }
                else if (step == 1)
                {                    
                    ShowWarn(ControlResource.FindString("PickSecondPoint"));
                }
                else
                {
                   ShowWarn(ControlResource.FindString("Ready"));
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
            {
                if (step == 0)
                {                    
                    ShowWarn(ControlResource.FindString("SelectLint"));
                }
                else if (step == 1)
                {
                    ShowWarn(ControlResource.FindString("SelectTargetPnt"));
                }
                else
                {
                   ShowWarn(ControlResource.FindString("Ready"));
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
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
            else if (type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
            {
                if (step == 0)
                {                    
                    ShowWarn(ControlResource.FindString("inputFace"));
                }
                else if (step == 1)
                {
                    ShowWarn(ControlResource.FindString("inputPnt"));
                }
                else
                {
                   ShowWarn(ControlResource.FindString("Ready")); ;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
            {
                if (step == 0)
                {
                    ShowWarn(ControlResource.FindString("inputFace"));
                }
                else if (step == 1)
                {
                    ShowWarn(ControlResource.FindString("SelectTargetLint"));
                }
                else
                {
                    ShowWarn(ControlResource.FindString("Ready"));
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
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
            else if (type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE || type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
            {
                if (step == 0)
                {                    
                    ShowWarn(ControlResource.FindString("PickArc1"));
                }
                else if (step == 1)
                {                   
                    ShowWarn(ControlResource.FindString("PickArc2"));
                }
                else
                {                   
                    ShowWarn(ControlResource.FindString("Ready"));
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                if (step == 0)
                {                   
                    ShowWarn(ControlResource.FindString("SelectLint"));
                }
                else if (step == 1)
                {                    
                    ShowWarn(ControlResource.FindString("Ready"));
                }
            }
            else if(type == SMeasure.MEASURE_TYPE_ARC)
            {
                // Arc measurement asks for an arc at step 0, and at step 1 shows Ready while the
                // next click completes it.
                if (step == 0)
                {
                    ShowWarn(ControlResource.FindString("SelectArc"));
                }
                else if (step == 1)
                {
                    ShowWarn(ControlResource.FindString("Ready"));
                }
            }
        }
        #endregion
    }
}
