/*
 * Matching strategy that reports whether the searched text ends with the search text under the
 * current culture's case-sensitive comparison. For example, "report.txt" matches ".txt" but not
 * ".TXT"; a null argument yields false.
 */
using System;

namespace Utilities.Comparer.TextComparer
{
    public class TextCompareStrategyEndsWithCaseSensitive : ITextCompareStrategy
    {
        private readonly string _displayName;

        public TextCompareStrategyEndsWithCaseSensitive(String displayName)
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
            return textToSearchIn.EndsWith(searchText);
        }
    }
}
