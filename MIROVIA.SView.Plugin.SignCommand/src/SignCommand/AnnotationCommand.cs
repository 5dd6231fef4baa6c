/*
 * Interactive command that places a text annotation in the 3D view with one or two clicks and then
 * hands styling and confirmation to a side-pane control. OnExecute binds the annotation to the
 * viewer and opens the pane. Each touch event first goes through ProcessEditAndDrag, which can
 * drag or select an existing annotation; otherwise the AnnotationStep counter drives placing the
 * first anchor and, with a leader line, the second. The pane reports OK or cancel through
 * PassResult: OK styles, creates and registers the annotation, records an undo step and starts a
 * fresh one, while cancel closes the command. Prompts go out through the handler set by
 * AddEditProcessHandle, which must be set before OnExecute runs.
 */
using System;
using MIROVIA.SView.Base;
using System.Windows.Input;
using System.Windows.Controls;
using M3DCLI;
using MIROVIA.SView.Plugin.SignCommand;
using SyriNex;
using MIROVIA.SView.Base.Utils;
using System.Windows.Interop;

namespace MIROVIA.SView.Plugin.SignCommand
{
    public class AnnotationCommand : SAsyncCommand
    {
        /// <summary>
        /// Replaced with a new instance by ExecuteNew after each successful create, so a reference
        /// taken earlier keeps pointing at the finished annotation.
        /// </summary>
        public SAnnotation Annotation { get; set; }

        private AnnotationControl _annotationControl;
        private SViewControl sviewControl;

        /// <summary>
        /// Annotation hit by the last single-touch press; while it is non-null, single-touch moves
        /// drag it, and it is reset on release.
        /// </summary>
        private SAnnotation _touchDownSelectedShape;
        private float _priDragX = 0f;
        private float _priDragY = 0f;
        /// <summary>
        /// Set by a drag move so that the next event reaching the drag check, normally the release,
        /// is swallowed instead of being taken as a click.
        /// </summary>
        private bool _onDrag = false;

        /// <summary>
        /// Click-detection state for IsSingleClick: the flag stays true from a single-touch press
        /// to release unless the pointer moves by the limit distance on either axis.
        /// </summary>
        private bool _clickflag = false;
        private float _previousX = 0f;
        private float _previousY = 0f;

        /// <summary>
        /// Receives prompt text for the process bar; an empty string clears it.
        /// </summary>
        public delegate void EditProcessHandle(string title);
        private event EditProcessHandle EditProcessDelegate;

        /// <summary>
        /// 0 waits for the first anchor and 1 waits for the second (leader line only). Any higher
        /// value means placement is done, and clicks are ignored until OK, cancel or a leader-line
        /// toggle resets it.
        /// </summary>
        private int AnnotationStep = 0;

        /// <summary>
        /// 将选择的featurePnt存入注释，不然只存位置
        /// </summary>
        private bool _useFeaturePnt = false;

        /// <summary>
        /// Toggled from the pane through ChangeDescription; decides whether a second click is
        /// requested and whether step 1 does anything.
        /// </summary>
        private bool _haveLeaderLine = true;

        public AnnotationCommand()
        {
            Annotation = new SAnnotation();

            // The type is set up front because OnTouchHandle and ClearTmpSource act only on base
            // annotations.
            Annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_BASE);
        }

        protected override void OnAsyncExecute(String[] args)
        {
            // Empty because the command's work is driven from OnExecute, touch events and pane
            // callbacks.
            return;
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            // The viewer has to be attached before clicks arrive, since the step methods place
            // anchors through it.
            Annotation.SetView(sviewControl.GetNViewer());

            InitControl();

            // Section planes cannot be selected while the command runs; Close makes them
            // selectable again.
            sviewControl.SectionManager.SetSectionSelectable(false);
        }

        private void InitControl()
        {
            #region 控制界面布局
            // An existing control is reused across runs of this command instance.
            if (_annotationControl == null)
            {
                _annotationControl = new AnnotationControl();
            }
            _annotationControl.ResultDelegate += PassResult;
            _annotationControl.DescriptionDelegate += ChangeDescription;

            this.AddPageToPane(_annotationControl, "WorkshopsPage");
            #endregion

            // A handler must already be registered through AddEditProcessHandle, because the
            // delegate is invoked here directly.
            EditProcessDelegate(ControlResource.FindString("AnnotationFirstPoint"));
        }

