/*
 * Wraps an Action<T> as an ICommand that always reports itself executable.
 */
using System;
using System.Windows.Input;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    public class DelegateCommand<T>:ICommand
    {
        readonly Action<T> _action;

        public DelegateCommand(Action<T> action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The parameter is cast to T, so a parameter of another type throws
            // InvalidCastException.
            _action((T)parameter);
        }
    }
}
