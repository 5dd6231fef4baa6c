/*
 * Keeps a registry from command names to command types, creates command instances by reflection,
 * tracks the commands that are running and records the names of finished commands. A command goes
 * from RegisterCommand to CreateCommand, then AddCommand, which binds it to this manager and the
 * shared listener. Run puts it in the running list and executes it, and Complete moves its name
 * into the history. The busy flag is set by SetBusy and cleared by CloseAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIROVIA.SView.Base
{
    public class SCommandManager
    {
        #region variables
        /// <summary>
        /// The render control returned by GetSView; it stays null when the parameterless
        /// constructor is used and SetSView is never called.
        /// </summary>
        private SViewControl _sview;
        /// <summary>
        /// Running commands in the order they were first passed to Run; the last element is the
        /// current command, and Complete removes entries.
        /// </summary>
        private List<SCommand> _commandList = new List<SCommand>();
        /// <summary>
        /// Names of completed commands in completion order; the same name can appear many times.
        /// </summary>
        private List<string> _historyList = new List<string>();
        /// <summary>
        /// Name-to-type registry, keyed with the default case-sensitive string comparer.
        /// </summary>
        private Dictionary<string, Type> _registeredCommands = new Dictionary<string, Type>();
        private bool _isBusy = false;//当前渲染控件是否有命令正在执行
        /// <summary>
        /// One listener instance is attached to every command that goes through AddCommand.
        /// </summary>
        private readonly SCommandListener _cmdListener = new SCommandListener();
        #endregion

        #region 构造函数
        public SCommandManager()
        {
        }
        public SCommandManager(SViewControl sview)
        {
            SetSView(sview);
        }
        #endregion

        #region Command相关
        /// <summary>
        /// 注册命令
        /// </summary>
        /// <param name="commandName"></param>
        /// <param name="type"></param>
        public bool RegisterCommand(string commandName, Type type)
        {
            // A null or empty name is not stored but still reports success, so a true result does
            // not prove the name was registered.
            if (string.IsNullOrEmpty(commandName))
            {
                return true;
            }

            // The first registration wins: a duplicate name returns false and the existing type is
            // kept.
            if (_registeredCommands.ContainsKey(commandName))
            {
				return false; 
            }

            _registeredCommands.Add(commandName, type);
            return true;
        }
        /// <summary>
        /// 创建一个命令
        /// </summary>
        /// <param name="commandName"></param>
        /// <returns></returns>
        public SCommand CreateCommand(string commandName)
        {
            SCommand command = null;
            // An unregistered name returns null instead of throwing.
            if (_registeredCommands.ContainsKey(commandName))
            {
                Type commandType = _registeredCommands[commandName];
                // The type needs a public parameterless constructor; a type that is not an
                // SCommand is still instantiated, but the as-cast turns it into null.
                command = Activator.CreateInstance(commandType) as SCommand;
            }

            return command;
        }
        /// <summary>
        /// 添加一个命令，这个命令异步或同步执行视执行体而定
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public SCommand AddCommand(SCommand command)
        {
            // AddCommand only wires the command up; the command enters the running list when it is
            // passed to Run.
            command.SetManager(this);
            command.AddEventHandler(_cmdListener.SCommandEventHandler);
            return command;
        }

        /// <summary>
        /// 命令执行完成
        /// </summary>
        /// <param name="cmd"></param>
        public void Complete(SCommand cmd)
        {
            // Remove does nothing if the command is not in the list, but its name is still
            // appended to the history.
            _commandList.Remove(cmd);
            _historyList.Add(cmd.GetName());
        }
        
        /// <summary>
        /// 获取最后一个命令
        /// </summary>
        /// <returns></returns>
        public SCommand GetCurCommand()
        {
            // With no running commands the result is null.
            if (_commandList.Count != 0)
            {
                return _commandList[_commandList.Count - 1];
            }
            return null;
        }
        /// <summary>
        /// 通过命令名查找命令，最近的一个
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public SCommand FindCommandByName(string strName)
        {
            SCommand foundCommand = null;

            // The scan starts at the last index and stops at the first match, so among several running
            // commands with the same name it returns the one added most recently.
            for (int i = _commandList.Count - 1; i >= 0; i--)
            {
                if (strName == _commandList[i].GetName())
                {
                    foundCommand = _commandList[i];
                    break;
                }
            }

            return foundCommand;
        }

        /// <summary>
        /// 获取历史纪录
        /// </summary>
        /// <returns></returns>
        public List<string> GetHistories()
        {
            // This returns the live list, not a copy, so changes made by the caller alter the
            // stored history.
            return _historyList;
        }
       /// <summary>
        /// 清空历史纪录
       /// </summary>
        public void ClearHistories()
        {
            _historyList.Clear();
        }
        #endregion

        /// <summary>
        /// 获取渲染控件
        /// </summary>
        /// <returns></returns>
        public SViewControl GetSView()
        {
            return _sview;
        }

        public void Redo()
        {
        }

        public void SetSView(SViewControl sview)
        {
            _sview = sview;
        }
        
        public void Undo()
        {
        }

        private class AsyncExecuteCommandTask
        {
            SCommand cmd;
            public AsyncExecuteCommandTask(SCommand cmd)
            {
                this.cmd = cmd;
            }
        }
        /// <summary>
        /// 运行命令
        /// </summary>
        /// <param name="cmd"></param>
        protected void InnerRun(SCommand cmd)
        {
            // Only commands that report synchronous execution are run here, through OnExecute on
            // the calling thread.
            if (!cmd.IsAsyncExecute())
            {
                cmd.OnExecute();
            }
        }

        public void Run(SCommand cmd)
        {
            // The Contains check stops the same instance from being listed twice, but running it
            // again still executes it again.
            if (!_commandList.Contains(cmd))
            {
                _commandList.Add(cmd);
            }

            InnerRun(cmd);
        }

        public void CloseAll()
        {
            // Every running command is closed in list order; the list itself is not cleared here.
            for (int i = 0; i < _commandList.Count; i++)
            {
                _commandList[i].Close();
            }
            _isBusy = false;
        }

        /// <summary>
        /// 是否有命令正在执行
        /// </summary>
        /// <returns></returns>
        public bool IsBusy()
        {
            return _isBusy;
        }
        /// <summary>
        /// 设置当前忙碌状态
        /// </summary>
        /// <param name="isBusy"></param>
        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
        }
    }
}
