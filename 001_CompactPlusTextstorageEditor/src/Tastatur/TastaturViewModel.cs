/*
 * View model of an on-screen keyboard popup that builds a text key by key. The constructor picks
 * the German key rows for "DE" and the English rows for any other value. DcTaste appends the
 * pressed key, upper-cased while Grossbuchstaben is set, and DcRuecktaste removes the last
 * character. DcOk and DcAbbrechen end the popup through Beenden with OK or Cancel, which raises
 * Finished. Text stays readable after the popup has finished.
 */
using CompactPlusTextstorageEditor.ViewModel;
using System;
using System.Windows.Forms;
using Utilities.Command;

namespace CompactPlusTextstorageEditor.Tastatur {
    /// <summary>
    /// On-screen keyboard for the touch screen; the typed name is in Text.
    /// </summary>
    public class TastaturViewModel : PopUpViewModel {

        static readonly String[] TastenDE = { "1234567890ß", "qwertzuiopü", "asdfghjklöä", "yxcvbnm-" };
        static readonly String[] TastenEN = { "1234567890", "qwertyuiop", "asdfghjkl", "zxcvbnm-" };

        String _text = "";
        Boolean _grossbuchstaben;
        DelegateCommand _dcTaste;
        DelegateCommand _dcRuecktaste;
        DelegateCommand _dcOk;
        DelegateCommand _dcAbbrechen;

        public TastaturViewModel(String sprache) {
            // Any value other than exactly "DE", null included, gets the English layout.
            Tastenreihen = sprache == "DE" ? TastenDE : TastenEN;
        }

        /// <summary>
        /// The rows of letter keys of the language's layout; the space key comes apart.
        /// </summary>
        public String[] Tastenreihen { get; private set; }

        public String Text {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); }
        }

        public Boolean Grossbuchstaben {
            get { return _grossbuchstaben; }
            set { _grossbuchstaben = value; OnPropertyChanged("Grossbuchstaben"); }
        }

        /// <summary>
        /// Types the key given as parameter.
        /// </summary>
        public DelegateCommand DcTaste {
            get {
                // The parameter's ToString is used, so a char or a string key both work; for
                // example, with Grossbuchstaben set, 't' appends "T", upper-cased by the current
                // culture.
                return _dcTaste ?? (_dcTaste = new DelegateCommand(o => Text += Grossbuchstaben ? o.ToString().ToUpper() : o.ToString()));
            }
        }

        public DelegateCommand DcRuecktaste {
            get {
                return _dcRuecktaste ?? (_dcRuecktaste = new DelegateCommand(o => {
                    // Backspace on an empty text leaves it unchanged.
                    if (Text.Length > 0) {
                        Text = Text.Substring(0, Text.Length - 1);
                    }
                }));
            }
        }

        public DelegateCommand DcOk {
            get {
                return _dcOk ?? (_dcOk = new DelegateCommand(o => Beenden(DialogResult.OK)));
            }
        }

        public DelegateCommand DcAbbrechen {
            get {
                return _dcAbbrechen ?? (_dcAbbrechen = new DelegateCommand(o => Beenden(DialogResult.Cancel)));
            }
        }
    }
}
