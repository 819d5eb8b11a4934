/*
 * View model for editing a catalog in which a StorageManager holds storages, storages hold groups
 * and groups hold entries. The constructor loads the manager through an IDataProvider, or creates
 * and saves a default one. Commands then create named items after CanExecute checks on the names.
 * Every popup shares one slot: a command stores a view model in CurrentPopupViewModel, subscribes
 * a finish handler and sets IsOpen, and the handler clears IsOpen, acts on Result and
 * unsubscribes. Deletion starts from events raised by the selected items, and the selection
 * setters move these subscriptions from the old item to the new one.
 */
using CompactPlusTextstorageEditor.CommonLibrary;
using CompactPlusTextstorageEditor.Tastatur;
using CompactPlusTextstorageEditor.Validation;
using CompactPlusTextstorageEditor.View;
using CompactPlusTextstorageEditorDataProvider;
using CompactPlusTextstorageEditorLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Linq;
using Utilities.Command;
using MessageBox = System.Windows.MessageBox;

namespace CompactPlusTextstorageEditor.ViewModel {
    public class TextstorageEditorVM : ViewModelBase {

        //Inits
        IDataProvider _dataProvider;
        string _gruppenBezeichnung;
        Gruppe _selectedGruppe;
        Storage _selectedStorage;
        Eintrag _selectedEintrag;
        StorageManager _storageManager;
        String _eintragBezeichnung;
        String _storageBezeichnung;

        //Hat irgendwas geändert
        bool _hasChanges;

        //ViewModel für Popup
        IPopUp _currentPopupViewModel;
        bool _isOpen;

        /// <summary>
        /// Created on first read, with group names limited to 1 to 20 characters. The same instance
        /// is used by RcCreateGruppeCanExecute, so a rule assigned through the setter also changes
        /// which group names can be created.
        /// </summary>
        public MaxCharacterRule ValidationRuleGruppe {
            get {
                // UpdatedValue makes WPF run Validate after the source property is updated and
                // pass the BindingExpression, which is why Validate reads the name from this view
                // model.
                return _validationRuleGruppe ?? (_validationRuleGruppe = new MaxCharacterRule() { Min = 1, Max = 20, ValidationStep = System.Windows.Controls.ValidationStep.UpdatedValue });
            }
            set {
                _validationRuleGruppe = value;
            }
        }

        /// <summary>
        /// Also created on first read and also used by RcCreateEintragCanExecute; the Min of 1
        /// means an empty entry name can never be created.
        /// </summary>
        public MaxCharacterRule ValidationRuleEintrag {
            get {
                //Validierungsregel: Maximal 35 Zeichen
                return _validationRuleEintrag ?? (_validationRuleEintrag = new MaxCharacterRule() { Min = 1, Max = 35, ValidationStep = System.Windows.Controls.ValidationStep.UpdatedValue });
            }
            set {
                _validationRuleEintrag = value;
            }
        }

        MaxCharacterRule _validationRuleEintrag;
        MaxCharacterRule _validationRuleGruppe;


        public bool IsOpen {
            get { return _isOpen; }
            set {
                _isOpen = value; OnPropertyChanged("IsOpen");
            }
        }
        /// <summary>
        /// Handlers read Result and Close from this property, not from a captured reference, so it
        /// must still hold the popup that finished when that popup's Finished event is raised.
        /// </summary>
        public IPopUp CurrentPopupViewModel {
            get { return _currentPopupViewModel; }
            set {
                _currentPopupViewModel = value; OnPropertyChanged("CurrentPopupViewModel");
            }
        }
        /// <summary>
        /// Creating a storage, group or entry and the three deletions set this flag; importing
        /// leaves it as it is, since the import is saved at once.
        /// </summary>
        public Boolean HasChanges {
            get { return _hasChanges; }
            // Only this class sets it, and it is never set back to false here, so after any change
            // Save() keeps asking and export keeps saving first.
            private set {
                _hasChanges = value;
            }
        }
        public Storage SelectedStorage {
            get {
                return _selectedStorage;
            }
            // Moves the delete subscription from the old storage to the new one, so only the
            // selected storage's LöscheAktuellesElement opens the delete question.
            set {
                if (_selectedStorage != null) {
                    _selectedStorage.LöscheAktuellesElement -= _selectedStorage_LöscheAktuellesElement;
                }
                _selectedStorage = value;
                if (_selectedStorage != null) {
                    _selectedStorage.LöscheAktuellesElement += _selectedStorage_LöscheAktuellesElement;
                }
                OnPropertyChanged("SelectedStorage");
                // Selecting a storage resets the group selection to its first group, or to null
                // when the list is empty; with a null storage or a null Gruppen list the previous
                // group stays selected.
                if (_selectedStorage != null && _selectedStorage.Gruppen != null) {
                    SelectedGruppe = _selectedStorage.Gruppen.FirstOrDefault();
                    OnPropertyChanged("SelectedGruppe");
                }
            }
        }
        public Eintrag SelectedEintrag {
            get {
                return _selectedEintrag;
            }
            // Same subscription swap as for the storage, so only the selected entry can ask for
            // its own deletion.
            set {
                if (_selectedEintrag != null) {
                    _selectedEintrag.LöscheAktuellesElement -= _selectedEintrag_LöscheAktuellesElement;
                }
                _selectedEintrag = value;
                if (_selectedEintrag != null) {
                    _selectedEintrag.LöscheAktuellesElement += _selectedEintrag_LöscheAktuellesElement;
                }
                OnPropertyChanged("SelectedEintrag");
            }
        }

