/*
 * Reads and writes the catalogue as XML with one serializer shared by all instances. Load takes
 * any path, while Save always writes the fixed file in the folder, so InitStandardStorage must run
 * before the first Save because File.Create needs the folder to exist.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CompactPlusTextstorageEditorLibrary;

namespace CompactPlusTextstorageEditorDataProvider {
    /// <summary>
    /// Keeps the catalogue as XML file TextStorage.cpp.xml in the folder it is given.
    /// </summary>
    public class DataProvider : IDataProvider {

        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(StorageManager));

        readonly String _ordner;

        public DataProvider(String ordner) {
            _ordner = ordner;
        }

        public void InitStandardStorage() {
            Directory.CreateDirectory(_ordner);
        }

        public String StoragePath() {
            return Path.Combine(_ordner, "TextStorage.cpp.xml");
        }

        /// <summary>
        /// Null when the file is missing or holds no catalogue.
        /// </summary>
        public StorageManager Load(String path) {
            if (!File.Exists(path)) {
                return null;
            }
            try {
                using (FileStream stream = File.OpenRead(path)) {
                    return (StorageManager)Serializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException) {
                // XmlSerializer wraps malformed XML in InvalidOperationException, so a corrupt
                // file returns null just like a missing one; I/O errors still propagate.
                return null;
            }
        }

        public void Save(StorageManager storageManager) {
            // File.Create truncates and overwrites an existing file.
            using (FileStream stream = File.Create(StoragePath())) {
                Serializer.Serialize(stream, storageManager);
            }
        }
    }
}
