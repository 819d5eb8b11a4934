using CompactPlusTextstorageEditorDataProvider;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// Chooses the drive whose TextStorage.cpp.xml the view model imports.
    /// </summary>
    public class ImportVM : DatentraegerVM {

        public ImportVM(IDataProvider dataProvider) : base(dataProvider) {
        }
    }
}
