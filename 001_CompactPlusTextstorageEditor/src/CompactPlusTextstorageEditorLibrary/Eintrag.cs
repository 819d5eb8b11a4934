/*
 * A catalogue entry that has only the inherited name and delete command, and no children.
 */
using System;

namespace CompactPlusTextstorageEditorLibrary {
    public class Eintrag : KatalogElement {

        public Eintrag() {
        }

        public Eintrag(String bezeichnung) : base(bezeichnung) {
        }
    }
}