        public StorageManager StorageManager {
            get {
                return _storageManager;
            }
            set {
                _storageManager = value;
                OnPropertyChanged("StorageManager");
            }
        }

        public String StorageBezeichnung {
            get {
                return _storageBezeichnung;
            }
            set {
                _storageBezeichnung = value;
                OnPropertyChanged("StorageBezeichnung");
            }
        }

        /// <summary>
        /// MaxCharacterRule.Validate looks this property up by the name EintragBezeichnung, so
        /// renaming it turns entry validation into a length-0 check.
        /// </summary>
        public String EintragBezeichnung {
            get { return _eintragBezeichnung; }
            set { _eintragBezeichnung = value; OnPropertyChanged("EintragBezeichnung"); }
        }

        /// <summary>
        /// Raised when a finished popup reports Close, or directly by Save() when nothing needs
        /// saving.
        /// </summary>
        public event Action Close;

        bool _isDE;

        public bool IsDE {
            get {
                return _isDE;
            }
            // SpracheChanged and the notification fire only when the value really changes.
            set {
                if (_isDE != value) {
                    _isDE = value;

                    if (SpracheChanged != null) {
                        SpracheChanged(value);
                    }
                    OnPropertyChanged("IsDE");
                }
            }
        }

        public event Action<Boolean> SpracheChanged;

        public Gruppe SelectedGruppe {
            get {
                return _selectedGruppe;
            }
            // Same subscription swap for groups; changing the group does not clear
            // SelectedEintrag.
            set {
                if (_selectedGruppe != null) {
                    _selectedGruppe.LöscheAktuellesElement -= _selectedGruppe_LöscheAktuellesElement;
                }
                _selectedGruppe = value;
                if (_selectedGruppe != null) {
                    _selectedGruppe.LöscheAktuellesElement += _selectedGruppe_LöscheAktuellesElement;
                }
                OnPropertyChanged("SelectedGruppe");
            }
        }

        /// <summary>
        /// Also looked up by name in MaxCharacterRule.Validate, like EintragBezeichnung.
        /// </summary>
        public String GruppenBezeichnung {
            get { return _gruppenBezeichnung; }
            set { _gruppenBezeichnung = value; OnPropertyChanged("GruppenBezeichnung"); }
        }

        DelegateCommand _dcShutdownApp;

        public DelegateCommand DcShutdownApp {
            get {
                return _dcShutdownApp ?? (_dcShutdownApp = new DelegateCommand(DcShutdownAppExecute, DcShutdownAppCanExecute));
            }
        }

        bool DcShutdownAppCanExecute(Object o) {
            return true;
        }
        /// <summary>
        /// Saves without checking HasChanges or the RcSpeichern conditions, then shuts the
        /// application down.
        /// </summary>
        void DcShutdownAppExecute(Object o) {
            _dataProvider.Save(StorageManager);
            System.Windows.Application.Current.Shutdown();
        }


        DelegateCommand _dcOpenTastaturEintrag;

        public DelegateCommand DcOpenTastaturEintrag {
            get {
                return _dcOpenTastaturEintrag ?? (_dcOpenTastaturEintrag = new DelegateCommand(DcOpenTastaturEintragExecute, DcOpenTastaturEintragCanExecute));
            }
        }

