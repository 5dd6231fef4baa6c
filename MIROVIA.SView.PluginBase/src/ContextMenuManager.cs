using System.Windows.Input;
using MIROVIA.SView.ControlData;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 面板右键菜单的命令管理：菜单项绑定MenuCommand，CommandParameter为命令名，由子类的ExcuteCmd执行
    /// </summary>
    public class ContextMenuManager
    {
        private ICommand _menuCommand;

        public ICommand MenuCommand
        {
            get
            {
                if (_menuCommand == null)
                    _menuCommand = new DelegateCommand<string>(ExcuteCmd);
                return _menuCommand;
            }
        }

        protected virtual void ExcuteCmd(string commandName)
        {
        }

        protected PluginManager GetPluginManager()
        {
            return PluginManager.GetInstance();
        }

        /// <summary>
        /// 按命令名执行命令（菜单项不直接对应的命令，如编辑、删除选中的对象）
        /// </summary>
        protected void ExcuteNewCmd(string commandName)
        {
            GetPluginManager().ExecuteCmd(commandName);
        }
    }
}
