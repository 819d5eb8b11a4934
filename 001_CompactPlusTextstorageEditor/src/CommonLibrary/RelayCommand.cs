using System;
using System.Windows.Input;

namespace CompactPlusTextstorageEditor.CommonLibrary {
    /// <summary>
    /// Command whose CanExecute is asked again whenever WPF suggests a requery (input, focus), so
    /// buttons follow state such as the typed names and the selection.
    /// </summary>
    public class RelayCommand : ICommand {

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute) {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter) {
            _execute(parameter);
        }
    }
}