        bool DcOpenTastaturEintragCanExecute(Object o) {
            return true;
        }
        /// <summary>
        /// Each keyboard command opens a new TastaturViewModel with the fixed argument "DE",
        /// whatever IsDE holds. The commands differ only in the finish handler they subscribe, and
        /// that handler decides whether the typed text becomes a storage, group or entry name.
        /// </summary>
        void DcOpenTastaturEintragExecute(Object o) {
            CurrentPopupViewModel = new TastaturViewModel("DE");
            CurrentPopupViewModel.Finished += TastaturEintrag_Finished;
            IsOpen = true;
        }

        DelegateCommand _dcOpenTastaturGruppe;

        public DelegateCommand DcOpenTastaturGruppe {
            get {
                return _dcOpenTastaturGruppe ?? (_dcOpenTastaturGruppe = new DelegateCommand(DcOpenTastaturGruppeExecute, DcOpenTastaturGruppeCanExecute));
            }
        }

        bool DcOpenTastaturGruppeCanExecute(Object o) {
            return true;
        }
        void DcOpenTastaturGruppeExecute(Object o) {
            CurrentPopupViewModel = new TastaturViewModel("DE");
            CurrentPopupViewModel.Finished += TastaturGruppe_Finished;
            IsOpen = true;
        }

        DelegateCommand _dcOpenTastaturStorage;

        public DelegateCommand DcOpenTastaturStorage {
            get {
                return _dcOpenTastaturStorage ?? (_dcOpenTastaturStorage = new DelegateCommand(DcOpenTastaturStorageExecute, DcOpenTastaturStorageCanExecute));
            }
        }

        bool DcOpenTastaturStorageCanExecute(Object o) {
            return true;
        }
        void DcOpenTastaturStorageExecute(Object o) {
            CurrentPopupViewModel = new TastaturViewModel("DE");
            CurrentPopupViewModel.Finished += TastaturStorage_Finished;
            IsOpen = true;
        }

        RelayCommand _rcCreateStorage;

        public RelayCommand RcCreateStorage {
            get {
                return _rcCreateStorage ?? (_rcCreateStorage = new RelayCommand(RcCreateStorageExecute, RcCreateStorageCanExecute));
            }
        }

