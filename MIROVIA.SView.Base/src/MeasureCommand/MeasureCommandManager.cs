/*
 * Keeps one measure command per MeasureCommandType, like NoteCommandManager does for notes.
 * ExcuateCmmand makes the command of a type the current one, hands it a new measure of the given
 * native measure type (the wrapper class follows the command: distance, property, text note,
 * voice note or sequence number; the edit command works on existing measures and gets none) and
 * executes it. A command calls ExecuteNew after saving a measure, which comes back here for the
 * next measure of the same type.
 */
using System.Collections.Generic;
using M3DCLI;
using MIROVIA.SView.Base.NoteCommand;

namespace MIROVIA.SView.Base.MeasureCommand
{
    public class MeasureCommandManager
    {
        readonly Dictionary<int, SMeasureCommand> _commandsMap = new Dictionary<int, SMeasureCommand>();
        private SMeasureCommand _currentCommand;
        private SViewControl _sviewControl;

        public MeasureCommandManager(SViewControl sview)
        {
            _sviewControl = sview;
        }

        /// <summary>
        /// 获取当前的Command命令
        /// </summary>
        /// <returns></returns>
        public SMeasureCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        /// <summary>
        /// 执行测量命令
        /// </summary>
        /// <param name="measureCommandType">命令类型</param>
        /// <param name="measureType">测量类型(SMeasure.MEASURE_TYPE_XX)</param>
        public void ExcuateCmmand(MeasureCommandType measureCommandType, int measureType)
        {
            _currentCommand = GetCommand(measureCommandType);
            if (_currentCommand != null)
            {
                _sviewControl.GetCommandManager().AddCommand(_currentCommand);

                SMeasure measure = CreateMeasure(measureCommandType);
                if (measure != null)
                {
                    measure.SetMeasureType(measureType);
                    ((SViewShape)measure).SetView(_sviewControl.GetNViewer());
                }
                _currentCommand.Measure = measure;
                _currentCommand.MeasureCommandManager = this;
                _currentCommand.Execute();
            }
        }

        private SMeasure CreateMeasure(MeasureCommandType measureCommandType)
        {
            SMeasure measure = null;
            switch (measureCommandType)
            {
                case MeasureCommandType.MEASURE_DISTANCE:
                    measure = new SMeasureDistance();
                    break;
                case MeasureCommandType.MEASURE_PROPERTY:
                    measure = new SMeasureProperty();
                    break;
                case MeasureCommandType.MEASURE_TEXT_NOTE:
                    measure = new STextNote();
                    break;
                case MeasureCommandType.MEASURE_VOICE_NOTE:
                    measure = new SVoiceNote();
                    break;
                case MeasureCommandType.MEASURE_SEQUENCE_NUM:
                    measure = new SSequenceNumberNote();
                    break;
            }
            return measure;
        }

        private SMeasureCommand GetCommand(MeasureCommandType type)
        {
            if (!_commandsMap.ContainsKey((int)type))
            {
                SMeasureCommand command = null;
                switch (type)
                {
                    case MeasureCommandType.MEASURE_DISTANCE:
                        command = new MeasureDistanceCommand(_sviewControl);
                        break;
                    case MeasureCommandType.MEASURE_PROPERTY:
                        command = new MeasurePorpertyCommand(_sviewControl);
                        break;
                    case MeasureCommandType.MEASURE_EDIT:
                        command = new MeasureEditCommand(_sviewControl);
                        break;
                    case MeasureCommandType.MEASURE_TEXT_NOTE:
                        command = new TextNoteCommand(_sviewControl);
                        break;
                    case MeasureCommandType.MEASURE_VOICE_NOTE:
                        command = new VoiceNoteCommand(_sviewControl);
                        break;
                    case MeasureCommandType.MEASURE_SEQUENCE_NUM:
                        command = new SequenceNumberNoteCommand(_sviewControl);
                        break;
                }
                if (command == null)
                {
                    return null;
                }
                _commandsMap.Add((int)type, command);
            }
            return _commandsMap[(int)type];
        }
    }
}
