/*
 * Adapts two delegates to WPF's ICommand. Execute forwards the parameter to the action, CanExecute
 * asks the optional predicate, and CanExecuteChanged is routed to CommandManager.RequerySuggested,
 * so WPF re-queries the enabled state on its own schedule.
 */
using System;
using System.Windows.Input;

namespace BoardmakerBA.BootstrapperApplication
{
    public class RelayCommand : ICommand
    {
        #region Fields
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        #endregion

        #region Constructors
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }
        #endregion

        #region Public methods
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        /// <summary>
        /// Executing condition
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // A null predicate, as passed by the single-argument constructor, makes the command
            // always executable.
            if (this._canExecute == null)
            {
                return true;
            }
            else
            {
                return this._canExecute(parameter);
            }
        }

        /// <summary>
        /// Execution 
        /// </summary>
        public void Execute(object parameter)
        {
            this._execute(parameter);
        }
        #endregion
    }
}