        /// <summary>
        /// Requires a non-empty name not yet used by any storage; storages have no length rule. The
        /// string comparison is exact and case-sensitive, so "A" and "a" can both exist.
        /// </summary>
        bool RcCreateStorageCanExecute(object o) {
            if (string.IsNullOrEmpty(StorageBezeichnung)) {
                return false;
            }
            //Gibts schon ein Element?
            if (StorageManager != null && StorageManager.Storages != null && StorageManager.Storages.Count(storage => storage.Bezeichnung == StorageBezeichnung) > 0) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Assumes _storageManager and its Storages list are not null, which the constructor
        /// ensures; the new storage becomes selected.
        /// </summary>
        void RcCreateStorageExecute(object o) {
            HasChanges = true;
            Storage storage = new Storage(StorageBezeichnung);
            _storageManager.Storages.Add(storage);
            SelectedStorage = storage;
        }

        RelayCommand _rcCreateGruppe;

        public RelayCommand RcCreateGruppe {
            get {
                return _rcCreateGruppe ?? (_rcCreateGruppe = new RelayCommand(RcCreateGruppeExecute, RcCreateGruppeCanExecute));
            }
        }

        /// <summary>
        /// All checks run and any failure disables creation; without a selected storage creation
        /// is disabled, and a null or empty name fails both the emptiness check and the minimum
        /// length of 1.
        /// </summary>
        bool RcCreateGruppeCanExecute(object o) {
            Boolean canExecute = true;

            if (SelectedStorage == null) {
                canExecute = false;
            }

            if (string.IsNullOrEmpty(GruppenBezeichnung)) {
                canExecute = false;
            }
            //Gibts schon ein Element?
            if (SelectedStorage != null && SelectedStorage.Gruppen != null && SelectedStorage.Gruppen.Count(gruppe => gruppe.Bezeichnung == GruppenBezeichnung) > 0) {
                canExecute = false;
            }
            // Runs the group rule directly on the text, so a 21-character name gives IsValid false
            // here as well.
            if (ValidationRuleGruppe.ValidateProperty(GruppenBezeichnung, CultureInfo.CurrentUICulture).IsValid == false) {
                canExecute = false;
            }
            return canExecute;
        }
        /// <summary>
        /// Assumes SelectedStorage and its Gruppen list are not null; the button and the keyboard
        /// popup call it only when RcCreateGruppeCanExecute allows it.
        /// </summary>
        void RcCreateGruppeExecute(object o) {
            HasChanges = true;
            Gruppe gruppe = new Gruppe(GruppenBezeichnung);
            SelectedStorage.Gruppen.Add(gruppe);
            // Selecting the new group leaves SelectedEintrag as it was.
            SelectedGruppe = gruppe;
        }

        RelayCommand _rcCreateEintrag;

        public RelayCommand RcCreateEintrag {
            get {
                return _rcCreateEintrag ?? (_rcCreateEintrag = new RelayCommand(RcCreateEintragExecute, RcCreateEintragCanExecute));
            }
        }

        /// <summary>
        /// Unlike the group check, there is no separate emptiness test: a null or empty name fails
        /// the rule's Min of 1 as length 0.
        /// </summary>
        bool RcCreateEintragCanExecute(object o) {
            Boolean canExecute = true;
            if (SelectedGruppe == null) {
                canExecute = false;
            }
            else {
                //Gibts schon ein Element?
                if (SelectedGruppe.Einträge != null && SelectedGruppe.Einträge.Count(eintrag => eintrag.Bezeichnung == EintragBezeichnung) > 0) {
                    canExecute = false;
                }
            }
            if (ValidationRuleEintrag.ValidateProperty(EintragBezeichnung, CultureInfo.CurrentUICulture).IsValid == false) {
                canExecute = false;
            }
            return canExecute;
        }
        /// <summary>
        /// HasChanges is set after the null check, so a failed attempt with no group is no change.
        /// </summary>
        void RcCreateEintragExecute(object o) {
            // The entry is built before the check; when no group is selected, it is dropped and a
            // message is shown instead.
            Eintrag eintrag = new Eintrag(EintragBezeichnung);
            if (SelectedGruppe == null) {
                MessageBox.Show(App.WindowMain.GetResourceString("SelectGroupStr"));
                return;
            }
            HasChanges = true;
            // Assumes the selected group's Einträge list is not null.
            SelectedGruppe.Einträge.Add(eintrag);
            SelectedEintrag = eintrag;
        }


        DelegateCommand _dcHelp;

        public DelegateCommand DcHelp {
            get {
                return _dcHelp ?? (_dcHelp = new DelegateCommand(DcHelpExecute, DcHelpCanExecute));
            }
        }

        bool DcHelpCanExecute(Object o) {
            return true;
        }
        void DcHelpExecute(Object o) {
            // Shows the help control in a modal window owned by the main window; ShowDialog blocks
            // until that window closes.
            WAllgemein w = new WAllgemein() { Owner = App.WindowMain };

            w.AddContent(new UCHilfe());
            w.ShowDialog();
        }

        RelayCommand _rcSpeichern;

        public RelayCommand RcSpeichern {
            get {
                return _rcSpeichern ?? (_rcSpeichern = new RelayCommand(RcSpeichernExecute, RcSpeichernCanExecute));
            }
        }

        /// <summary>
        /// Saving needs a provider, a manager and at least one storage, but no selection, so a
        /// deleted storage can be saved; the order of checks avoids dereferencing a null manager.
        /// </summary>
        bool RcSpeichernCanExecute(object o) {
            if (_dataProvider == null) {
                return false;
            }
            if (StorageManager == null) {
                return false;
            }
            if (StorageManager.Storages.Count == 0) {
                return false;
            }
            return true;
        }
        void RcSpeichernExecute(object o) {
            // Saves the whole manager with every storage, not only the selected one.
            _dataProvider.Save(StorageManager);
        }

        /// <summary>
        /// Import der Daten
        /// </summary>
        RelayCommand _rcImport;

        public RelayCommand RcImport {
            get {
                return _rcImport ?? (_rcImport = new RelayCommand(RcImportExecute, RcImportCanExecute));
            }
        }

        bool RcImportCanExecute(object o) {
            return true;
        }
        void RcImportExecute(object o) {
            // The import popup only picks the source; import_finished does the loading and
            // merging.
            CurrentPopupViewModel = new ImportVM(_dataProvider);
            CurrentPopupViewModel.Finished += import_finished;
            IsOpen = true;
        }

        private void import_finished() {
            IsOpen = false;

            if (CurrentPopupViewModel != null) {
                ImportVM vm = CurrentPopupViewModel as ImportVM;
                // Only an ImportVM that finished with OK starts the load; any other result just
                // unsubscribes and checks Close.
                if (vm != null && CurrentPopupViewModel.Result == DialogResult.OK) {
                    // The catalog file is looked up by a fixed name directly under the root
                    // directory name of the selected medium.
                    String schadenskatalogConfig = Path.Combine(vm.SelectedDatentraeger.RootDirectory.Name, "TextStorage.cpp.xml");
                    if (File.Exists(schadenskatalogConfig)) {

                        // A null result from Load is reported the same way as a missing file.
                        StorageManager storageManagerNew = _dataProvider.Load(schadenskatalogConfig);

                        if (storageManagerNew != null) {
                            // When no manager exists yet, an empty one is created and
                            // StorageBezeichnung gets the default name.
                            if (StorageManager == null) {
                                StorageBezeichnung = "StandardSchadenskatalog";
                                StorageManager = new StorageManager();
                            }
                            //Kopier
                            foreach (var storage in storageManagerNew.Storages) {
                                StorageManager.Storages.Add(storage);
                            }
                            // Selects the first storage overall, so when the manager already had
                            // storages the selection is an existing one, not the first imported
                            // one.
                            SelectedStorage = StorageManager.Storages.FirstOrDefault();
                            _dataProvider.Save(StorageManager);
                            EintragBezeichnung = "";
                            MessageBox.Show(App.WindowMain.GetResourceString("ImportSuccessStr"));
                        }
                        else {
                            MessageBox.Show(App.WindowMain.GetResourceString("DamagaCatalogNotFoundStr"));
                        }
                    }
                    else {
                        MessageBox.Show(App.WindowMain.GetResourceString("DamagaCatalogNotFoundStr"));
                    }


                }

                // Unsubscribed on every path, so a later Finished from the same popup cannot
                // import again.
                CurrentPopupViewModel.Finished -= import_finished;
                // A popup whose Close flag is true passes its request on through this class's
                // Close event.
                if (CurrentPopupViewModel.Close) {
                    if (Close != null) {
                        Close();
                    }
                }
            }
        }

        #region Tastatur finished
        /// <summary>
        /// The keyboard result is taken only on OK; the item is then created only when the
        /// CanExecute checks for empty, duplicate or too long names allow it, as for the buttons.
        /// </summary>
        private void TastaturStorage_Finished() {
            IsOpen = false;

            if (CurrentPopupViewModel != null) {
                TastaturViewModel tVm = CurrentPopupViewModel as TastaturViewModel;

                if (tVm != null && CurrentPopupViewModel.Result == DialogResult.OK) {
                    // The typed text replaces StorageBezeichnung even when creation is then
                    // refused, so the field keeps the rejected name.
                    StorageBezeichnung = tVm.Text;
                    if (RcCreateStorageCanExecute(null)) {
                        RcCreateStorageExecute(null);
                    }
                }

                // Removing the handler keeps a popup that is reused or finishes again from
                // creating a second storage.
                CurrentPopupViewModel.Finished -= TastaturStorage_Finished;
                if (CurrentPopupViewModel.Close) {
                    if (Close != null) {
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the storage handler; on success the group is added to SelectedStorage and
        /// becomes selected.
        /// </summary>
        private void TastaturGruppe_Finished() {
            IsOpen = false;

            if (CurrentPopupViewModel != null) {
                TastaturViewModel tVm = CurrentPopupViewModel as TastaturViewModel;

                // The group is created only on OK, and only when the CanExecute checks allow it.
                if (tVm != null && CurrentPopupViewModel.Result == DialogResult.OK) {
                    GruppenBezeichnung = tVm.Text;
                    if (RcCreateGruppeCanExecute(null)) {
                        RcCreateGruppeExecute(null);
                    }
                }

                CurrentPopupViewModel.Finished -= TastaturGruppe_Finished;
                if (CurrentPopupViewModel.Close) {
                    if (Close != null) {
                        Close();
                    }
                }
            }

        }

        /// <summary>
        /// Same flow again; on success the entry goes into SelectedGruppe and becomes selected, and
        /// the rejected text otherwise stays in EintragBezeichnung.
        /// </summary>
        private void TastaturEintrag_Finished() {
            IsOpen = false;

            if (CurrentPopupViewModel != null) {
                TastaturViewModel tVm = CurrentPopupViewModel as TastaturViewModel;

                // The entry is created only on OK, and only when the CanExecute checks allow it.
                if (tVm != null && CurrentPopupViewModel.Result == DialogResult.OK) {
                    EintragBezeichnung = tVm.Text;

                    if (RcCreateEintragCanExecute(null)) {
                        RcCreateEintragExecute(null);
                    }
                }

                CurrentPopupViewModel.Finished -= TastaturEintrag_Finished;
                if (CurrentPopupViewModel.Close) {
                    if (Close != null) {
                        Close();
                    }
                }
            }
        }

        #endregion

        RelayCommand _rcExport;

        public RelayCommand RcExport {
            get {
                return _rcExport ?? (_rcExport = new RelayCommand(RcExportExecute, RcExportCanExecute));
            }
        }

        bool RcExportCanExecute(object o) {
            return true;
        }
        /// <summary>
        /// Pending changes are saved first, but only when HasChanges is true and
        /// RcSpeichernCanExecute allows it; with no changes, export opens without saving.
        /// </summary>
        void RcExportExecute(object o) {
            if (HasChanges && RcSpeichernCanExecute(null)) {
                RcSpeichernExecute(null);
            }

            CurrentPopupViewModel = new ExportVM(_dataProvider);
            CurrentPopupViewModel.Finished += export_Finished;
            IsOpen = true;
        }

        /// <summary>
        /// Shared by export and by the save question from Save(); the save question saves when it
        /// is answered Yes, then the unsubscribe and the Close check apply.
        /// </summary>
        private void export_Finished() {
            IsOpen = false;
            if (CurrentPopupViewModel != null) {
                // An OK from the export popup saves the manager again and reports success; other
                // export results do nothing but clean up.
                if (CurrentPopupViewModel is ExportVM) {
                    if (CurrentPopupViewModel.Result == DialogResult.OK) {
                        RcSpeichernExecute(null);
                        MessageBox.Show(App.WindowMain.GetResourceString("ExportSuccessStr"));
                    }
                }
                else if (CurrentPopupViewModel is MessageVM && CurrentPopupViewModel.Result == DialogResult.Yes) {
                    RcSpeichernExecute(null);
                }
                CurrentPopupViewModel.Finished -= export_Finished;
                if (CurrentPopupViewModel.Close) {
                    if (Close != null) {
                        Close();
                    }
                }
            }
        }


        public TextstorageEditorVM(IDataProvider dataProvider) {
            _dataProvider = dataProvider;
            // InitStandardStorage must run before Load, which reads from the provider's
            // StoragePath.
            _dataProvider.InitStandardStorage();
            StorageManager = _dataProvider.Load(_dataProvider.StoragePath());

            // When Load returns null, a manager with one default storage is created, selected and
            // saved at once, so HasChanges stays false.
            if (StorageManager == null) {
                StorageBezeichnung = "StandardSchadenskatalog";
                StorageManager = new StorageManager();
                Storage storage = new Storage(StorageBezeichnung);
                StorageManager.Storages.Add(storage);
                SelectedStorage = storage;
                dataProvider.Save(StorageManager);
            }
            else {
                // With an empty storage list, nothing is selected.
                if (StorageManager.Storages.Count > 0) {
                    // Setting SelectedStorage already selects the first group when Gruppen is not
                    // null; the explicit assignment repeats this for a non-empty list.
                    SelectedStorage = StorageManager.Storages.First();
                    if (SelectedStorage != null && SelectedStorage.Gruppen != null && SelectedStorage.Gruppen.Any()) {
                        SelectedGruppe = SelectedStorage.Gruppen.First();
                    }
                }
            }
            // Starts with an empty entry name, which RcCreateEintragCanExecute rejects through the
            // Min of 1.
            EintragBezeichnung = "";
            // The field starts false, so this always changes it; no handler can be attached to
            // SpracheChanged yet, so only the property notification has an effect.
            IsDE = true;
        }

        /// <summary>
        /// Fragt nach dem Sichern des StorageManagers, falls Änderungen bestehen
        /// </summary>
        internal void Save() {
            // With changes, the yes/no question reuses export_Finished, which saves on Yes and
            // then raises Close if the message popup's Close flag is set; without changes, Close
            // is raised at once.
            if (HasChanges && RcSpeichernCanExecute(null)) {
                string question = App.WindowMain.GetResourceString("SaveQStr");
                string caption = App.WindowMain.GetResourceString("SaveStr");

                CurrentPopupViewModel = new MessageVM(question, caption, true);
                CurrentPopupViewModel.Finished += export_Finished;
                IsOpen = true;
            }
            else {
                if (Close != null) {
                    Close();
                }
            }
        }

        /// <summary>
        /// Re-raising both name notifications makes the bound validation run again, so its message
        /// is rebuilt from the current resource strings. An open MessageVM popup is given the save
        /// question's caption and text again.
        /// </summary>
        internal void DoInvalidation() {
            OnPropertyChanged("EintragBezeichnung");
            OnPropertyChanged("GruppenBezeichnung");

            MessageVM msgVM = CurrentPopupViewModel as MessageVM;
            if (msgVM != null) {
                msgVM.Caption = App.WindowMain.GetResourceString("SaveStr");
                msgVM.Message = App.WindowMain.GetResourceString("SaveQStr");
            }
        }

        /// <summary>
        /// Raised only by the selected entry, since the setter keeps the subscription there;
        /// Eintrag_Loeschen does the removal once the yes/no popup finishes.
        /// </summary>
        private void _selectedEintrag_LöscheAktuellesElement() {
            string caption = App.WindowMain.GetResourceString("DeleteEntryCaptionStr");

            CurrentPopupViewModel = new MessageVM(App.WindowMain.GetResourceString("DeleteEntryMsgStr"), caption, true);
            CurrentPopupViewModel.Finished += Eintrag_Loeschen;
            IsOpen = true;
        }

        /// <summary>
        /// On Yes, removes the entry selected at the moment of the answer; setting SelectedEintrag
        /// to null also drops its delete subscription. This handler does not check the popup's
        /// Close flag.
        /// </summary>
        private void Eintrag_Loeschen() {
            IsOpen = false;

            if (CurrentPopupViewModel.Result == DialogResult.Yes) {
                if (SelectedGruppe != null && SelectedEintrag != null) {
                    HasChanges = true;
                    SelectedGruppe.Einträge.Remove(SelectedEintrag);
                    SelectedEintrag = null;
                }
            }
            CurrentPopupViewModel.Finished -= Eintrag_Loeschen;
        }

        void _selectedGruppe_LöscheAktuellesElement() {
            string caption = App.WindowMain.GetResourceString("DeleteGroupCaptionStr");

            CurrentPopupViewModel = new MessageVM(App.WindowMain.GetResourceString("DeleteGroupMsgStr"), caption, true);
            CurrentPopupViewModel.Finished += Gruppe_Loeschen;
            IsOpen = true;
        }

        /// <summary>
        /// On Yes, removes the selected group from the selected storage and clears the group
        /// selection, while SelectedEintrag is left as it was.
        /// </summary>
        private void Gruppe_Loeschen() {
            IsOpen = false;

            if (CurrentPopupViewModel.Result == DialogResult.Yes) {
                if (SelectedStorage != null && SelectedGruppe != null) {
                    HasChanges = true;
                    SelectedStorage.Gruppen.Remove(SelectedGruppe);
                    SelectedGruppe = null;
                }
            }
            CurrentPopupViewModel.Finished -= Gruppe_Loeschen;
        }

        /// <summary>
        /// Same confirmation flow for the selected storage, finished by Storage_Loeschen.
        /// </summary>
        void _selectedStorage_LöscheAktuellesElement() {
            string caption = App.WindowMain.GetResourceString("DeleteStorageCaptionStr");

            CurrentPopupViewModel = new MessageVM(App.WindowMain.GetResourceString("DeleteStorageMsgStr"), caption, true);
            CurrentPopupViewModel.Finished += Storage_Loeschen;
            IsOpen = true;
        }

        /// <summary>
        /// After removal nothing is selected; saving stays possible while any storage is left.
        /// </summary>
        private void Storage_Loeschen() {
            IsOpen = false;

            if (CurrentPopupViewModel.Result == DialogResult.Yes) {
                if (SelectedStorage != null) {
                    HasChanges = true;
                    StorageManager.Storages.Remove(SelectedStorage);
                    // Clearing SelectedStorage leaves SelectedGruppe unchanged, because the setter
                    // resets the group only for a non-null storage.
                    SelectedStorage = null;
                }
            }
            CurrentPopupViewModel.Finished -= Storage_Loeschen;
        }
    }
}
