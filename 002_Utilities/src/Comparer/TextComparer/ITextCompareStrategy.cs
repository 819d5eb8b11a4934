/*
 * A named way to test whether a search text matches another text.
 */
namespace Utilities.Comparer.TextComparer
{
    public interface ITextCompareStrategy
    {
        string DisplayName { get; }

        bool Compare(string searchText, string textToSearchIn);
    }
}
