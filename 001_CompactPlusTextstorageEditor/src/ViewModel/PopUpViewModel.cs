using CompactPlusTextstorageEditor.CommonLibrary;
using System;
using System.Windows.Forms;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// Result and Finished of the popups; Close is false unless a popup says otherwise.
    /// </summary>
    public abstract class PopUpViewModel : ViewModelBase, IPopUp {

        public DialogResult Result { get; private set; }

        public virtual Boolean Close {
            get { return false; }
        }

        public event Action Finished;

        protected void Beenden(DialogResult result) {
            Result = result;
            if (Finished != null) {
                Finished();
            }
        }
    }
}
