/*
 * A catalogue group: its name plus an observable list of entries, so bound views follow adds and
 * removals.
 */
using System;
using System.Collections.ObjectModel;

namespace CompactPlusTextstorageEditorLibrary {
    public class Gruppe : KatalogElement {

        public ObservableCollection<Eintrag> Einträge { get; set; } = new ObservableCollection<Eintrag>();

        public Gruppe() {
        }

        public Gruppe(String bezeichnung) : base(bezeichnung) {
        }
    }
}
