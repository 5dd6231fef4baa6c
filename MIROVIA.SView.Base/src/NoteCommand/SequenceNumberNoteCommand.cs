/*
 * Handles taps while placing a sequence-number note. The first tap that hits a shape fixes the
 * note anchor near the tap and takes the next number from a counter shared by all instances. The
 * note is then created, registered and saved, and the command closes and starts afresh for the
 * next note. Close removes the picked temporary shape from the viewer.
 */
using System;
using MIROVIA.SView.Base.MeasureCommand;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.IO;

namespace MIROVIA.SView.Base.NoteCommand {
    /// <summary>
    /// 序列编号点
    /// </summary>
    public class SequenceNumberNoteCommand : SMeasureCommand {
        #region  member vars

        private string noteText;
        /// <summary>
        /// Static, so numbering continues across command instances; each new note gets this value
        /// plus one.
        /// </summary>
        private static int lastBeginNum;
        private static int counter;


        #endregion

        public SequenceNumberNoteCommand(SViewControl sviewControl)
            : base(sviewControl) {
            SetCommandType(MeasureCommandType.MEASURE_SEQUENCE_NUM);
        }

        /// <summary>
        /// Edit and drag handling runs first: a changed value consumes the event and an ongoing
        /// drag returns false. Only a current sequence-number measure goes on to placement.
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

            if (SMeasure.MEASURE_SEQUENCE_NUMBER_NOTE == Measure.GetMeasureType()) {
                this.SequenceNumberNote(e);
                ret = true;
            }

            return ret;
        }

        private void SequenceNumberNote(SMotionEvent e) {
            if (this.measureStep == 0) {
                this.SequenceNumberNoteStep0(e);
            }
        }

        private void SequenceNumberNoteStep0(SMotionEvent e) {
            SSequenceNumberNote textNote = (SSequenceNumberNote)this.Measure;
            UInt32 ret = 0U;

            float x = e.X;
            float y = e.Y;
            // A return of 0 means the tap hit nothing, and the tap is ignored.
            ret = this.SelectedPnt(x, y, this.IsUseFeaturePnt());
            if (ret != 0U) {
                int height = (int)sviewControl.Height;
                textNote.SetAnchorX(x);
                // The anchor offset depends on which side of half the control height (integer
                // division) the tap falls. With height 800, a tap at y 300 anchors at 250 and a
                // tap at y 500 anchors at 600.
                if (y < height / 2) {
                    textNote.SetAnchorY(y - 50);
                } else {
                    textNote.SetAnchorY(y + 100);
                }
                textNote.SetFirstShape(ret);
                this.GetSequenceNumber();
            }
        }
        private void GetSequenceNumber() {
            noteText = "";
            noteText = CreateSequenceNumber(0);
            this.SequenceNumberNoteStep2();
        }

        private void SequenceNumberNoteStep2() {
            SMeasure measure = this.Measure;
            SSequenceNumberNote sequenceNumberNote = (SSequenceNumberNote)measure;

            {
                sequenceNumberNote.SetText(noteText);
                sequenceNumberNote.SetAuthor(System.Environment.MachineName);
                sequenceNumberNote.SetCreateDate();
                // When native creation fails, nothing is registered and the command stays open for
                // another tap.
                if (measure.Create()) {
                    this.sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                    string result = sequenceNumberNote.GetNoteXmlValue();
                    this.sviewControl.GetSequenceNoteXmlValue(result);
                    this.measureStep = 0;
                    // Close and ExecuteNew run after saving, so the next tap starts a new note
                    // with a new number.
                    this.SaveMeasure(measure);
                    this.Close();
                    this.ExecuteNew();
                }
            }
        }

        /// <summary>
        /// Increments the shared counter and returns it as text, so after SetLastBeginNum(4) the
        /// next notes read "5", then "6".
        /// </summary>
        private string CreateSequenceNumber(int beginNum) {
            lastBeginNum++;
            return "" + lastBeginNum;
        }

        /// <summary>
        /// Sets the base for numbering; the next note created receives this value plus one.
        /// </summary>
        public static void SetLastBeginNum(int lastBeginnum) {
            lastBeginNum = lastBeginnum;
        }

        public static void SetCounterZero() {
            counter = 0;
        }

        public override void Close() {
            base.Close();
            ClearTmpSource();
        }

        /// <summary>
        /// Resets the step and, for a sequence-number note, removes the shape whose ID the tap
        /// selection returned; an ID of 0 means nothing was picked.
        /// </summary>
        private void ClearTmpSource() {
            SMeasure measure = this.Measure;
            this.measureStep = 0;
            if (null == measure) return;
            if (measure.GetMeasureType() == SMeasure.MEASURE_SEQUENCE_NUMBER_NOTE) {
                if (measure is SSequenceNumberNote) {
                    UInt32 shapeId = ((SSequenceNumberNote)measure).GetFirstShape();
                    if (shapeId > 0) {
                        this.sviewControl.GetNViewer().RemoveShape(shapeId);
                    }
                }
            }
        }
    }
}