        /// <summary>
        /// Runs when the leader-line option on the pane changes. It picks the prompt, drops any
        /// temporary point and returns to step 0, so a half-placed annotation is discarded.
        /// </summary>
        private void ChangeDescription(bool isChecked)
        {
            if (isChecked)
            {
                _haveLeaderLine = true;
                EditProcessDelegate(ControlResource.FindString("AnnotationFirstPoint"));
            }
            else
            {
                _haveLeaderLine = false;
                EditProcessDelegate(ControlResource.FindString("AnnotationSecondPoint"));
            }

            Annotation.ClearTmpPoint();
            sviewControl.Refresh();
            AnnotationStep = 0;
        }

        private void PassResult(int status, AnnotationData data)
        {
            // Status 0 means cancel and 1 means OK; any other value is ignored.
            switch (status)
            {
                case 0:
                    CancelCommand();
                    break;
                case 1:
                    FinishCreate(data);
                    break;
            }
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool handled = false;
            //首先判断拖拽与选择的逻辑
            int editRes = ProcessEditAndDrag(sender, e);
            // ProcessEditAndDrag returns 0 only for a completed single click that selected no
            // annotation, so anchors are placed on the release of such a click.
            if (editRes == 1)
            {
                //说明已经完成了拖拽逻辑，退出整个逻辑，等待下一个事件过来
                return true;
            }
            else if (editRes == 2)
            {
                //说明这个事件后续的逻辑无法完成，且后续逻辑也不需要处理了,退出整个逻辑，等待下一个事件过来
                return false;
            }

            // Placement runs only for base annotations, which is the type set by the constructor
            // and by ExecuteNew.
            if (Annotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
            {
                //创建注释的逻辑
                AnnotationSteps(e);
                handled = true;
            }

            return handled;
        }

        private void AnnotationSteps(SMotionEvent e)
        {
            if (AnnotationStep == 0)
            {
                //创建注释的第一步
                AnnotationStep0(e);
            }
            else if (AnnotationStep == 1)
            {
                // Without a leader line, the first click already completes placement, so clicks at
                // step 1 do nothing.
                if (_haveLeaderLine)
                {
                    AnnotationStep1(e);
                }
            }
        }

        private void AnnotationStep0(SMotionEvent e)
        {
            uint selected = 0;
            float x = 0;
            float y = 0;
            x = e.X;
            y = e.Y;
            // The first anchor always stores the screen position, whether or not a shape lies
            // under the click.
            Annotation.SetFirstAnchorX(x);
            Annotation.SetFirstAnchorY(y);
            // A non-zero id from SelectedPnt attaches the anchor to that shape; zero leaves a free
            // point on the view plane.
            selected = SelectedPnt(x, y, IsUseFeaturePnt());
            if (selected != 0)
            {
                //放置到选择点上
                Annotation.SetFirstShape(selected);
            }
            else
            {
                //放置到视图平面上
                Annotation.CreateFirstPoint();
            }

            if (_haveLeaderLine)
            {
                EditProcessDelegate(ControlResource.FindString("AnnotationSecondPoint"));
            }
            else
            {
                // One anchor is enough without a leader line, so OK is enabled at once.
                _annotationControl.SetOKEnable(true);
                EditProcessDelegate(ControlResource.FindString("AnnotationOK"));
            }
            AnnotationStep = AnnotationStep + 1;
        }

        private void AnnotationStep1(SMotionEvent e)
        {
            float x = e.X;
            float y = e.Y;
            float thirdAnchorX = 0f;
            // The third anchor shares the second point's Y, giving a horizontal stub 50 pixels
            // long that points away from the first anchor. For example, with the first anchor at x
            // 200, a click at x 120 puts the third anchor at x 70.
            float thirdAnchorY = y;
            Annotation.SetSecondAnchorX(x);
            Annotation.SetSecondAnchorY(y);
            Annotation.CreateSecondPoint();
            //与第二点保持水平，偏移50的距离
            if (x > Annotation.GetFirstAnchorX())
            {
                thirdAnchorX = x +50;
            }
            else if (x < Annotation.GetFirstAnchorX())
            {
                thirdAnchorX = x -50;
            }
            else
            {
                // When both anchors share X, the screen half decides the direction. With a width
                // of 800, x 400 goes right to 450 and x 500 goes left to 450.
                int width = (int)sviewControl.Width;
                if (x <= width / 2)
                {
                    thirdAnchorX = x + 50;
                }
                else
                {
                    thirdAnchorX = x - 50;
                }
            }
            Annotation.SetThirdAnchorX(thirdAnchorX);
            Annotation.SetThirdAnchorY(thirdAnchorY);

            // OK becomes available only after the leader line is fully defined.
            _annotationControl.SetOKEnable(true);
            EditProcessDelegate(ControlResource.FindString("AnnotationOK"));
            AnnotationStep = AnnotationStep + 1;
        }

        private void FinishCreate(AnnotationData data)
        {
            // Rebuilds the pane's scRGB color channels as the viewer's Color type.
            Color fillColor = new Color(data.FillColor.ScR, data.FillColor.ScG, data.FillColor.ScB, data.FillColor.ScA);
            Color frameColor = new Color(data.FrameColor.ScR, data.FrameColor.ScG, data.FrameColor.ScB, data.FrameColor.ScA);
            Annotation.SetText(data.Text);
            Annotation.SetFillColor(fillColor);
            Annotation.SetFrameColor(frameColor);
            Annotation.SetHaveLenderLine(data.HaveLenderLine);
            Annotation.SetHaveEnvelope(data.HaveEnvelope);
            Annotation.SetHaveStub(data.HaveStub);
            Annotation.SetFixed(data.Fixed);
            // If Create fails, nothing is registered, but the step counter is still reset, so the
            // next click sets the first anchor again.
            if (Annotation.Create())
            {
                sviewControl.AnnotationManager.Add(Annotation);

                SModelView view = sviewControl.GetCurrentModelView();
                if (view != null)
                {
                    // The id is added to the current model view only when that view reports an
                    // update-model state.
                    if (view.GetUpDataModelState())
                    {
                        view.AddNoteId((int)Annotation.GetCreateID());
                    }
                }

                sviewControl.Refresh();

                // Lists the new annotation in TeamworkPage as an added object.
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", Annotation, MosChangeType.MREO_ADD);

                UnDoCLI.CLIUnDoRecorder unDoRecord = sviewControl?.GetUnDoRecorder();
                // Begin, record and end form one undo step, named by the resource label, a dash
                // and the annotation text.
                unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_CreateAnnotation") + "-" + Annotation.GetText());
                unDoRecord.CreateAnnotation(Annotation);
                unDoRecord.EndRecord(true);

                // This must run before ExecuteNew replaces Annotation, since ClearTmpSource reads
                // the shape id from the current instance.
                ClearTmpSource();
                ExecuteNew();
            }
            AnnotationStep = 0;
        }

        /// <summary>
        /// Resets the pane and starts a new base annotation on the same viewer, so another one can
        /// be placed without restarting the command.
        /// </summary>
        public void ExecuteNew()
        {
            EditProcessDelegate(ControlResource.FindString("AnnotationAgain"));

            _annotationControl.SetOKEnable(false);
            _annotationControl.SetText("");

            AnnotationStep = 0;
            Annotation = new SAnnotation();
            Annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_BASE);
            Annotation.SetView(sviewControl.GetNViewer());
        }

