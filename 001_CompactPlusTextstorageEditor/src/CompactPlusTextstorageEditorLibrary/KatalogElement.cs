using System;
using System.Xml.Serialization;
using Utilities.Command;

namespace CompactPlusTextstorageEditorLibrary {
    /// <summary>
    /// Common part of storages, groups and entries: the name and the delete request, which the
    /// view model answers with a confirmation for the selected element.
    /// </summary>
    public abstract class KatalogElement {

        DelegateCommand _dcLoeschen;

        public String Bezeichnung { get; set; }

        public event Action LöscheAktuellesElement;

        [XmlIgnore]
        public DelegateCommand DcLoeschen {
            get {
                return _dcLoeschen ?? (_dcLoeschen = new DelegateCommand(DcLoeschenExecute));
            }
        }

        protected KatalogElement() {
        }

        protected KatalogElement(String bezeichnung) {
            Bezeichnung = bezeichnung;
        }

        void DcLoeschenExecute(Object o) {
            if (LöscheAktuellesElement != null) {
                LöscheAktuellesElement();
            }
        }
    }
}
