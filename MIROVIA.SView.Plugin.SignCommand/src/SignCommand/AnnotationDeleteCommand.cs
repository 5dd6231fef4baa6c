/*
 * Deletes every selected annotation in the current view, each as its own committed undo step. Each
 * removal is reported to the TeamworkPage pane under a category chosen by annotation type, before
 * the annotation is deleted from the annotation manager. AnnotationType exposes the type of the
 * last annotation processed. The command closes after the pass, even when nothing was deleted.
 */
using System;
using System.Collections.Generic;
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.SignCommand
{
    class AnnotationDeleteCommand : SAsyncCommand
    {
        /// <summary>
        /// Stays -1 until an annotation is processed. Because the loop runs downward, it ends
        /// holding the type of the selected annotation with the lowest index.
        /// </summary>
        private int _annotationType = -1;

        private SViewControl sviewControl;

        public AnnotationDeleteCommand()
        {
        }

        public int AnnotationType
        {
            get
            {
                return _annotationType;
            }
            set
            {
                this._annotationType = value;
            }
        }

        protected override void OnAsyncExecute(String[] args)
        {
            return;
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            List<SShape> selectShapes = sviewControl.Selector.GetShapes();
            for (int i = selectShapes.Count - 1; i >= 0; i--)
            {
                SShape shape = selectShapes[i];
                if (shape != null)
                {
                    // Exact runtime type comparison: a shape whose type derives from SAnnotation
                    // is skipped, not deleted.
                    if (shape.GetType() == typeof(SAnnotation))
                    {
                        SAnnotation temp = shape as SAnnotation;
                        _annotationType = temp.GetAnnotationType();
                        // Each annotation gets a complete undo step, begun and ended before the
                        // pane notification and the actual deletion.
                        UnDoCLI.CLIUnDoRecorder unDoRecord = sviewControl?.GetUnDoRecorder();
                        unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_DeleteAnnotation") + "-" + temp.GetText());
                        unDoRecord.DeleteAnnotation(temp);
                        unDoRecord.EndRecord(true);

                        if(_annotationType == 0)
                        {
                            this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", temp, MosChangeType.MREO_REMOVE);
                        }
                        else if(_annotationType == 1)
                        {
                            this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Component"), "", temp, MosChangeType.MREO_REMOVE);
                        }
                        else if(_annotationType == 2)
                        {
                            this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Number"), "", temp, MosChangeType.MREO_REMOVE);
                        }

                        // Removal is by create ID, after the pane has been told about the object.
                        sviewControl.AnnotationManager.DeleteAnnotation(temp.GetCreateID());
                    }
                }
            }

            this.Close();
        }
    }
}
