/*
 * Keeps one cached command object per hotspot command type and tracks which one is active. Callers
 * start a command through ExcuateCmmand or ExcuteCommand. Both fetch the cached command through
 * GetCommand, register it with the control's command manager, attach a hotspot image and run it.
 * Only NOTE_ADD ever produces a command object, so asking for any other type leaves no active
 * command. CloseCurrentCommand, ExecuteEditCommand and CloseAllCommand end the work, and the map
 * keeps its entries so the same command instances are reused later.
 */
using System.Collections.Generic;
using System.Windows;
using M3DCLI;

namespace MIROVIA.SView.Base.HotSpot
{
    /// <summary>
    /// Note命令管理器.
    /// </summary>
    public class HotSpotCommandManager
    {
        /** 当前命令 */
        private SHotSpotCommand _currentCommand = null;

        /** 标注命令映射列表 */
        private readonly Dictionary<int, SHotSpotCommand> _commandsMap = new Dictionary<int, SHotSpotCommand>();
        /** 当前标注命令类型 */
        private HotSpotCommandType _hotSpotCommandType;
        /** 场景控件 */
        private SViewControl _sviewControl = null;

        /// <summary>
        /// 获取当前命令.
        /// </summary>
        /// <returns>当前命令</returns>
        public SHotSpotCommand GetCurrentCommand()
        {
            return _currentCommand;
        }

        /// <summary>
        /// 设置当前命令.
        /// </summary>
        /// <param name="currentCommand">当前命令</param>
        public void SetCurrentCommand(SHotSpotCommand currentCommand)
        {
            _currentCommand = currentCommand;
        }

        /// <summary>
        /// 关闭当前命令.
        /// </summary>
        public void CloseCurrentCommand()
        {
            // Clearing the field after Close makes a second call do nothing, instead of closing
            // the same command twice.
            if (_currentCommand != null)
            {
                _currentCommand.Close();
                _currentCommand = null;
            }
        }

        public HotSpotCommandManager(SViewControl sview)
        {
            SetSviewControl(sview);
        }

        /// <summary>
        /// 开始执行删除命令 重置成标注的编辑状态
        /// </summary>
        public void ExecuteEditCommand()
        {
            // The current command is closed first because SHotSpotCommand.Close sets the viewer's
            // select type itself. Setting 200 afterwards keeps this value from being overwritten
            // by that call.
            CloseCurrentCommand();
            _sviewControl.GetNViewer().SetSelectType(200);
        }

        /// <summary>
        /// 关闭所有命令.
        /// </summary>
        public void CloseAllCommand()
        {
            // Only the active reference and the type are reset. The cached commands stay in the
            // map, closed, and GetCommand hands out the same instances again.
            _currentCommand = null;
            _hotSpotCommandType = HotSpotCommandType.NOTE_NONE;
            foreach (SHotSpotCommand command in _commandsMap.Values)
            {
                if (command == null)
                {
                    continue;
                }
                command.Close();
            }
        }

        /// <summary>
        /// 执行编辑命令.
        /// </summary>
        /// <param name="hotSpotCommandType">编辑命令类型</param>
        /// <param name="noteType">标注编辑类型</param>
        public void ExcuateCmmand(HotSpotCommandType hotSpotCommandType, int noteType)
        {
            // For any type other than NOTE_ADD, GetCommand returns null, so the previous active
            // command is dropped and nothing runs.
            _currentCommand = GetCommand(hotSpotCommandType);
            if (_currentCommand != null)
            {
                _hotSpotCommandType = hotSpotCommandType;
                GetSviewControl().GetCommandManager().AddCommand(_currentCommand);
                // For NOTE_ADD a fresh image is created from the model manager.
                // HotSpotCreateCommand ignores touches while CurHotSpot is null, so this
                // assignment is what lets clicks place a hotspot.
                SImage image = this.CreateSImage(hotSpotCommandType);
                _currentCommand.CurHotSpot = image;
                _currentCommand.HotSpotCommandManager = this;
                _currentCommand.Execute();
            }
        }

        M3DCLI.SImage CreateSImage(HotSpotCommandType hotSpotCommandType)
        {
            M3DCLI.SImage image = null;
            if (hotSpotCommandType == HotSpotCommandType.NOTE_ADD)
            {
                image = GetSviewControl().ModelManager.CreateImage();

            }
            return image;
        }
        /// <summary>
        /// 执行编辑命令.
        /// </summary>
        /// <param name="hotSpotCommandType">编辑命令类型</param>
        /// <param name="note">标注对象</param>
        public void ExcuteCommand(HotSpotCommandType hotSpotCommandType, SImage note)
        {
            // Unlike ExcuateCmmand, the caller supplies the image here, and the manager
            // back-reference is not set.
            _currentCommand = GetCommand(hotSpotCommandType);
            if (_currentCommand != null)
            {
                _hotSpotCommandType = hotSpotCommandType;
                _sviewControl.GetCommandManager().AddCommand(_currentCommand);
                _currentCommand.CurHotSpot = note;
                _currentCommand.Execute();
            }
        }


        /// <summary>
        /// 获取标注编辑命令类型.
        /// </summary>
        /// <returns>标注编辑命令类型</returns>
        public HotSpotCommandType GetNoteCommandType()
        {
            return _hotSpotCommandType;
        }

        /// <summary>
        /// 撤消命令.
        /// </summary>
        public void undo()
        {
        }

        /// <summary>
        /// 获取编辑命令.
        /// </summary>
        /// <param name="type">编辑命令类型</param>
        /// <returns>编辑命令</returns>
        private SHotSpotCommand GetCommand(HotSpotCommandType type)
        {
            // Every requested type gets a map key with a null placeholder, so the lookup at the
            // end cannot throw. For example, asking for NOTE_NONE stores null and returns it.
            if (!_commandsMap.ContainsKey((int)type))
            {
                _commandsMap.Add((int)type, null);
            }
            if (type == HotSpotCommandType.NOTE_ADD)
            {
                // The NOTE_ADD command is created lazily once, and the same instance is reused on
                // later calls.
                if (_commandsMap.Count == 0 || _commandsMap[(int)type] == null)
                {
                    _commandsMap[(int)HotSpotCommandType.NOTE_ADD] = new HotSpotCreateCommand(_sviewControl);
                }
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
