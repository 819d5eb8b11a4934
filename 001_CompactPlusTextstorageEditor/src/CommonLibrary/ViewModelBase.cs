/*
 * Base for view models: OnPropertyChanged raises PropertyChanged with the given name so bindings
 * reread that property, and does nothing while nobody subscribes.
 */
using System;
using System.ComponentModel;

namespace CompactPlusTextstorageEditor.CommonLibrary {
    public abstract class ViewModelBase : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
