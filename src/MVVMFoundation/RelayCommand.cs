using System;
using System.Windows.Input;

namespace caltevia.Common.WPF.MVVM.MVVMFoundation
{
    /// <summary>
    /// A command that relays its work to delegates; without a can-execute predicate it is always
    /// enabled.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Data

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        #endregion // Data

        #region Constructors

        /// <summary>
        /// Creates a command that runs <paramref name="execute"/> and asks
        /// <paramref name="canExecute"/>, if given, whether it may run.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// Follows CommandManager.RequerySuggested, so WPF asks CanExecute again whenever it
        /// requeries its commands.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// True when there is no predicate, otherwise the predicate's answer for the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the command's action with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
