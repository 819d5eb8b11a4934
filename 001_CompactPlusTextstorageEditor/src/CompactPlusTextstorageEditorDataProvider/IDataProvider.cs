using System;
using CompactPlusTextstorageEditorLibrary;

namespace CompactPlusTextstorageEditorDataProvider {
    public interface IDataProvider {

        /// <summary>
        /// Prepares the place where the catalogue is kept.
        /// </summary>
        void InitStandardStorage();

        /// <summary>
        /// Path of the catalogue file that Save writes.
        /// </summary>
        String StoragePath();

        /// <summary>
        /// The catalogue in the file, or null when there is none.
        /// </summary>
        StorageManager Load(String path);

        void Save(StorageManager storageManager);
    }
}
