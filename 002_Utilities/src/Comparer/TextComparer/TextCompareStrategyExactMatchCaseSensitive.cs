/*
 * Matching strategy that reports ordinal, case-sensitive equality of the two strings, so "Abc" and
 * "abc" differ. The order of the arguments does not matter, and a null argument yields false, so
 * two nulls never match.
 */
using System;

namespace Utilities.Comparer.TextComparer
{
    public class TextCompareStrategyExactMatchCaseSensitive : ITextCompareStrategy
    {
        private readonly string _displayName;

        public TextCompareStrategyExactMatchCaseSensitive(String displayName)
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
            return searchText.Equals(textToSearchIn);
        }
    }
}
