/*
 * Base of the drive-choice popups. The constructor lists the drives that are ready at that moment,
 * and the list is not refreshed afterwards. RcOk is enabled only while a drive is selected. Ok
 * ends the popup with OK, and subclasses override it to act on the chosen drive first. DcAbbrechen
 * ends the popup with Cancel.
 */
using CompactPlusTextstorageEditor.CommonLibrary;
using CompactPlusTextstorageEditorDataProvider;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utilities.Command;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// Lets the user choose the drive that import and export use.
    /// </summary>
    public abstract class DatentraegerVM : PopUpViewModel {

        protected readonly IDataProvider _dataProvider;
        DriveInfo _selectedDatentraeger;
        RelayCommand _rcOk;
        DelegateCommand _dcAbbrechen;

        protected DatentraegerVM(IDataProvider dataProvider) {
            _dataProvider = dataProvider;
            // Only drives that report IsReady at construction are offered; a drive that becomes
            // ready later never appears.
            Datentraeger = DriveInfo.GetDrives().Where(d => d.IsReady).ToList();
        }

        public List<DriveInfo> Datentraeger { get; private set; }

        public DriveInfo SelectedDatentraeger {
            get { return _selectedDatentraeger; }
            set { _selectedDatentraeger = value; OnPropertyChanged("SelectedDatentraeger"); }
        }

        public RelayCommand RcOk {
            get {
                // A RelayCommand is used here, so the OK button's enabled state is asked again on
                // each requery while the selection changes.
                return _rcOk ?? (_rcOk = new RelayCommand(o => Ok(), o => SelectedDatentraeger != null));
            }
        }

        public DelegateCommand DcAbbrechen {
            get {
                return _dcAbbrechen ?? (_dcAbbrechen = new DelegateCommand(o => Beenden(DialogResult.Cancel)));
            }
        }

        protected virtual void Ok() {
            Beenden(DialogResult.OK);
        }
    }
}
