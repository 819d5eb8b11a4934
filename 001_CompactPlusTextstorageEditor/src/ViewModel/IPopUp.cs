using System;
using System.Windows.Forms;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// A popup shown over the main window; Finished tells that it has its Result.
    /// </summary>
    public interface IPopUp {

        DialogResult Result { get; }

        /// <summary>
        /// The main window closes after this popup.
        /// </summary>
        Boolean Close { get; }

        event Action Finished;
    }
}
