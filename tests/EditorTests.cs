/*
 * Tests of catalogue storage, the export popup and the smaller popups. DataProviderTests gives
 * each test its own provider on a fresh temporary folder and deletes that folder afterwards. Its
 * sample catalogue has two storages, the first with two groups and the second empty, so the tests
 * check that order and empty lists survive a save and load. PopUpTests run commands directly and
 * check the Result and Finished that PopUpViewModel provides.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CompactPlusTextstorageEditor.Tastatur;
using CompactPlusTextstorageEditor.ViewModel;
using CompactPlusTextstorageEditorDataProvider;
using CompactPlusTextstorageEditorLibrary;
using Xunit;

namespace Tests
{
    public class DataProviderTests : IDisposable
    {
        /// <summary>
        /// The GUID level keeps runs apart, and Katalog lies one level below it, so
        /// InitStandardStorage still has a folder of its own to create.
        /// </summary>
        private readonly string _ordner = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Katalog");
        private readonly DataProvider _dataProvider;

        public DataProviderTests() => _dataProvider = new DataProvider(_ordner);

        /// <summary>
        /// Deletes the GUID folder one level above _ordner, which also removes the catalogue folder
        /// and the files in it.
        /// </summary>
        public void Dispose() => Directory.Delete(Path.GetDirectoryName(_ordner), true);

        /// <summary>
        /// Only the second group has entries, so the index lookups in the assertions also prove
        /// that groups keep their places.
        /// </summary>
        private static StorageManager Katalog()
        {
            var storage = new Storage("Fahrzeug");
            storage.Gruppen.Add(new Gruppe("Motorhaube"));
            storage.Gruppen.Add(new Gruppe("Tür"));
            storage.Gruppen[1].Einträge.Add(new Eintrag("Delle"));
            storage.Gruppen[1].Einträge.Add(new Eintrag("Kratzer"));
            var manager = new StorageManager();
            manager.Storages.Add(storage);
            manager.Storages.Add(new Storage("Leer"));
            return manager;
        }

        [Fact]
        public void SavedCatalogueLoadsAgainInOrder()
        {
            _dataProvider.InitStandardStorage();
            // The test never creates the folder, so InitStandardStorage has to create it.
            Assert.True(Directory.Exists(_ordner));

            _dataProvider.Save(Katalog());
            var geladen = _dataProvider.Load(_dataProvider.StoragePath());

            // StoragePath ends in the same file name that ExportVM writes to the drive root.
            Assert.Equal("TextStorage.cpp.xml", Path.GetFileName(_dataProvider.StoragePath()));
            Assert.Equal(new[] { "Fahrzeug", "Leer" }, geladen.Storages.Select(s => s.Bezeichnung));
            Assert.Equal(new[] { "Motorhaube", "Tür" }, geladen.Storages[0].Gruppen.Select(g => g.Bezeichnung));
            Assert.Equal(new[] { "Delle", "Kratzer" }, geladen.Storages[0].Gruppen[1].Einträge.Select(e => e.Bezeichnung));
            Assert.Empty(geladen.Storages[1].Gruppen);
        }

        [Fact]
        public void LoadReturnsNullForMissingOrBrokenFile()
        {
            _dataProvider.InitStandardStorage();
            // Before any Save the file is missing, and Load must answer null rather than throw.
            Assert.Null(_dataProvider.Load(_dataProvider.StoragePath()));

            // A document that is never closed makes parsing fail, and Load again has to give null.
            File.WriteAllText(_dataProvider.StoragePath(), "<StorageManager><Storages>");
            Assert.Null(_dataProvider.Load(_dataProvider.StoragePath()));
        }

        [Fact]
        public void ExportCopiesTheSavedCatalogueToTheDriveRootWhereImportReadsIt()
        {
            _dataProvider.InitStandardStorage();
            _dataProvider.Save(Katalog());
            var export = new ExportVM(_dataProvider);
            var fertig = false;
            export.Finished += () => fertig = true;
            // Takes the first ready drive, so the export writes to a real drive root.
            export.SelectedDatentraeger = export.Datentraeger.First();
            var ziel = Path.Combine(export.SelectedDatentraeger.RootDirectory.Name, "TextStorage.cpp.xml");
            // A file already at the target is kept in memory and written back in finally, so the
            // test leaves the drive as it found it.
            var vorher = File.Exists(ziel) ? File.ReadAllBytes(ziel) : null;
            try
            {
                // CanExecute is true only because a drive has just been selected.
                Assert.True(export.RcOk.CanExecute(null));
                export.RcOk.Execute(null);

                Assert.True(fertig);
                Assert.Equal(DialogResult.OK, export.Result);
                // Loading the copy through the same provider shows the whole file arrived, down to
                // the second entry of the second group.
                Assert.Equal("Kratzer", _dataProvider.Load(ziel).Storages[0].Gruppen[1].Einträge[1].Bezeichnung);
            }
            finally
            {
                if (vorher == null) File.Delete(ziel);
                else File.WriteAllBytes(ziel, vorher);
            }
        }
    }

    public class PopUpTests
    {
        [Fact]
        public void DeleteCommandRaisesLöscheAktuellesElement()
        {
            var eintrag = new Eintrag("Delle");
            var gerufen = false;
            eintrag.LöscheAktuellesElement += () => gerufen = true;
            // The delete command only raises the event; the element does not remove itself from
            // any list.
            eintrag.DcLoeschen.Execute(null);
            Assert.True(gerufen);
        }

        [Fact]
        public void KeyboardTypesGermanKeysAndFinishesWithOk()
        {
            var tastatur = new TastaturViewModel("DE");
            var fertig = false;
            tastatur.Finished += () => fertig = true;
            // Only the DE rows hold umlauts and ß, so these checks prove the DE layout was picked.
            Assert.Contains(tastatur.Tastenreihen, reihe => reihe.Contains("ä") && reihe.Contains("ö"));
            Assert.Contains(tastatur.Tastenreihen, reihe => reihe.Contains("ü"));
            Assert.Contains(tastatur.Tastenreihen, reihe => reihe.Contains("ß"));

            tastatur.Grossbuchstaben = true;
            // Trace: "T", then "Tü", "Tür", "Türx"; backspace drops the x and leaves "Tür".
            tastatur.DcTaste.Execute('t');
            tastatur.Grossbuchstaben = false;
            foreach (var taste in "ürx") tastatur.DcTaste.Execute(taste);
            tastatur.DcRuecktaste.Execute(null);
            tastatur.DcOk.Execute(null);

            Assert.Equal("Tür", tastatur.Text);
            Assert.True(fertig);
            Assert.Equal(DialogResult.OK, tastatur.Result);
            // The keyboard keeps the base class's Close of false.
            Assert.False(tastatur.Close);
        }

        [Fact]
        public void MessageAnswersYesOrNoAndKeepsItsCloseFlag()
        {
            var frage = new MessageVM("Speichern?", "Speichern", true);
            var fertig = 0;
            frage.Finished += () => fertig++;

            // Answering twice raises Finished twice, and the last answer wins in Result.
            frage.DcNein.Execute(null);
            Assert.Equal(DialogResult.No, frage.Result);
            frage.DcJa.Execute(null);
            Assert.Equal(DialogResult.Yes, frage.Result);

            Assert.Equal(2, fertig);
            Assert.True(frage.Close);
        }
    }
}
