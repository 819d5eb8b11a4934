/*
 * A WPF validation rule that accepts a text whose length lies in the inclusive range Min to Max,
 * and otherwise returns a localized message naming both bounds. Bindings reach it through
 * Validate, which reads the length from the bound TextstorageEditorVM property. View-model code
 * calls ValidateProperty with the text itself. Both paths end in one range check, and a null or
 * empty text counts as length 0.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;
using CompactPlusTextstorageEditor.ViewModel;
using CompactPlusTextstorageEditor.CommonLibrary;


namespace CompactPlusTextstorageEditor.Validation {
    public class MaxCharacterRule : ValidationRule {

        int _min;
        int _max;
        public Int32 Min {
            get {
                return _min;
            }
            set {
                _min = value;
            }
        }
        public Int32 Max {
            get {
                return _max;
            }
            set {
                _max = value;
            }
        }

        public MaxCharacterRule() {
        }

        /// <summary>
        /// Expects the BindingExpression that WPF passes when ValidationStep is UpdatedValue, not
        /// the raw text. The length is read from the view model only for the paths
        /// GruppenBezeichnung and EintragBezeichnung. Any other path, another data item or a null
        /// name is checked as length 0, which fails when Min is at least 1.
        /// </summary>
        public override ValidationResult Validate(Object value, CultureInfo cultureInfo) {
            int textLength = 0;

            BindingExpression be = value as BindingExpression;
            if (be != null && be.DataItem != null) {
                TextstorageEditorVM dcVM = be.DataItem as TextstorageEditorVM;

                if (dcVM != null && be.ParentBinding != null && be.ParentBinding.Path != null && be.ParentBinding.Path.Path != null) {
                    if (be.ParentBinding.Path.Path == "GruppenBezeichnung" && dcVM.GruppenBezeichnung != null) {
                        textLength = dcVM.GruppenBezeichnung.Length;
                    }
                    else if (be.ParentBinding.Path.Path == "EintragBezeichnung" && dcVM.EintragBezeichnung != null) {
                        textLength = dcVM.EintragBezeichnung.Length;
                    }
                }
            }

            return CheckValidTextLength(textLength);
        }

        public ValidationResult ValidateProperty(String text, CultureInfo cultureInfo) {
            int textLength = 0;

            // Null and empty both leave the length at 0, so with Min 1 they are invalid.
            if (!string.IsNullOrEmpty(text)) {
                textLength = text.Length;
            }

            return CheckValidTextLength(textLength);
        }

        private ValidationResult CheckValidTextLength(Int32 textLength) {
            // Both bounds are inclusive: with Min 1 and Max 20, lengths 1 and 20 pass, while 0 and
            // 21 fail.
            if (textLength < Min || textLength > Max) {

                // Min and Max are passed as format arguments 0 and 1 of the resource pattern;
                // App.WindowMain must be set whenever a length fails.
                string s = App.WindowMain.GetResourceString("TextLengthStr");
                s = string.Format(s, Min, Max);

                // Length is not in range, return false
                return new ValidationResult(false, s);
            }

            // Length is in range, return true
            return new ValidationResult(true, null);
        }
    }
}
