using System;
using System.Windows;

namespace CompactPlusTextstorageEditor.CommonLibrary {
    public static class FrameworkElementExtensions {

        /// <summary>
        /// The string resource of the current language, or null when the key is unknown.
        /// </summary>
        public static String GetResourceString(this FrameworkElement element, String key) {
            return element.TryFindResource(key) as String;
        }
    }
}
