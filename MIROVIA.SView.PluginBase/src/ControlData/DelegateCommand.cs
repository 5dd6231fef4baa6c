using System;
using System.Windows.Input;

namespace MIROVIA.SView.ControlData
{
    /// <summary>
    /// 把ICommand的执行转给一个委托，命令参数按T传入
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _executeMethod != null;
        }

        public void Execute(object parameter)
        {
            if (_executeMethod != null)
                _executeMethod((T)parameter);
        }
    }
}
