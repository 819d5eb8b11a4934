using System.Windows.Controls;

namespace CompactPlusTextstorageEditor.View {
    /// <summary>
    /// The help text in the current language.
    /// </summary>
    public partial class UCHilfe : UserControl {

        public UCHilfe() {
            InitializeComponent();
        }
    }
}
