using System;
using System.Windows.Input;

namespace SolraBex.Common.Mvvm
{
    /// <summary>
    /// Command that runs an action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action m_execute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action execute)
        {
            m_execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute();
        }
    }

    /// <summary>
    /// Command that runs an action on its parameter; it can always execute.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<T> execute)
        {
            m_execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute((T)parameter);
        }
    }
}
