/*
 * Edits the text and colors of the single selected type-0 annotation through an AnnotationControl
 * page in the WorkshopsPage pane. InitControl opens the page and subscribes PassResult, which the
 * control calls with a status and the edited data. On status 1, FinishEdit applies the data inside
 * an undo step and closes the command once ModifyInfo succeeds. Every close path goes through the
 * Close override, which also empties the pane page.
 */
using System;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.SignCommand
{
    public class AnnotationEditCommand : SAsyncCommand
    {
        private AnnotationControl _annotationControl;
        private SViewControl sviewControl;

        private SAnnotation annotation;

        protected override void OnAsyncExecute(String[] args)
        {
            return;
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
 
            InitControl();
        }

        private void InitControl()
        {
            // Uses only the selector's single shape; a non-annotation or an annotation whose type
            // is not 0 closes the command without showing the page.
            annotation = sviewControl.Selector.GetShape() as SAnnotation;
            if (annotation == null)
            {
                base.Close();
                return;
            }
            if (annotation.GetAnnotationType() != 0)
            {
                base.Close();
                return;
            }
            #region 控制界面布局
            // Created once per command instance and refilled from the selected annotation each
            // time InitControl runs.
            if (_annotationControl == null)
            {
                _annotationControl = new AnnotationControl();
            }
            _annotationControl.InitData(annotation);
            _annotationControl.ResultDelegate += PassResult;

            this.AddPageToPane(_annotationControl, "WorkshopsPage");
            #endregion
        }

        /// <summary>
        /// Status 0 cancels and 1 applies the data; any other status is ignored and the page stays
        /// open.
        /// </summary>
        private void PassResult(int status, AnnotationData data)
        {
            switch (status)
            {
                case 0:
                    CancelCommand();
                    break;
                case 1:
                    FinishEdit(data);
                    break;
            }
        }

        private void FinishEdit(AnnotationData data)
        {
            // The undo step begins before the setters, so its name uses the annotation's previous
            // text.
            UnDoCLI.CLIUnDoRecorder unDoRecord = sviewControl?.GetUnDoRecorder();
            unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_EditAnnotation") + "-" + annotation.GetText());
            unDoRecord.EditAnnotation(annotation);

            // Converts the pane's colors into viewer colors from their ScR, ScG, ScB, ScA
            // components, with alpha passed last.
            Color fillColor = new Color(data.FillColor.ScR, data.FillColor.ScG, data.FillColor.ScB, data.FillColor.ScA);
            Color frameColor = new Color(data.FrameColor.ScR, data.FrameColor.ScG, data.FrameColor.ScB, data.FrameColor.ScA);
            annotation.SetText(data.Text);
            annotation.SetFillColor(fillColor);
            annotation.SetFrameColor(frameColor);
            // When ModifyInfo returns false, the command and its page stay open, and the undo step
            // is ended with false.
            bool modified = annotation.ModifyInfo();
            if (modified)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", annotation, MosChangeType.MREO_MODIFY);

                sviewControl.Refresh();
                this.Close();
            }
            unDoRecord.EndRecord(modified);
        }

        private void CancelCommand()
        {
            this.Close();
        }

        /// <summary>
        /// Passing null for WorkshopsPage after the base close removes the edit page on every path:
        /// cancel, finish or early exit.
        /// </summary>
        public override void Close()
        {
            base.Close();

            this.AddPageToPane(null, "WorkshopsPage");
        }
    }
}