        private int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int retFlag = 0;// 0--说明这个事件后续的逻辑还需要处理；
                            // 1--说明已经完成了拖拽逻辑，退出整个逻辑，等待下一个事件过来;
                            // 2--说明这个事件后续的逻辑无法完成，且后续逻辑也不需要处理了,退出整个逻辑，等待下一个事件过来;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        #region 根据按下处的Shape情况来设置相应的状态
                        // Only a single-touch press can pick an annotation to drag; the hit test
                        // runs at the press position.
                        if (e.TouchCount == 1)
                        {
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            uint shapeId = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, 50, 0);
                            if (shapeId > 0)
                            {
                                SShape shape = sviewControl.NativeShapeManager.GetShape(shapeId);
                                if (shape is SAnnotation)
                                {
                                    _touchDownSelectedShape = shape as SAnnotation;
                                    _touchDownSelectedShape?.SetGap(_priDragX);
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
                        #endregion
                    }
                    break;
                // Moves while an annotation is pressed drag it and return 1 before the click check
                // runs.
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        if (_touchDownSelectedShape != null)
                        {
                            //说明要执行拖拽动作
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                            sviewControl.Refresh();
                            //拖拽动作处理完成后，就直接退出了
                            return 1;
                        }
                        else
                        {
                            MouseEventArgs eventArgs = e.MouseEvent;
                            // With no shape pressed and all mouse buttons released, the move is a
                            // hover: the view is refreshed and OnPreSelected supplies the result.
                            if (eventArgs.LeftButton == System.Windows.Input.MouseButtonState.Released &&
                               eventArgs.MiddleButton == System.Windows.Input.MouseButtonState.Released &&
                               eventArgs.RightButton == System.Windows.Input.MouseButtonState.Released)
                            {
                                sviewControl.Refresh();
                                return OnPreSelected(sender, e);
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    // Release ends any press on an annotation, so later moves no longer drag it.
                    _touchDownSelectedShape = null;
                    break;
            }
            #region 如果是拖动操作结束,则不执行后续操作
            if (_onDrag == true)
            {
                _onDrag = false;
                return 1;
            }
            #endregion
            // Presses and moves return 2 here, because IsSingleClick is true only on a release
            // that followed a single-touch press without moving the limit distance.
            if (!this.IsSingleClick(e))
            {
                //如果不是单击事件，则后续的操作都没有办法执行了
                return 2;
            }

            float screenX = e.X;
            float screenY = e.Y;
            // A click on an existing annotation selects it and returns 1, stopping placement. A
            // click on empty space clears the measure selection and returns 0, so placement goes
            // on.
            uint selectedShapeID = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_ANNOTATION, 0);
            if (selectedShapeID > 0)
            {
                SShape selectedShape = sviewControl.NativeShapeManager.GetShape(selectedShapeID);
                if (selectedShape != null)
                {
                    sviewControl.Selector.AddShape(selectedShape);
                    retFlag = 1;
                }
            }
            else
            {
                sviewControl.GetMeasureManager().ClearSelected();
            }

            return retFlag;
        }

