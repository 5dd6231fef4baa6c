/*
 * Handles taps while placing a text note. The first tap that hits a shape anchors the note beside
 * the tap and asks the view control for the note text. The command then either creates, registers
 * and saves the note, or cancels when no text comes back. Each path ends with Close, which removes
 * the picked temporary shape, and ExecuteNew, which starts a fresh command for the next note.
 */
using System;
using MIROVIA.SView.Base.MeasureCommand;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.IO;

namespace MIROVIA.SView.Base.NoteCommand {
    /// <summary>
    /// 文字批注
    /// </summary>
    public class TextNoteCommand : SMeasureCommand {

        public TextNoteCommand(SViewControl sviewControl) : base(sviewControl) {
            SetCommandType(MeasureCommandType.MEASURE_TEXT_NOTE);
        }

        /// <summary>
        /// Edit and drag handling runs first: a changed value consumes the event and an ongoing
        /// drag returns false. Only a current text note reaches placement.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e) {
            bool ret = false;

            int editOrDrag = ProcessEditAndDrag(sender, e);
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged) {
                return true;
            } else if (editOrDrag == (int)SViewControl.DragMask.Dragging) {
                return false;
            }

            SMeasure Measure = this.Measure;  
            if (null == Measure) return false;

            if (SMeasure.MEASURE_TEXT_NOTE == Measure.GetMeasureType()) {
                this.TextNote(e);
                ret = true;
            }

            return ret;
        }

        private void TextNote(SMotionEvent e) {
            if (this.measureStep == 0) {
                this.TextNoteStep0(e);
            }
        }

        private void TextNoteStep0(SMotionEvent e) {
            STextNote textNote = (STextNote)this.Measure;
            UInt32 ret = 0;

            float x = e.X;
            float y = e.Y;

            // 0 means the tap selected nothing, so the event is ignored and no text is requested.
            ret = this.SelectedPnt(x, y, this.IsUseFeaturePnt());
            if (ret != 0) {
                int height = (int)sviewControl.Height;
                textNote.SetAnchorX(x);
                // With height 800, a tap at y 300 gives an anchor of 250 and a tap at y 500 gives
                // 600.
                if (y < height / 2) {
                    textNote.SetAnchorY(y - 50);
                }  else  {
                    textNote.SetAnchorY(y + 50 + 50);
                }
                textNote.SetFirstShape(ret);
                this.GetNoteText();
            }
        }



        private void GetNoteText() {
            string noteText = sviewControl.MeasureTextNoteStr();
            noteText = MIROVIA.SView.Base.Utils.StringHelper.DefaultToUtf8(noteText);  // 输入框以Default编码编写，winform界面以及控件默认为utf8编码
            // A null text is treated as a cancelled input and ends the command without creating
            // the note.
            if (noteText != null) {
                SMeasure measure = this.Measure;  
                STextNote textNote = (STextNote)measure;

                string userName = sviewControl.GetMeetingName();
                // The meeting name is the author; an empty name falls back to the machine name.
                userName = userName.Equals("") ? System.Environment.MachineName : userName;
                textNote.SetText(noteText);
                textNote.SetAuthor(userName);
                textNote.SetCreateDate();
                textNote.SetIsOwnCreate(true);// 自己创建的批注
                // When native creation fails, nothing is registered and the command stays open.
                if (measure.Create()) {
                    this.sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                    string result = textNote.GetNoteXmlValue();
                    this.sviewControl.GetNoteXmlValue(result);
                    sviewControl.Refresh();
                    this.measureStep = 0;
                    this.SaveMeasure(measure);
                    this.Close();
                    this.ExecuteNew();
                }
            } else {
                CancelNote();
            }
        }

        /// <summary>
        /// Closes without saving, then starts a new command so the next tap can place another note.
        /// </summary>
        private void CancelNote() {
            this.Close();
            this.ExecuteNew();
        }



        public override void Close() {
            base.Close();
            ClearTmpSource();
        }

        /// <summary>
        /// Resets the step and removes the tap-selected shape of a text note; ID 0 means none was
        /// selected.
        /// </summary>
        private void ClearTmpSource() {
            SMeasure measure = this.Measure;
            this.measureStep = 0;
            if (null == measure) return;
            if (measure.GetMeasureType() == SMeasure.MEASURE_TEXT_NOTE) {
                if (measure is STextNote) {
                    UInt32 shapeId = ((STextNote)measure).GetFirstShape();
                    if (shapeId > 0) {
                        this.sviewControl.GetNViewer().RemoveShape(shapeId);
                    }
                }
            }
        }
    }
}
