/*
 * Deletes annotations from the current view by a semicolon-separated list of IDs, each deletion
 * optionally as its own undo step. For each found annotation, DeleteNote reports the removal to
 * the TeamworkPage pane before deleting it from the annotation manager. An unknown ID makes the
 * overall result false but does not stop the remaining IDs. OnExecute stores that result in Result
 * and closes the command.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;

namespace MIROVIA.SView.Plugin.SignCommand
{
    class API_DeleteNoteCommand : SAsyncCommand
    {

        #region 属性
        /// <summary>
        /// 模型ID以;分割
        /// </summary>
        public String NoteIDs { get; set; }

        /// <summary>
        /// 撤销
        /// </summary>
        public Boolean Undo { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public Boolean Result { get; set; }
        #endregion

        private SViewControl sviewControl;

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

            Result = DeleteNote();

            this.Close();
        }

        /// <summary>
        /// Returns false at once when there is no view; otherwise false only if at least one ID was
        /// not found.
        /// </summary>
        private Boolean DeleteNote()
        {
            if (sviewControl == null)
            {
                return false;
            }
            // A literal ";" split: "12;;34;" gives "12", "", "34", "". The empty tokens are
            // skipped, so only 12 and 34 are processed.
            String[] noteIDs = System.Text.RegularExpressions.Regex.Split(NoteIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // A local that hides the Result property; OnExecute copies the returned value into the
            // property.
            Boolean Result = true;
            foreach (String s in noteIDs)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    // Each non-empty token must be a decimal UInt64; UInt64.Parse throws on
                    // anything else.
                    SAnnotation serverItem = sviewControl.AnnotationManager.GetAnnotation(UInt64.Parse(s));
                    if (serverItem == null)
                    {
                        Result = false;
                        continue;
                    }

                    int annotationType = serverItem.GetAnnotationType();
                    UnDoCLI.CLIUnDoRecorder unDoRecord = sviewControl?.GetUnDoRecorder();
                    // The undo step begins and notes the annotation while it still exists. It ends
                    // only after the deletion below, so each ID becomes a separate undo step.
                    if (Undo)
                    {
                        unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_DeleteAnnotation") + "-" + serverItem.GetText());
                        unDoRecord.DeleteAnnotation(serverItem);
                    }
                    // The pane is told of the removal before the annotation is deleted, while the
                    // object is still valid. Types other than 0, 1 and 2 get no pane entry.
                    if (annotationType == 0)
                    {
                        this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", serverItem, MosChangeType.MREO_REMOVE);
                    }
                    else if (annotationType == 1)
                    {
                        this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Component"), "", serverItem, MosChangeType.MREO_REMOVE);
                    }
                    else if (annotationType == 2)
                    {
                        this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Number"), "", serverItem, MosChangeType.MREO_REMOVE);
                    }

                    // Deletes by the annotation's create ID, read from the object, rather than by
                    // the parsed token.
                    sviewControl.AnnotationManager.DeleteAnnotation(serverItem.GetCreateID());


                    if (Undo)
                    {
                        unDoRecord.EndRecord(true);
                    }
                }
            }
            return Result;
        }
    }
}
