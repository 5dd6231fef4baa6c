/*
 * Handles a tap while placing a voice note. The tap position becomes the anchor, the note is
 * created, and a recording path under the application folder is built from the note's GUID. The
 * view control is then asked to record into that path. A null result deletes the note; otherwise
 * the note is registered, given the returned file and saved, and the command closes and restarts
 * for the next note.
 */
using System;
using MIROVIA.SView.Base.MeasureCommand;
using M3DCLI;
using System.IO;

namespace MIROVIA.SView.Base.NoteCommand
{
    /// <summary>
    /// 语音批注
    /// </summary>
    public class VoiceNoteCommand : SMeasureCommand
    {

        public VoiceNoteCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_VOICE_NOTE);
        }

        /// <summary>
        /// Edit and drag handling comes first. Only a current voice-note measure is placed, and
        /// unlike the text and sequence-number commands, no shape has to be hit.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;

            int editOrDrag = ProcessEditAndDrag(sender, e);
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged)
            {
                return true;
            }
            else if (editOrDrag == (int)SViewControl.DragMask.Dragging)
            {
                return false;
            }

            SMeasure Measure = this.Measure;  //<! 获得当前正在进行的量测
            if (null == Measure) return false;

            if (SMeasure.MEASURE_VOICE_NOTE == Measure.GetMeasureType())
            {
                this.CreateVoiceNote(e);
                ret = true;
            }

            return ret;
        }

        private void CreateVoiceNote(SMotionEvent e)
        {
            if (this.measureStep == 0)
            {
                // The cast requires the current measure to be an SVoiceNote.
                SMeasure measure = (SMeasure)(SVoiceNote)this.Measure;
                measure.SetAnchorX(e.X);
                measure.SetAnchorY(e.Y);
                this.GetVoiceNote();
            }
        }


        private void GetVoiceNote()
        {
            SVoiceNote measure = (SVoiceNote)this.Measure;
            if (measure.Create())
            {
                string savePath;
                String noteVoiceFile = "";
                // 这个地方dll下创建data文件夹需要管理员权限创建文件夹路径
                string guid = measure.GetGUID();
                // Recordings go to data\temp\voiceData\ under the application base directory,
                // which is created when missing; for a GUID g the file is g.3gp there.
                savePath = AppDomain.CurrentDomain.BaseDirectory + "data\\temp\\voiceData\\";
                if (!Directory.Exists(savePath))
                {
                    System.IO.DirectoryInfo di = new DirectoryInfo(savePath);
                    di.Create();
                }
                noteVoiceFile = string.Format("{0}{1}.3gp", savePath, guid);
                measure.SetVoiceSavePath(noteVoiceFile);

                // A null answer is treated as a cancelled recording, and the note created above is
                // deleted.
                string audioSrc = this.sviewControl.MeasureVoiceNoteStr("record", noteVoiceFile);
                if (audioSrc == null)
                {
                   measure.Delete();
                    return;
                }
                
                // Registration, saving and restart happen only for a positive ID; otherwise the
                // command stays open.
                if (measure.GetID() > 0)
                {
                    this.sviewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
                    measure.SetVoicefile(audioSrc);
                    this.SaveMeasure(measure);
                    this.Close();
                    this.ExecuteNew();
                }
            }
            else
            {
                return;
            }
        }

        public override void Close()
        {
            base.Close();
            ClearTmpSource();
        }

        /// <summary>
        /// Only resets the step; unlike the text and sequence-number commands, no selected shape is
        /// removed here.
        /// </summary>
        private void ClearTmpSource()
        {
            this.measureStep = 0;
        }
    }
}
