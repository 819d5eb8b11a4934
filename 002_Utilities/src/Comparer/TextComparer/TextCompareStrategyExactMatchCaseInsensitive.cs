/*
 * Matching strategy that reports whether both strings are equal after lowering each with the
 * current culture, so "Abc" and "aBC" match. A null argument yields false, even when both
 * arguments are null.
 */
using System;

namespace Utilities.Comparer.TextComparer
{
    public class TextCompareStrategyExactMatchCaseInsensitive : ITextCompareStrategy
    {
        private readonly string _displayName;

        public TextCompareStrategyExactMatchCaseInsensitive(String displayName)
        {
            _displayName = displayName;
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public bool Compare(string searchText, string textToSearchIn)
        {
            if (searchText == null || textToSearchIn == null)
            {
                return false;
            }
            return searchText.ToLower().Equals(textToSearchIn.ToLower());
        }
    }
}
