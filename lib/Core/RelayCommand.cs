using System;
using System.Windows.Input;

namespace Galbemex.Core
{
    /// <summary>
    /// A command that runs a delegate, enabled as a second delegate says.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        /// <summary>Never raised: whether the command can run is asked each time.</summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute();
        }

        public void Execute(object parameter)
        {
            m_execute();
        }
    }
}
