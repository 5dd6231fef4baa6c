/*
 * Changes the text and colors of one existing annotation, found by ID in the current view. Only
 * the values the caller set are applied: empty text and null colors leave the annotation's own
 * values in place. The ModifyInfo result decides whether the pane is notified, the view refreshed,
 * and how an optional undo step is ended. That result is also stored in Result.
 */
using System;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

using M3DCLI;
using SyriNex;


namespace MIROVIA.SView.Plugin.SignCommand
{
    class API_EditNoteCommand : SAsyncCommand
    {
        #region 属性
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public Color FrameColor { get; set; }

        /// <summary>
        /// 文本边框填充色及引出线颜色
        /// </summary>
        public Color FillColor { get; set; }

        /// <summary>
        /// 撤销
        /// </summary>
        public Boolean Undo { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public Boolean Result { get; set; }
        #endregion

        /// <summary>
        /// These defaults mean "no change": EditAnnotation skips empty Text and null colors, so a
        /// caller can set just one field.
        /// </summary>
        public API_EditNoteCommand()
        {
            Text = "";
            FrameColor = null;
            FillColor = null;
        }

        /// <summary>
        /// 命令在子线程中的执行动作
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAsyncExecute(String[] args)
        {
            return;
        }


        /// <summary>
        /// 命令执行
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            Result = EditAnnotation();
            this.Close();
        }

        private SViewControl sviewControl;
        private Boolean EditAnnotation()
        {
            // No view or annotation manager means nothing is edited and the result is false.
            if (sviewControl == null || sviewControl.AnnotationManager == null)
            {
                return false;
            }
            // ID is cast to UInt64 for the lookup; an unknown ID returns false before any undo
            // step is begun.
            SAnnotation annotation = sviewControl.AnnotationManager.GetAnnotation((UInt64)ID);
            if (annotation == null)
            {
                return false;
            }

            UnDoCLI.CLIUnDoRecorder unDoRecord = sviewControl?.GetUnDoRecorder();
            if (Undo)
            {
                // The undo step starts, and EditAnnotation is called, before any setter runs, so
                // the step name carries the old text.
                unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_EditAnnotation") + "-" + annotation.GetText());
                unDoRecord.EditAnnotation(annotation);
            }
            if (!Text.Equals(""))
            {
                annotation.SetText(Text);
            }
            if (FillColor != null)
            {
                annotation.SetFillColor(FillColor);
            }
            if (FrameColor != null)
            {
                annotation.SetFrameColor(FrameColor);
            }
            // One outcome drives the pane notification, the refresh, the undo step's end and the
            // return value. The pane category is always the annotation category, whatever the
            // annotation type.
            Boolean modified = annotation.ModifyInfo();
            if (modified)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", annotation, MosChangeType.MREO_MODIFY);

                sviewControl.Refresh();
            }

            if (Undo)
            {
                unDoRecord.EndRecord(modified);
            }
            return modified;
        }
    }
}
