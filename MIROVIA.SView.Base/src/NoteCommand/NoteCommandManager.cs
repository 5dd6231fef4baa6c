/*
 * Keeps one cached note command per NoteCommandType and tracks which of them is running on a
 * single SViewControl. ExcuateCmmand and ExcuteCommand fetch the cached command through
 * GetCommand, register it with the control's command manager, attach an annotation and call
 * Execute. CloseCurrentCommand, CloseAllCommand and ExecuteEditCommand wind commands down. The
 * current command and current type are shared state: the execute methods set both,
 * SetCurrentCommand sets only the command, and CloseCurrentCommand clears only the command.
 */
using System.Collections.Generic;
namespace MIROVIA.SView.Base.NoteCommand
{
    public class NoteCommandManager
    {
        /// <summary>
        /// Keyed by the int value of NoteCommandType. Entries can be null for types GetCommand has
        /// no case for, and commands stay cached after they are closed, so later calls reuse the
        /// same instance.
        /// </summary>
        readonly Dictionary<int, SNoteCommand> _commandsMap = new Dictionary<int, SNoteCommand>();
        private SNoteCommand _currentCommand;
        private NoteCommandType _noteCommandType;
        private SViewControl _sviewControl;

        /// <summary>
        /// 获取当前的Command命令
        /// </summary>
        /// <returns></returns>
        public SNoteCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        /// <summary>
        /// 设置当前执行的Command命令
        /// </summary>
        /// <param name="currentCommand"></param>
        public void SetCurrentCommand(SNoteCommand currentCommand)
        {
            _currentCommand = currentCommand;
        }

        /// <summary>
        /// 关闭当前的命令
        /// </summary>
        public void CloseCurrentCommand()
        {
            // Closing and then nulling makes a repeated call do nothing.
            if (_currentCommand != null)
            {
                _currentCommand.Close();
                _currentCommand = null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteCommandManager"/> class.
        /// </summary>
        /// <param name="sview"></param>
        public NoteCommandManager(SViewControl sview)
        {
            SetSviewControl(sview);
        }


        /// <summary>
        /// ExecuteEditCommand
        /// </summary>
        public void ExecuteEditCommand()
        {
            // The select type is set after closing because the base SNoteCommand.Close sets its
            // own select type on the same viewer and would otherwise overwrite this one.
            CloseCurrentCommand();
            _sviewControl.GetNViewer().SetSelectType(200);
        }

        /// <summary>
        /// Close All Command
        /// </summary>
        public void CloseAllCommand()
        {
            // The current reference is cleared without a separate Close; when it came from
            // GetCommand, it is one of the map values closed below.
            _currentCommand = null;
            _noteCommandType = NoteCommandType.NOTE_NONE;
            foreach (SNoteCommand command in _commandsMap.Values)
            {
                // Null entries come from GetCommand recording types it cannot build.
                if (command == null)
                {
                    continue;
                }
                command.Close();
            }
        }

        /// <summary>
        /// 执行Command命令
        /// </summary>
        /// <param name="noteCommandType"></param>
        public void ExcuateCmmand(NoteCommandType noteCommandType, int noteType)
        {
            // For any type other than NOTE_ADD or NOTE_EDIT the result is null, so nothing runs,
            // but the current command is still overwritten with null.
            _currentCommand = GetCommand(noteCommandType);
            if (_currentCommand != null)
            {
                _noteCommandType = noteCommandType;
                GetSviewControl().GetCommandManager().AddCommand(_currentCommand);

                // CreateNote builds an annotation for exactly the two types GetCommand can return
                // a command for, so annotation is not null here. The command gets a new annotation
                // on every call, tagged with noteType, plus a back reference to this manager that
                // ExecuteNew relies on.
                M3DCLI.SAnnotation annotation = CreateNote(noteCommandType);
                annotation.SetAnnotationType(noteType);
                _currentCommand.CurAnnotation = annotation;
                _currentCommand.NoteCommandManager = this;
                _currentCommand.Execute();
            }
        }

        /// <summary>
        /// Create Note
        /// </summary>
        /// <param name="noteCommandType"></param>
        /// <returns></returns>
        private M3DCLI.SAnnotation CreateNote(NoteCommandType noteCommandType)
        {
            M3DCLI.SAnnotation note = null;
            switch (noteCommandType)
            {
                case NoteCommandType.NOTE_ADD:
                    note = new M3DCLI.SAnnotation();
                    break;
                case NoteCommandType.NOTE_EDIT:
                    note = new M3DCLI.SAnnotation();
                    break;

            }
            if (note != null)
            {
                note.SetView(GetSviewControl().GetNViewer());
            }
            return note;
        }

        /// <summary>
        /// execute Command
        /// </summary>
        /// <param name="noteCommandType"></param>
        /// <param name="note"></param>
        public void ExcuteCommand(NoteCommandType noteCommandType, M3DCLI.SAnnotation note)
        {
            // Unlike ExcuateCmmand, the caller supplies the annotation and NoteCommandManager is
            // not assigned, so the cached command keeps whatever manager reference an earlier call
            // gave it.
            _currentCommand = GetCommand(noteCommandType);
            if (_currentCommand != null)
            {
                _noteCommandType = noteCommandType;
                _sviewControl.GetCommandManager().AddCommand(_currentCommand);
                _currentCommand.CurAnnotation = note;
                _currentCommand.Execute();
            }
        }

        /// <summary>
        /// 获取当前命令类型
        /// </summary>
        /// <returns></returns>
        public NoteCommandType GetNoteCommandType()
        {
            return _noteCommandType;
        }

        public void undo()
        {

            var cmd = _currentCommand;
            if (cmd == null)
            {
                return;
            }
        }

        private SNoteCommand GetCommand(NoteCommandType type)
        {
            // Every requested type gets a key, so an unsupported type ends up stored as null and
            // null is returned.
            if (!_commandsMap.ContainsKey((int)type))
            {
                _commandsMap.Add((int)type, null);
            }

            switch (type)
            {
                // Each supported type gets its own AnnotationCommand, created on first request and
                // reused afterwards.
                case NoteCommandType.NOTE_ADD:
                    if (_commandsMap.Count == 0 || _commandsMap[(int)type] == null)
                    {
                        _commandsMap[(int)NoteCommandType.NOTE_ADD] = new AnnotationCommand(_sviewControl);
                    }
                    break;
                case NoteCommandType.NOTE_EDIT:
                    if (_commandsMap.Count == 0 || _commandsMap[(int)type] == null)
                    {
                        _commandsMap[(int)NoteCommandType.NOTE_EDIT] = new AnnotationCommand(_sviewControl);
                    }
                    break;
            }

            return _commandsMap[(int)type];
        }

        public SViewControl GetSviewControl()
        {
            return _sviewControl;
        }

        public void SetSviewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

    }
}
