/*
 * Drives a two-click flow for adding annotations in the viewer. OnTouchHandle first lets
 * ProcessEditAndDrag handle edits and drags of existing notes. Otherwise it routes the click by
 * the current annotation's type to the text-note steps or the sequence-number steps. The shared
 * field noteStep is 0 while waiting for a first click on a model point and 1 while waiting for the
 * second click that places the label. FinishCreate styles, creates and registers the annotation
 * and resets noteStep to 0. On success the caller exports the new note's JSON to the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using M3DCLI;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MIROVIA.SView.Base.Extern;
using System.IO;
using MIROVIA.SView.Base.Utils;
using SyriNex;

namespace MIROVIA.SView.Base.NoteCommand
{
    /// <summary>
    /// AnnotationCommand class
    /// </summary>
    /// 文字标注命令
    public class AnnotationCommand : SNoteCommand
    {
        /// <summary>
        /// Values are passed to MeasureTipType to choose the on-screen prompt; COMPLETER_STEP takes
        /// the implicit value 3.
        /// </summary>
        public  enum OperateTipType
        {
            FIRST_STEP  = 1,   //选择第一角点
            SECOND_STEP = 2, //选择第二角点
            COMPLETER_STEP
        };

        /// <summary>
        /// execute async
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 退出
        /// </summary>
        public override void Close()
        {
            // Temporary shape and points are discarded before noteStep is reset, so reopening the
            // command starts again at the first click.
            ClearTmpSource();
            CurAnnotation.ClearTmpPoint();
            noteStep = 0;
            base.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationCommand"/> class.
        /// </summary>
        /// <param name="sviewControl"></param>
        public AnnotationCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            // Marks this command as one that adds notes.
            SetCommandType(NoteCommandType.NOTE_ADD);
        }

        /// <summary>
        /// ontouch event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnTouchHandle(Object sender, SMotionEvent e)
        {

            // With no current annotation the method returns false and leaves the event unhandled.
            bool isProcess = false;
            var tmpresnote = CurAnnotation;

            if (tmpresnote == null)
            {
                return isProcess;
            }

            //标注类型
            var annotationType = tmpresnote.GetAnnotationType();
            
            //是否选中，选中则拖动
            var editOrDrag = ProcessEditAndDrag(sender, e);
            //拖动标
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged)
            {
                // ValueChanged means an existing note was edited or moved, so the event is
                // consumed and no creation step runs.
                return true;
            }
            //用户左键按着拖动
            if (editOrDrag == (int)SViewControl.DragMask.Dragging)
            {
                // While the user is dragging, false is returned so the event is not treated as
                // handled.
                return false;
            }

            // Only base and order annotation types advance creation; any other type returns false.
            if (annotationType == SAnnotation.ANNOTATION_TYPE_BASE)
            {
                //标注
                AnnotationSteps(e);
                isProcess = true;
            }

            else if (annotationType == SAnnotation.ANNOTATION_TYPE_ORDER)
            {
                //序号
                SequenceNumberStep(e);
                isProcess = true;
            }
            return isProcess;

        }

        /// <summary>
        /// Annotation Steps
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void AnnotationSteps(SMotionEvent e)
        {
            // noteStep values other than 0 or 1 make this a no-op.
            if (noteStep == 0)
            {
                AnnotationStep0(e);
            }
            else if (noteStep == 1)
            {
                AnnotationStep1(e);
            }
        }

        /// <summary>
        ///用户选择第一角点
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void AnnotationStep0(SMotionEvent e)
        {
            // The anchor is stored even when nothing is picked; id 0 means no point was hit, so
            // noteStep stays 0 and the next click overwrites the anchor.
            uint id = 0;
            float pointX = e.X;
            float pointY = e.Y;
            CurAnnotation.SetFirstAnchorX(pointX);
            CurAnnotation.SetFirstAnchorY(pointY);
            id = SelectedPnt(pointX, pointY, IsUseFeaturePnt());
            if (id != 0)
            {
                CurAnnotation.SetFirstShape(id);
                // A point was hit, so the prompt switches to the second step and the next click
                // goes to AnnotationStep1.
                sviewControl.MeasureTipType((int)OperateTipType.SECOND_STEP);//第二步
                noteStep++;

            }

        }

        /// <summary>
        /// 用户选择第二角点
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void AnnotationStep1(SMotionEvent e)
        {
            float pointX = e.X; //鼠标位置
            float pointY = e.Y;
            float imageX = 0;
            float imageY = pointY;
            CurAnnotation.SetSecondAnchorX(pointX);
            CurAnnotation.SetSecondAnchorY(pointY);
            CurAnnotation.CreateSecondPoint();
            // The label is put 50 pixels past the second click, on the side away from the first
            // anchor, at the click's Y. Example: first anchor X=200 and click X=300 gives
            // imageX=350; click X=100 gives 50.
            if (pointX > CurAnnotation.GetFirstAnchorX())
            {
                imageX = pointX + 50;
            }
            else if (pointX < CurAnnotation.GetFirstAnchorX())
            {
                imageX = pointX - 50;
            }
            else
            {
                // If both X values are equal, the half of the control holding the click decides.
                // With width 800, X=400 satisfies 400 <= 400 and gives 450. width/2 is integer
                // division, so a width of 801 also gives 400.
                int width = (int)sviewControl.Width;
                if (pointX <= width / 2)
                {
                    imageX = pointX + 50;
                }
                else
                {
                    imageX = pointX - 50;
                }
            }
            CurAnnotation.SetThirdAnchorX(imageX);
            CurAnnotation.SetThirdAnchorY(imageY);
            // The note is finished with the user's text, or the input is cancelled.
            GetInputText();

        }

        /// <summary>
        /// Sequence Number Step
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void SequenceNumberStep(SMotionEvent e)
        {
            // This follows the same step dispatch as AnnotationSteps, but for sequence-number
            // annotations.
            if (noteStep == 0)
            {
                SequenceNumberStep0(e);
            }
            else if (noteStep == 1)
            {
                SequenceNumberStep1(e);
            }
        }

        /// <summary>
        ///用户选择第一角点
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void SequenceNumberStep0(SMotionEvent e)
        {
            // Picking the first point works exactly as in AnnotationStep0.
            uint id = 0;
            float pointX = e.X;
            float pointY = e.Y;
            CurAnnotation.SetFirstAnchorX(pointX);
            CurAnnotation.SetFirstAnchorY(pointY);
            id = SelectedPnt(pointX, pointY, IsUseFeaturePnt());
            if (id != 0)
            {
                CurAnnotation.SetFirstShape(id);
                sviewControl.MeasureTipType((int)OperateTipType.SECOND_STEP);//第二步
                noteStep++;

            }

        }

        /// <summary>
        /// 用户选择第二角点
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void SequenceNumberStep1(SMotionEvent e)
        {
            float pointX = e.X; //鼠标位置
            float pointY = e.Y;
            float imageX = 0;
            float imageY = pointY;
            CurAnnotation.SetSecondAnchorX(pointX);
            CurAnnotation.SetSecondAnchorY(pointY);
            CurAnnotation.CreateSecondPoint();
            if (pointX > CurAnnotation.GetFirstAnchorX())
            {
                imageX = pointX + 50;
            }
            else if (pointX < CurAnnotation.GetFirstAnchorX())
            {
                imageX = pointX - 50;
            }
            else
            {
                int width = (int)sviewControl.Width;
                if (pointX <= width / 2)
                {
                    imageX = pointX + 50;
                }
                else
                {
                    imageX = pointX - 50;
                }
            }
            CurAnnotation.SetThirdAnchorX(imageX);
            CurAnnotation.SetThirdAnchorY(imageY);
            // The number is padded with a space on each side. The prompt returns to the first step
            // whether or not creation succeeded.
            FinishCreate(" " + GetModelOrder().ToString() + " ");
            sviewControl.MeasureTipType((int)OperateTipType.FIRST_STEP);//第一步

            // Only a note that was created is exported, through the sequence-specific callback.
            if (lastCreateSucceeded)
                sviewControl.GetSequenceNoteXmlValue(GetNoteJson());
        }

        /// <summary>
        /// Get Model Order
        /// </summary>
        /// <returns></returns>
        private int GetModelOrder()
        {
            // The default of 1 is kept when there are no order annotations (Last throws) or the
            // text does not parse. Convert.ToInt32 accepts surrounding spaces, so the stored text
            // " 3 " gives 4. The last entry the manager returns is used, not the largest number.
            int order = 1;
            List<SAnnotation> orders = new List<SAnnotation>();
            sviewControl.AnnotationManager.GetAnnotationByType(SAnnotation.ANNOTATION_TYPE_ORDER, ref orders);
            try
            {
                order = Convert.ToInt32(orders.Last().GetText()) + 1;
            }
            catch (System.Exception)
            {
            }

            return order;
        }

        /// <summary>
        /// 获取输入文字
        /// </summary>
        private void GetInputText()
        {
            // A null result is treated as a cancelled input. Temporary points and shapes are then
            // cleared and a fresh annotation is prepared.
            string text = (sviewControl).MeasureTextNoteStr();
            text = StringHelper.DefaultToUtf8(text);
            if (text != null)
            {
                FinishCreate(text);
                if (lastCreateSucceeded)
                    sviewControl.GetNoteXmlValue(GetNoteJson());
            }
            else
            {
                CurAnnotation.ClearTmpPoint();
                ClearTmpSource();
                ExecuteNew();
                noteStep = 0;
            }

        }

        /// <summary>
        /// Get Note xml
        /// </summary>
        /// <returns></returns>
        private string GetNoteJson()
        {
            // The last entry of Annotations is serialized. The callers run this right after
            // FinishCreate's Add, expecting that entry to be the new note.
            SNoteWriter writer = new SNoteWriter(sviewControl.NoteManager, sviewControl.ReadFilePath);

            ////暂时改为数组的方式，一次导出一个注释
            return writer.GetSingleObject((sviewControl.AnnotationManager.Annotations).Last()).ToString();
        }

        /// <summary>
        /// FinishCreate sets this flag, and callers read it to decide whether to export JSON.
        /// </summary>
        private bool lastCreateSucceeded;

        /// <summary>
        /// finish create
        /// </summary>
        /// <param name="text"></param>
        private void FinishCreate(string text)
        {
            // The fill is opaque white and the frame opaque black; leader line, envelope and stub
            // are on, and the note is left unfixed.
            Color fillColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            Color frameColor = new Color(0.0F, 0.0F, 0.0F, 1.0F);
            CurAnnotation.SetText(text);
            CurAnnotation.SetFillColor(fillColor);
            CurAnnotation.SetFrameColor(frameColor);
            CurAnnotation.SetHaveLenderLine(true);
            CurAnnotation.SetHaveEnvelope(true);
            CurAnnotation.SetHaveStub(true);
            CurAnnotation.SetFixed(false);
            lastCreateSucceeded = CurAnnotation.Create();
            if (lastCreateSucceeded)
            {
                // GUID and author are assigned only after Create succeeds; a missing ComputerName
                // variable leaves the author null.
                CurAnnotation.SetGUID(Guid.NewGuid().ToString());
                CurAnnotation.SetAuthor(Environment.GetEnvironmentVariable("ComputerName"));
                sviewControl.AnnotationManager.Add(CurAnnotation);
                //添加到关联的ModelView
                SModelView mView = sviewControl.GetCurrentModelView();
                if (mView != null)
                {
                    // The note id is linked to the current model view only when that view reports
                    // it needs updating.
                    if (mView.GetUpDataModelState())//当前视图需要更新标注
                    {
                        mView.AddNoteId((int)CurAnnotation.GetCreateID());
                    }
                }
                sviewControl.Refresh();
                ClearTmpSource();
                CurAnnotation.ClearTmpPoint();
                // ExecuteNew prepares the next annotation, so the next click starts a new note.
                ExecuteNew();
            }

            // noteStep is reset even when Create fails; in that case the temporary shape and
            // points are not cleared here.
            noteStep = 0;

        }

        /// <summary>
        /// ClearTmpSource
        /// </summary>
        private void ClearTmpSource()
        {
            if (CurAnnotation == null)
                return;
            // Only base-type annotations have a temporary first shape to remove from the native
            // viewer; an id of 0 means there is none.
            if (CurAnnotation.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_BASE)
            {
                uint firstShapeNativeId = CurAnnotation.GetFirstShape();
                if (firstShapeNativeId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(firstShapeNativeId);
                }
            }
        }

    }
}
