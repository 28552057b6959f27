/*
 * Lets a binding run a parameterless Action through ICommand; Execute calls that action and drops
 * the command parameter.
 */
using System;
using System.Windows.Input;

namespace FWupdater.Common
{
    /// <summary>
    /// ICommand made from an Action; it can always run.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action _execute;

        /// <summary>
        /// Never raised, because the answer of CanExecute never changes; adding or removing
        /// handlers does nothing.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public Command(Action execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
