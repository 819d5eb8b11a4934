/*
 * A top-level catalogue storage: its name plus an observable list of groups, so bound views follow
 * adds and removals.
 */
using System;
using System.Collections.ObjectModel;

namespace CompactPlusTextstorageEditorLibrary {
    public class Storage : KatalogElement {

        public ObservableCollection<Gruppe> Gruppen { get; set; } = new ObservableCollection<Gruppe>();

        public Storage() {
        }

        public Storage(String bezeichnung) : base(bezeichnung) {
        }
    }
}
