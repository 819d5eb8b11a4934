using CompactPlusTextstorageEditor.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CompactPlusTextstorageEditor.View {
    public partial class MainWindow : Window {

        TextstorageEditorVM _viewModel;
        Boolean _schliessen;

        public MainWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the window to the view model: the validated name boxes, the language and closing.
        /// </summary>
        public void SetViewModel(TextstorageEditorVM viewModel) {
            _viewModel = viewModel;
            DataContext = viewModel;
            BindeMitRegel(GruppenBox, "GruppenBezeichnung", viewModel.ValidationRuleGruppe);
            BindeMitRegel(EintragBox, "EintragBezeichnung", viewModel.ValidationRuleEintrag);
            viewModel.SpracheChanged += ViewModel_SpracheChanged;
            viewModel.Close += ViewModel_Close;
            Closing += MainWindow_Closing;
        }

        /// <summary>
        /// The box and the create command share the view model's rule instance.
        /// </summary>
        static void BindeMitRegel(TextBox box, String pfad, ValidationRule regel) {
            Binding binding = new Binding(pfad) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            binding.ValidationRules.Add(regel);
            box.SetBinding(TextBox.TextProperty, binding);
        }

        void ViewModel_SpracheChanged(Boolean isDE) {
            String strings = isDE ? "/src/Resources/StringsDE.xaml" : "/src/Resources/StringsEN.xaml";
            Application.Current.Resources.MergedDictionaries[0] = new ResourceDictionary() { Source = new Uri(strings, UriKind.Relative) };
            _viewModel.DoInvalidation();
        }

        /// <summary>
        /// Closing waits for the view model: it asks the save question or raises Close at once.
        /// </summary>
        void MainWindow_Closing(object sender, CancelEventArgs e) {
            if (!_schliessen) {
                e.Cancel = true;
                _viewModel.Save();
            }
        }

        void ViewModel_Close() {
            _schliessen = true;
            // Close may be raised from within Closing, where the window cannot be closed again.
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
