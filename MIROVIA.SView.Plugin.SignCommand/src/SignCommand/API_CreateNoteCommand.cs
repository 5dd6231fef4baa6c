/*
 * Builds a viewer annotation from the public properties and adds it to the current view,
 * synchronously inside OnExecute. CreateNote creates the native object, binds it to the viewer and
 * applies every property. It commits them with ModifyObject and adds the annotation to the view's
 * annotation manager. It can then record an undo step and report the addition to the TeamworkPage
 * pane under a category chosen by annotation type. Callers read Result after execution, and the
 * command closes itself either way.
 */
using System;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

using M3DCLI;
using SyriNex;

namespace MIROVIA.SView.Plugin.SignCommand
{
    class API_CreateNoteCommand : SAsyncCommand
    {
        #region 属性

        /// <summary>
        /// 注释类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// 引出线
        /// </summary>
        public Boolean LeaderLine { get; set; }

        /// <summary>
        /// 包络盒
        /// </summary>
        public Boolean Envelope { get; set; }

        /// <summary>
        /// 包络插座
        /// </summary>
        public Boolean Stub { get; set; }

        /// <summary>
        /// 是否固定居中位值10:10:10
        /// </summary>
        public Boolean Fixed { get; set; }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public Color FrameColor { get; set; }

        /// <summary>
        /// 文本边框填充色及引出线颜色
        /// </summary>
        public Color FillColor { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 AnnotationPos { get; set; }

        /// <summary>
        /// 中心位置
        /// </summary>
        public Vector3 CenterPos { get; set; }

        /// <summary>
        /// 第三个位置
        /// </summary>
        public Vector2 BroadPos { get; set; }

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
        /// Set from the manager at the start of OnExecute; CreateNote reads it, so it must be
        /// assigned before CreateNote runs.
        /// </summary>
        private SViewControl _viewControl;

        /// <summary>
        /// Intentionally empty: nothing runs on the worker path, all work happens in OnExecute.
        /// </summary>
        protected override void OnAsyncExecute(String[] args)
        {
            return;
        }

        public override void OnExecute()
        {
            _viewControl = GetManager().GetSView();
            CreateNote();
            // Closes whether or not creation succeeded; Result tells the caller which happened.
            this.Close();
        }

        private void CreateNote()
        {
            SAnnotation annotation = new SAnnotation();
            // The native object is created first and bound to the viewer before any setter, so the
            // properties below apply to a live object in this view.
            annotation.CreateObject();
            annotation.SetView(_viewControl.GetNViewer());

            annotation.SetAnnotationType(Type);
            annotation.SetText(Text);
            annotation.SetHaveLenderLine(LeaderLine);
            annotation.SetHaveEnvelope(Envelope);
            annotation.SetHaveStub(Stub);
            annotation.SetFixed(Fixed);
            annotation.SetFrameColor(FrameColor);
            annotation.SetFillColor(FillColor);
            annotation.SetAnnotationPos(AnnotationPos);
            annotation.SetCenterPos(CenterPos);
            // Reads the flag back from the annotation rather than the Fixed property, so BroadPos
            // is applied only when the annotation reports fixed; otherwise BroadPos is ignored.
            if (annotation.GetFixed())
            {
                annotation.SetBroadPos(BroadPos);
            }
            // ModifyObject commits the settings. On failure the annotation is not added, recorded
            // for undo or sent to the pane, and Result is false.
            if (!annotation.ModifyObject())
            {
                Result = false;
                return;
            }
            _viewControl.AnnotationManager.Add(annotation);
            if (Undo)
            {
                // Recorded only after the annotation is in the manager, as one undo step named
                // with the localized prefix, "-", and the annotation text.
                UnDoCLI.CLIUnDoRecorder unDoRecord = _viewControl?.GetUnDoRecorder();
                unDoRecord.BeginRecord(ControlResource.FindString("UnDoName_CreateAnnotation") + "-" + annotation.GetText());
                unDoRecord.CreateAnnotation(annotation);
                unDoRecord.EndRecord(true);
            }
            // Type chooses the pane category: 0 annotation, 1 component, 2 number. Any other type
            // is still added and sets Result true, but gets no pane entry.
            if (annotation.GetAnnotationType() == 0)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", annotation, MosChangeType.MREO_ADD);
            }
            else if (annotation.GetAnnotationType() == 1)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Component"), "", annotation, MosChangeType.MREO_ADD);
            }
            else if (annotation.GetAnnotationType() == 2)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Number"), "", annotation, MosChangeType.MREO_ADD);
            }
            Result = true;
        }
    }
}
