using System.Windows;

namespace CompactPlusTextstorageEditor.View {
    /// <summary>
    /// General dialog window that shows the content it is given.
    /// </summary>
    public partial class WAllgemein : Window {

        public WAllgemein() {
            InitializeComponent();
        }

        public void AddContent(UIElement content) {
            Inhalt.Content = content;
        }

        void Schliessen_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
