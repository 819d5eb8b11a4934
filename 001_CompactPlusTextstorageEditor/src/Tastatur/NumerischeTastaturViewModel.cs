/*
 * Popup view model for the IPopUp contract whose Result always reads OK and whose Close flag
 * always reads true; it holds no state.
 */
using CompactPlusTextstorageEditor.ViewModel;
using System;
using System.Windows.Forms;


namespace CompactPlusTextstorageEditor.Tastatur {
    public class NumerischeTastaturViewModel : IPopUp {

        //Ergebnis
        public DialogResult Result {
            get { return DialogResult.OK; }
        }

        public Boolean Close {
            get { return true; }
        }

        public event Action Finished;

        public NumerischeTastaturViewModel() {

        }
    }
}
