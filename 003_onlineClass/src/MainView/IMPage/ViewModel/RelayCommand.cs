/*
 * Wraps a delegate as a WPF ICommand. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-runs CanExecute on its own requery passes. The
 * command parameter goes to the execute action but not to the canExecute check.
 */
using System;
using System.Windows.Input;

namespace onlineClass.MainView.IMPage.ViewModel
{
    public class RelayCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            // With no check given, the command is always enabled.
            if (m_canExecute == null)
            {
                return true;
            }
            return m_canExecute();
        }

        public void Execute(object parameter)
        {
            // A command built with a null action throws NullReferenceException here.
            m_execute(parameter);
        }

        public RelayCommand(Action<object> execute)
        {
            m_execute = execute;
        }

        public RelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        private readonly Action<object> m_execute = null;
        private readonly Func<bool> m_canExecute = null;
    }
}
