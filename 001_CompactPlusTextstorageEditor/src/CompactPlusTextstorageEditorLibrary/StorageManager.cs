using System.Collections.ObjectModel;

namespace CompactPlusTextstorageEditorLibrary {
    /// <summary>
    /// The whole catalogue, saved as TextStorage.cpp.xml.
    /// </summary>
    public class StorageManager {

        public ObservableCollection<Storage> Storages { get; set; } = new ObservableCollection<Storage>();
    }
}
