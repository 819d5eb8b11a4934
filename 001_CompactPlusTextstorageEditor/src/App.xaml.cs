using CompactPlusTextstorageEditor.View;
using CompactPlusTextstorageEditor.ViewModel;
using CompactPlusTextstorageEditorDataProvider;
using System;
using System.IO;
using System.Windows;

namespace CompactPlusTextstorageEditor {
    /// <summary>
    /// Start: the catalogue lives in CommonApplicationData\CompactPlusTextstorageEditor.
    /// </summary>
    public partial class App : Application {

        public static MainWindow WindowMain { get; private set; }

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            String ordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CompactPlusTextstorageEditor");
            TextstorageEditorVM viewModel = new TextstorageEditorVM(new DataProvider(ordner));

            // WindowMain is set before the bindings ask the commands, whose rules read its strings.
            WindowMain = new MainWindow();
            WindowMain.SetViewModel(viewModel);
            WindowMain.Show();
        }
    }
}
