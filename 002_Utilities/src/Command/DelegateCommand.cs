/*
 * ICommand that forwards Execute to a supplied action and CanExecute to an optional predicate;
 * with no predicate, the command can always execute. RaiseCanExecuteChanged signals that the
 * predicate's answer may have changed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Utilities.Command
{
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<object> execute) : this(execute, null)
        { }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
                return true;
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                // With no WPF Application the event is raised directly on the calling thread.
                // Calls from other threads are posted to the UI dispatcher, because bound controls
                // answer this event by updating their enabled state.
                var dispatcher = Application.Current?.Dispatcher;
                if (dispatcher == null || dispatcher.CheckAccess())
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
                else
                {
                    dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        (Action)(() => CanExecuteChanged(this, EventArgs.Empty)));
                }
            }
        }
    }
}
