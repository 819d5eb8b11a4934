/*
 * Yes/no popup: DcJa and DcNein end it with Yes or No through Beenden, which raises Finished each
 * time, so a second answer overwrites Result. The close flag given to the constructor is fixed and
 * tells the caller whether the main window closes after the answer.
 */
using System;
using System.Windows.Forms;
using Utilities.Command;

namespace CompactPlusTextstorageEditor.ViewModel {
    /// <summary>
    /// A yes/no question.
    /// </summary>
    public class MessageVM : PopUpViewModel {

        String _message;
        String _caption;
        /// <summary>
        /// Read-only, unlike Message and Caption, so Close always keeps the value given at
        /// construction.
        /// </summary>
        readonly Boolean _close;
        DelegateCommand _dcJa;
        DelegateCommand _dcNein;

        public MessageVM(String message, String caption, Boolean close) {
            _message = message;
            _caption = caption;
            _close = close;
        }

        public String Message {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public String Caption {
            get { return _caption; }
            set { _caption = value; OnPropertyChanged("Caption"); }
        }

        public override Boolean Close {
            get { return _close; }
        }

        public DelegateCommand DcJa {
            get {
                return _dcJa ?? (_dcJa = new DelegateCommand(o => Beenden(DialogResult.Yes)));
            }
        }

        public DelegateCommand DcNein {
            get {
                return _dcNein ?? (_dcNein = new DelegateCommand(o => Beenden(DialogResult.No)));
            }
        }
    }
}