        /// <summary>
        /// Hover hook for derived commands; this version returns 1, so a hover counts as handled.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            int retFlag = 1;
            SAnnotation annotation = Annotation;

            return retFlag;
        }

        protected bool IsSingleClick(SMotionEvent e)
        {
            bool retFlag = false;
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
                    // A move of the limit distance or more on either axis cancels the click. With
                    // a limit of 5, a press at (100,100) followed by a move to (104,106) is no
                    // longer a click.
                    uint Limit = SParameters.GetLimitDistance();
                    if (Math.Abs(e.X - _previousX) >= Limit || Math.Abs(e.Y - _previousY) >= Limit)
                    {
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (_clickflag == true)
                    {
                        retFlag = true;
                    }
                    // Cleared on every release, so the next click needs a fresh press.
                    _clickflag = false;
                    break;
            }

            return retFlag;
        }

        /// <summary>
        /// 获得是否使用特征点标志
        /// </summary>
        /// <returns></returns>
        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }

        /// <summary>
        /// 设置使用特征点标志
        /// </summary>
        /// <param name="useFeaturePnt"></param>
        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            _useFeaturePnt = useFeaturePnt;
        }

        /// <summary>
        /// Feature points are tried first when isFerture is set, then design points on the model;
        /// the result is 0 when neither is hit.
        /// </summary>
        public UInt32 SelectedPnt(float x, float y, bool isFerture)
        {
            UInt32 selected = 0;
            //预选择特征点
            if (isFerture)
            {
                selected = sviewControl.GetNViewer().SelectTempShape(x, y, (int)MIROVIA.SView.Base.Interaction.INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_FEATURE, 0);
            }
            //预选择模型点
            if (selected <= 0)
            {
                selected = sviewControl.GetNViewer().SelectTempShape(x, y, (int)MIROVIA.SView.Base.Interaction.INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT, 0);
            }
            return selected;
        }

        private void CancelCommand()
        {
            this.Close();
        }
        public override void Close()
        {
            base.Close();

            // Temporary shapes are removed after the base close and before the refresh, so the
            // refreshed view no longer shows them.
            ClearTmpSource();

            Annotation.ClearTmpPoint();
            sviewControl.Refresh();

            this.AddPageToPane(null, "WorkshopsPage");

            // An empty prompt clears the process bar text.
            EditProcessDelegate("");

            sviewControl.SectionManager.SetSectionSelectable(true);
        }

        /// <summary>
        /// Removes the viewer shape recorded as the first anchor's shape. A null annotation, a
        /// non-base type or an id of 0 leaves the viewer unchanged.
        /// </summary>
        private void ClearTmpSource()
        {
            if (Annotation == null)
            {
                return;
            }
            if (Annotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
            {
                uint tmpPointID = Annotation.GetFirstShape();
                if (tmpPointID > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(tmpPointID);
                }
            }
        }

        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Plain assignment, so each call replaces the previous handler instead of adding one.
            EditProcessDelegate = eventHandler;
        }
    }
}
