using CompactPlusTextstorageEditorDataProvider;
using System;
using System.IO;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// Copies the saved catalogue to the root of the chosen drive, where the import reads it.
    /// </summary>
    public class ExportVM : DatentraegerVM {

        public ExportVM(IDataProvider dataProvider) : base(dataProvider) {
        }

        protected override void Ok() {
            String ziel = Path.Combine(SelectedDatentraeger.RootDirectory.Name, "TextStorage.cpp.xml");
            File.Copy(_dataProvider.StoragePath(), ziel, true);
            base.Ok();
        }
    }
}
